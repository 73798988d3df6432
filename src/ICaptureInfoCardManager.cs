/*
 * Event listener told when the capture info card has closed.
 */
using UnityEngine;

public interface ICaptureInfoCardManager : IXEventListener {
		void ICaptureInfoCardManager_Closed();
}
