using UnityEngine;

/// <summary>
/// Component : Unity UI Object 
/// Description: This is a set of operating functions on Unity UI Object.
/// Date : 2016/8/18
/// </summary>
public class XUnityUIObjectHelper
{
   
    /// <summary>
    /// 添加控制用户界面操作的组件
    /// </summary>
    private static CanvasGroup AddCanvasGroup(GameObject gameObject) {
        // Reuses an existing group so repeated calls never stack components.
        var canvasGroup = gameObject.GetComponent<CanvasGroup>();
        if (canvasGroup==null) {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        return canvasGroup;
    }

    /// <summary>
    /// 设置是否接收用户交互(该方法将影响子节点Sprite)
    /// </summary>
    public static void InteractUserInput(GameObject gameObject,bool interactable)
    {
        var canvasGroup = AddCanvasGroup(gameObject);
        canvasGroup.interactable = interactable;
    }

    /// <summary>
    /// 阻挡用户输入事件去触发被遮挡UI上的交互
    /// </summary>
    public static void BlockUserInput(GameObject gameObject, bool blockUserInput)
    {
        var canvasGroup = AddCanvasGroup(gameObject);
        canvasGroup.blocksRaycasts = blockUserInput;
    }
}
