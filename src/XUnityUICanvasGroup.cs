using UnityEngine;

/// <summary>
/// Component : Unity UI Canvas Group 
/// Description: There are two functions ~ Whether to receive user interaction or Whether to block the underlying UI interactions.
///              The component should be added to a Canvas or Canvas Children or All of Child node will be influenced.
/// Attention : It is only resposible for itself. It could't block any other UI Object user input.
/// Date : 2016/9/2
/// </summary>
public class XUnityUICanvasGroup : XMonoObject
{
    /// <summary>
    /// Canvas Group 组件
    /// </summary>
    private CanvasGroup canvasGroup;

    /// <summary>
    /// Base OnAwake runs first; then the group is fetched or created so every setter below has a
    /// target.
    /// </summary>
    protected override void OnAwake() {
        base.OnAwake();
        var canvasGroupComponent = gameObject.GetComponent<CanvasGroup>();
        if (canvasGroupComponent==null)
        {
            canvasGroupComponent =gameObject.AddComponent<CanvasGroup>();
        }
        canvasGroup = canvasGroupComponent;
    }

    /// <summary>
    /// Set whether this game object and subordinate game objects is visible or not .
    /// </summary>
    public void Alpha(float alpha) {
        // CanvasGroup alpha multiplies into every child graphic; 0 hides them but leaves them
        // raycast targets.
        canvasGroup.alpha = alpha;
    }

    /// <summary>
    /// Get whether this game object and subordinate game objects is visible or not .
    /// </summary>
    /// <returns></returns>
    public float Alpha() {
        return canvasGroup.alpha;
    }

    /// <summary>
    /// Set whether this game object accept user interaction.
    /// </summary>
    /// <param name="interactable">True - Can accept user interaction.</param>
    public void InteractUserInput(bool interactable) {
        canvasGroup.interactable=interactable;
    }

    /// <summary>
    /// Set whether the Canvas raycast can block UI Object or not.
    /// </summary>
    /// <param name="blockUserInput">True - Can block UI Object.</param>
    public void BlockUserInput(bool blockUserInput) {
        // False lets clicks pass through this object and its children to what lies beneath.
        canvasGroup.blocksRaycasts = blockUserInput;
    }
}
