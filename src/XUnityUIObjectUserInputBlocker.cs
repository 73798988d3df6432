using UnityEngine;

/// <summary>
/// Component : Unity UI Object User Input Blocker
/// Description: The component should be added to a Unity UI Object.
///              After the component added, the Unity UI Object won't accept any user input.
/// Attention : It is only resposible for block itself. It could't block any children objects.
/// Date : 2016/9/2
/// </summary>
public class XUnityUIObjectUserInputBlocker : MonoBehaviour
{
	void Start() {
        // The CanvasGroup is added on demand; both flags also reach children through the group.
        XUnityUIObjectHelper.InteractUserInput(gameObject, false);
        XUnityUIObjectHelper.BlockUserInput(gameObject, true);
    }
}
