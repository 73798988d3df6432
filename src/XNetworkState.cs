using UnityEngine;

/// <summary>
/// Asks a Java helper object whether the device has a network connection; the helper is created
/// once and reused for every later call.
/// </summary>
public class XNetworkState
{
    private  static AndroidJavaObject _currentActivity = null;

    private static AndroidJavaObject CurrentActivity {
        get {
            if (_currentActivity == null) {
                var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                // The helper is built on first access and given the current Unity activity before
                // any query is made on it.
                _currentActivity = new AndroidJavaObject("com.obbenor.zapzombies.NetworkReachable");
                _currentActivity.Call("Call", new object[] {activity});
            }
            return _currentActivity;
        }
    }

    private static bool IsConnected()
    {
        return CurrentActivity.Call<bool>("IsConnected");
    }

    public static bool IsNetworkConnected()
    {
        return IsConnected();
    }
}
