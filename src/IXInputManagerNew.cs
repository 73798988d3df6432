/*
 * Receives each batch of touch input as a list of input units.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IXInputManagerNew {
		 void IXInputManagerNew_HandleTouch( List<XInputUnitNew> inputUnitList );
}
