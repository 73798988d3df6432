/*
 * Draws a screen-space line segment with immediate-mode GUI between two points given in world
 * coordinates. Line_Draw converts both points to screen space and flips their y. It then rotates
 * the GUI matrix around the first point and stretches a 1x1 texture into a rectangle with the
 * segment's length and the requested width. GUI.matrix and GUI.color are saved before each draw
 * and restored after it, so the caller's GUI state is unchanged. Calls belong in OnGUI, because
 * GUI drawing only takes effect there.
 */
using UnityEngine;

/// <summary>
/// GUI 基本图元渲染
/// </summary>
public class XGUIPrimitiveRenderer : XSingleton<XGUIPrimitiveRenderer> 
{
    private struct Line
    {
        public Texture2D texture;
        public float width;
        public LineRenderer lineRenderer;
    }
    private Line line;
    /// <summary>
    /// Set once by Line_Initialize, so the texture is created only on first use.
    /// </summary>
    private bool lineInitialized = false;

    private struct GUIInfo
    {
        public Matrix4x4 matrix;
        public Color color;
    }
    /// <summary>
    /// Holds GUI.matrix and GUI.color between backup and restore; it is a single slot, so backups
    /// do not nest.
    /// </summary>
    private GUIInfo guiInfo;

    /// <summary>
    /// 记录当前信息
    /// </summary>
    private void GUIInfo_Backup()
    {
        guiInfo.matrix = GUI.matrix;
        guiInfo.color = GUI.color;
    }
    /// <summary>
    /// 恢复记录信息
    /// </summary>
    private void GUIInfo_Restore()
    {
        GUI.color = guiInfo.color;
        GUI.matrix = guiInfo.matrix;
    }
    /// <summary>
    /// 初始化 Line
    /// </summary>
    private void Line_Initialize()
    {
        if (!lineInitialized)
        {
            lineInitialized = true;
            line.width = 1;
            line.texture = new Texture2D(1, 1);
        }
    }
    /// <summary>
    /// 绘制线（以世界坐标系为基准）
    /// </summary>
    /// <param name="pointWorldCoordinateA">世界坐标路点A</param>
    /// <param name="pointWorldCoordinateB">世界坐标路点B</param>
    /// <param name="color">色RGBA</param>
    /// <param name="widthScreenCoordinate">线宽（以屏幕坐标系为基准）</param>
    public void Line_Draw(Vector2 pointWorldCoordinateA, Vector2 pointWorldCoordinateB, Color color, float widthScreenCoordinate)
    {
        Vector2 point1 = XVector2Extension.ToScreenCoordinatePosition(pointWorldCoordinateA);
        Vector2 point2 = XVector2Extension.ToScreenCoordinatePosition(pointWorldCoordinateB);
        // Screen coordinates grow upward from the bottom and GUI coordinates grow downward from
        // the top, so y is mirrored; e.g. with Screen.height 600, a screen y of 100 becomes GUI y
        // 500.
        point1.y = Screen.height - point1.y;
        point2.y = Screen.height - point2.y;


        // 初始化
        Line_Initialize();

        // 宽度
        line.width = widthScreenCoordinate;

        // 记录当前
        GUIInfo_Backup();

        // 颜色
        GUI.color = color;

        // 角度
        float angle = Mathf.Atan2(point2.y - point1.y, point2.x - point1.x) * 180.0F / Mathf.PI;

        // 长度
        float length = (point1 - point2).magnitude;

        // 变换
        GUIUtility.RotateAroundPivot(angle, point1);

        // 绘制
        GUI.DrawTexture(new Rect(point1.x, point1.y, length, widthScreenCoordinate), line.texture);

        // 恢复
        GUIInfo_Restore();
    }
    /// <summary>
    /// 绘制线（以世界坐标系为基准）
    /// </summary>
    /// <param name="pointWorldCoordinateA">世界坐标路点A</param>
    /// <param name="pointWorldCoordinateB">世界坐标路点B</param>
    /// <param name="color">色RGBA</param>
    public void Line_Draw(Vector2 pointWorldCoordinateA, Vector2 pointWorldCoordinateB, Color color)
    {
        Line_Initialize();
        // Uses the width stored by the last explicit-width call, or 1 if none has been made,
        // because the four-argument overload writes line.width on every call.
        Line_Draw(pointWorldCoordinateA, pointWorldCoordinateB, color, line.width);
    }
}
