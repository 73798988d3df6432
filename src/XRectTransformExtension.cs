/*
 * Extension methods on RectTransform, built on its world-space corner rectangle. They copy layout
 * fields, convert world points into the rect's own units and test whether a point or another rect
 * lies inside. They also set preset anchors and pivots and turn screen distances into local sizes
 * through XInputRectTransform.
 */
using UnityEngine;
using System;//Math命名空间，处理绝对值

public static class XRectTransformExtension
{
    /// <summary>
    /// 拷贝RectTransform的部分属性至另一个目标transform
    /// </summary>
    public static void CopyTo(this RectTransform thisTransform, RectTransform destination)
    {
        // Copies anchors, anchored position, rotation and scale but not pivot or sizeDelta, so the
        // destination keeps its own size and its position is read against its own pivot.
        destination.anchoredPosition = thisTransform.anchoredPosition;
        destination.anchorMin = thisTransform.anchorMin;
        destination.anchorMax = thisTransform.anchorMax;
        destination.localRotation = thisTransform.localRotation;
        destination.localScale = thisTransform.localScale;
    }

    /// <summary> 字对象的位置矩形 屏幕坐标系</summary>
    public static Rect RectScreenCoordinate(this RectTransform thisTransform)
    {
        Vector3[] corners = new Vector3[4];//按顺序得到字对象的四个角的世界坐标（世界坐标等同于屏幕坐标）
        thisTransform.GetWorldCorners(corners);//0表示左下角，1表示左上角，2表示右上角，3表示右下角。
        // Example: corners (10,20), (10,70), (110,70) and (110,20) give Rect(10,20,100,50).
        return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[1].y - corners[0].y);//Rect第三四个参数表示宽高
    }

    /// <summary>指定世界坐标位置 在指定RectTransform上所对应的本地坐标位置</summary>
    public static Vector2 PositionInTransformAsReferenceResolution(this RectTransform thisTransform, Vector2 positionWorld)
    {
        Rect rect = RectScreenCoordinate(thisTransform);
        Vector2 position = XVector2Helper.Create(positionWorld.x - XRectExtension.LeftBottom(rect).x, positionWorld.y - XRectExtension.LeftBottom(rect).y);
        // Scales the offset from the lower-left corner by local size over world size. A rect 100
        // units wide locally and 200 in world, with a point 50 right of its left edge, gives x 25.
        // The result is measured from the lower-left corner, not the pivot, and a zero world width
        // divides by zero, giving an infinite or NaN component.
        Vector2 localPosition = XVector2Helper.Create(thisTransform.rect.size.x / rect.size.x * position.x, thisTransform.rect.size.y / rect.size.y * position.y);
        return localPosition;
    }

    /// <summary>测试世界坐标点position是否在指定的RectTransform(四个顶点确定)内部</summary>
    public static bool Contains(this RectTransform thisTransform, Vector2 positionWorld)
    {
        // Unity's Rect.Contains counts the left and bottom edges as inside and the right and top
        // edges as outside.
        return RectScreenCoordinate(thisTransform).Contains(positionWorld);
    }

    /// <summary>
    /// 设置 RectTransform 的中心点
    /// </summary>
    public static void SetPivotCenter(this RectTransform thisTransform) { thisTransform.anchorMin = XVector2Helper.Create(0.5f, 0.5f); thisTransform.anchorMax = XVector2Helper.Create(0.5f, 0.5f); thisTransform.pivot = XVector2Helper.Create(0.5f, 0.5f); }

    /// <summary>
    /// 设置 RectTransform 的左下点
    /// </summary>
    public static void SetPivotLeftBottom(this RectTransform thisTransform) { thisTransform.anchorMin = XVector2Helper.Create(0, 0); thisTransform.anchorMax = XVector2Helper.Create(0, 0); thisTransform.pivot = XVector2Helper.Create(0, 0); }

    /// <summary>判断 添加此脚本对象 是否包含 参数确定的待检测目标RectTransform</summary>
    public static bool Contains(this RectTransform thisTransform, RectTransform testTransform)
    {
        Rect thisRect = RectScreenCoordinate(thisTransform);
        Rect testRect = RectScreenCoordinate(testTransform);
        // Both rects are axis-aligned, so the left-bottom corner and the right and top edges
        // decide; an edge lying on this rect's edge is inside.
        if (thisRect.Contains(XRectExtension.LeftBottom(testRect)) && testRect.xMax <= thisRect.xMax && testRect.yMax <= thisRect.yMax)
        { return true; }
        else { return false; }
    }

    /// <summary>page300 原始局部坐标</summary>
    public static Vector2 LocalPosition(this RectTransform thisTransform, Vector2 screenPosition)
    {
        return XInputRectTransform.LocalPosition(thisTransform, screenPosition);
    }

    /// <summary>page300 原始局部坐标</summary>
    public static Vector2 LocalSize(this RectTransform thisTransform, Vector2 screenSize)
    {
        Vector2 localPosition0 = LocalPosition(thisTransform, XVector2Helper.Create(0, 0));
        Vector2 localPosition = LocalPosition(thisTransform, XVector2Helper.Create(screenSize.x, screenSize.y));
        // Absolute differences keep the size positive whichever way the local axes run against the
        // screen axes; for example, local points (-50,-30) and (0,0) give (50,30).
        return XVector2Helper.Create(Math.Abs(localPosition.x - localPosition0.x), Math.Abs(localPosition.y - localPosition0.y));
    }

    /// <summary>page300 原始局部坐标</summary>
    public static float LocalSizeWidth(this RectTransform thisTransform, float width)
    {
        // Only x of the result is read, so the zero height passed in has no effect.
        return LocalSize(thisTransform, XVector2Helper.Create(width, 0)).x;
    }

    public static float LocalSizeHeight(this RectTransform thisTransform, float height)
    {
        return LocalSize(thisTransform, XVector2Helper.Create(0,height)).y;
    }
}
