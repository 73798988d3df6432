/*
 * Collects device facts from Unity's SystemInfo, Network and Screen and hands out cached values.
 * Initialize must run first; until then GetDeviceID, GetDeviceModel, GetDeviceName, GetOSName and
 * GetIPAddress return null. Screen rectangles are computed on first request and then reused, so a
 * later resolution change is not picked up. The world rectangle is the screen rectangle passed
 * through XRect2D.ConvertToWorldCoordinate.
 */
using UnityEngine;

public static class XDeviceInfo
{
		private static bool screenRectScreenCoordinateValid = false;
		private static XRect2D screenRectScreenCoordinate;

		private static bool screenRectWorldCoordinateValid = false;
		private static XRect2D screenRectWorldCoordinate;

		private static string deviceUUID;

		/// <summary>
		/// Reads each value once; calling it again refreshes all five.
		/// </summary>
		public static  void Initialize ()
		{
				deviceUUID = _GetDeviceID ();
				deviceModel = _GetDeviceModel ();
				deviceName = _GetDeviceName ();
				deviceOS = _GetOSName ();
				deviceIPAddress = _GetIPAddress ();
		}

		public static Vector2 ScreenSizeScreenCoordinate ()
		{
				// Size in pixels, read fresh on every call, unlike the cached rectangles.
				return new Vector2 (Screen.width, Screen.height);
		}

		public static XRect2D ScreenRectScreenCoordinate ()
		{
				if (screenRectScreenCoordinateValid == false) {
						// Unity screen space starts at the bottom-left pixel, so the rectangle
						// origin is zero.
						screenRectScreenCoordinate.leftBottom = Vector2.zero;
						screenRectScreenCoordinate.size = ScreenSizeScreenCoordinate ();
						screenRectScreenCoordinateValid = true;
				}
				return screenRectScreenCoordinate;
		}

		public static XRect2D ScreenRectWorldCoordinate ()
		{
				if (screenRectWorldCoordinateValid == false) {
						screenRectWorldCoordinate = ScreenRectScreenCoordinate ();
						screenRectWorldCoordinate.ConvertToWorldCoordinate ();
						screenRectWorldCoordinateValid = true;
				}
				return screenRectWorldCoordinate;
		}

		public static string SystemLanguage ()
		{
				return Application.systemLanguage.ToString ();
		}

		private static string _GetDeviceID ()
		{
				return SystemInfo.deviceUniqueIdentifier;
		}

		public static string GetDeviceID ()
		{
				return deviceUUID;
		}

		private static string deviceModel;

		private static string _GetDeviceModel ()
		{
				return SystemInfo.deviceModel;
		}

		public static string GetDeviceModel ()
		{
				return deviceModel;
		}

		private static string deviceName;

		private static string _GetDeviceName ()
		{
				return SystemInfo.deviceName;
		}

		public static string GetDeviceName ()
		{
				return deviceName;
		}

		private static string deviceOS;

		private static string _GetOSName ()
		{
				return SystemInfo.operatingSystem;
		}

		public static string GetOSName ()
		{
				return deviceOS;
		}

		private static string deviceIPAddress;

		private static string _GetIPAddress ()
		{
				return Network.player.ipAddress;
		}

		public static string GetIPAddress ()
		{
				return deviceIPAddress;
		}

		public static string GetCountry ()
		{
				// Country is never looked up; every call returns an empty string.
				return string.Empty;
		}
}
