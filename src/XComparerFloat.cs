using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Orders floats ascending; whenever x is not below y, equal included, it returns 1.
/// </summary>
public class XComparerFloat : IComparer<float> {
	public int Compare(float x, float y)
	{
		if (x < y) {
			return -1;				
		} else {
			return 1;
		}
	}
}
