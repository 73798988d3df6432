/*
 * Creates a new GameObject named after a MonoBehaviour type and returns that component, optionally
 * placing it under a UI parent. The RectTransform overload builds on the plain one. It gives the
 * object a RectTransform if it lacks one, parents it, then resets its local scale and anchored
 * position.
 */
using UnityEngine;

/// <summary>
/// GameObject 助手
/// </summary>
public static class XGameObjectHelper
{
    /// <summary>
    /// 新建带有制定脚本的物体
    /// </summary>
    /// <typeparam name="T">制定的脚本类型</typeparam>
    /// <returns></returns>
    public static T NewObjectWithComponentTypeOf<T>() where T : MonoBehaviour
    {
        // Type.ToString gives the namespace-qualified type name.
        return new GameObject { name = typeof(T).ToString() }.AddComponent<T>();
    }
    /// <summary>
    /// 新建带有制定脚本的物体
    /// </summary>
    /// <typeparam name="T">制定的脚本类型</typeparam>
    /// <param name="parentRectTransform">父级 RectTransform</param>
    /// <returns></returns>
    public static T NewObjectWithComponentTypeOf<T>(RectTransform parentRectTransform) where T : MonoBehaviour
    {
        T component = NewObjectWithComponentTypeOf<T>();

        RectTransform rectTransform = component.GetComponent<RectTransform>();
        if (rectTransform == null)
        {
            rectTransform = component.gameObject.AddComponent<RectTransform>();
        }

        // SetParent keeps the world position by default, which is why scale and anchored position
        // are set afterwards.
        rectTransform.SetParent(parentRectTransform);
        rectTransform.localScale = XVector2Helper.Create(1);
        rectTransform.anchoredPosition = XVector2Helper.Create(0);

        return component;
    }
}
