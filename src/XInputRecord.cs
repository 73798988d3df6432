using UnityEngine;

/// <summary>
/// 输入记录类
/// </summary>
public class XInputRecord
{
    /// <summary>
    /// 状态
    /// </summary>
    public XInputUnit.State state;
    /// <summary>
    /// 屏幕坐标系下的点击位置
    /// </summary>
    public Vector2 positionPixel;
    /// <summary>
    /// 记录的时间
    /// </summary>
    public double time;

    public Vector2 PositionWorldCoordinate()
    {
        // Converts the stored pixel position each time it is called; the pixel value itself is
        // kept.
        return XScreenCoordinate2D.ScreenToWorldCoordinatePosition(positionPixel);
    }
}
