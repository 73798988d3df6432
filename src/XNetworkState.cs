/*
 * Asks an Android Java helper object whether the device has a network connection. The helper is
 * built on first use, handed the current Unity activity through its Call method, and kept in a
 * static field for every later query.
 */
using UnityEngine;

public class XNetworkState
{
    private  static AndroidJavaObject _networkReachable = null;

    private static AndroidJavaObject NetworkReachable {
        get {
            if (_networkReachable == null) {
                var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                _networkReachable = new AndroidJavaObject("com.obbenor.zapzombies.NetworkReachable");
                _networkReachable.Call("Call", new object[] {activity});
            }
            return _networkReachable;
        }
    }

    private static bool IsConnected()
    {
        return NetworkReachable.Call<bool>("IsConnected");
    }

    public static bool IsNetworkConnected()
    {
        return IsConnected();
    }
}
