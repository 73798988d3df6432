/*
 * Fetches the RectTransform on a Transform's GameObject; GetComponent returns null if there is
 * none.
 */
using UnityEngine;

public class XRectTransformHelper
{
    /// <summary>
    /// 获取对象的RectTransform组件
    /// </summary>
    public static RectTransform RectTransform(Transform transformOfGameObjectIncludingRectTransform)
    {
        return transformOfGameObjectIncludingRectTransform.GetComponent<RectTransform>();
    }
}
