/*
 * Lazily created singleton on a persistent GameObject named iOSReceiver that stores a device ID
 * given through SetDeviceID.
 */
using Network = UnityEngine.Network;
using SystemInfo = UnityEngine.SystemInfo;
using Application = UnityEngine.Application;
using UnityEngine;

public class iOSReceiver : MonoBehaviour
{
		public string deviceID;

		private static iOSReceiver instance;
		private static GameObject container;

		public static iOSReceiver Instance {
				get {
						// Unity's bool check also treats a destroyed instance as missing, so a
						// fresh one is created.
						if (!instance) {
								container = new GameObject ();
								container.name = "iOSReceiver";
								DontDestroyOnLoad (container);
								instance = container.AddComponent (typeof(iOSReceiver)) as iOSReceiver;
						}
		        
						return instance;
				}
		}

		public void SetDeviceID (string uuid)
		{
				deviceID = uuid;
		}

		public void GetUniqueID ()
		{
				PlatformManager.GetUniqueID ();
		}
}
