/*
 * Wraps a LineRenderer that is added to the same GameObject in OnAwake, and exposes setters for
 * sorting, colors, width and the two end points. It takes the shared default material from
 * XMaterialManager, so every instance draws with the same material object.
 */
using UnityEngine;

/// <summary>
/// LineRenderer 组件
/// </summary>
public class XLineRenderer : XMonoObject
{
    public LineRenderer lineRenderer
    {
        get;
        private set;
    }
    protected override void OnAwake()
    {
        this.lineRenderer = gameObject.AddComponent<LineRenderer>();
        this.lineRenderer.material = XSingleton<XMaterialManager>.Instance.DefaultMaterial();
    }
    /// <summary>
    /// 层级排序
    /// </summary>
    /// <param name="sortingLayerName">层级名称</param>
    /// <param name="sortingOrder">OrderInLayer</param>
    public void SortingOrder(string sortingLayerName, int sortingOrder)
    {
        this.lineRenderer.sortingLayerName = sortingLayerName;
        this.lineRenderer.sortingOrder = sortingOrder;
    }
    /// <summary>
    /// 色 RGBA
    /// </summary>
    public void Colors(float r, float g, float b, float a)
    {
        // XColorHelper.Create builds the color from its components; the one-color overloads feed
        // the same color to both ends.
        Colors(XColorHelper.Create(r, g, b, a));
    }
    /// <summary>
    /// 色 RGBA
    /// </summary>
    public void Colors(Color color)
    {
        Colors(color, color);
    }
    /// <summary>
    /// 色 RGBA
    /// </summary>
    public void Colors(Color colorBegin, Color colorEnd)
    {
        this.lineRenderer.SetColors(colorBegin, colorEnd);
    }
    /// <summary>
    /// 宽度
    /// </summary>
    public void Width(float widthBegin, float widthEnd)
    {
        this.lineRenderer.SetWidth(widthBegin, widthEnd);
    }
    /// <summary>
    /// 路点坐标
    /// </summary>
    public void Position(Vector2 positionBegin, Vector2 positionEnd)
    {
        // Vector2 points are widened to Vector3 with z set to 0; only positions 0 and 1 are set,
        // so the line is a single segment.
        this.lineRenderer.SetPosition(0, positionBegin);
        this.lineRenderer.SetPosition(1, positionEnd);
    }
}
