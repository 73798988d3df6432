using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 输入位置检测器基类
/// </summary>
public class XInputRectTransform : MonoBehaviour
{
    /// <summary>
    /// 检查输入是否有效
    /// </summary>
    /// <param name="rectTransform">UI 目标</param>
    /// <param name="screenPosition">检测输入屏幕坐标</param>
    /// <returns></returns> 
    public static bool InputValid(RectTransform rectTransform, Vector2 screenPosition)
    {
        // A null camera is the form Unity uses for Screen Space - Overlay canvases.
        return InputValid(rectTransform, screenPosition, null);
    }
    /// <summary>
    /// 检查输入是否有效
    /// </summary>
    /// <param name="rectTransform">UI 目标</param>
    /// <param name="screenPosition">检测输入屏幕坐标</param>
    /// <param name="camera">Camera</param>
    /// <returns></returns> 
    public static bool InputValid(RectTransform rectTransform, Vector2 screenPosition, Camera camera)
    {
        return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, screenPosition, camera);
    }
    /// <summary>
    /// 屏幕坐标转换为 UI 目标下的本地坐标
    /// </summary>
    /// <param name="rectTransform">UI 目标</param>
    /// <param name="screenPosition">检测输入屏幕坐标</param>
    /// <returns></returns> 
    public static Vector2 LocalPosition(RectTransform rectTransform, Vector2 screenPosition)
    {
        return LocalPosition(rectTransform, screenPosition, null);
    }
    /// <summary>
    /// 屏幕坐标转换为 UI 目标下的本地坐标
    /// </summary>
    /// <param name="rectTransform">UI 目标</param>
    /// <param name="screenPosition">检测输入屏幕坐标</param>
    /// <param name="camera">Camera</param>
    /// <returns></returns> 
    public static Vector2 LocalPosition(RectTransform rectTransform, Vector2 screenPosition, Camera camera)
    {
        // Set to the rectangle's local coordinates even when the point falls outside it.
        Vector2 localPosition;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPosition, camera, out localPosition);

        return localPosition;
    }

    /// <summary>
    /// 拥有当前输入的对象
    /// </summary>
    /// <returns>当前场景相应的记录</returns>
    public static List<XInputUnitNew> ValidInputUnitList(RectTransform rectTransform, List<XInputUnitNew> inputUnitList)
    {
        List<XInputUnitNew> validInputList = new List<XInputUnitNew>();
        foreach (XInputUnitNew inputRecord in inputUnitList)
        {
            // 不在当前范围内
            if (!InputValid(rectTransform, inputRecord.beginPosition))
            {
                continue;
            }
            validInputList.Add(inputRecord);
        }
        return validInputList;
    }
    /// <summary>
    /// 拥有当前输入的对象
    /// </summary>
    /// <returns>当前场景相应的记录</returns>
    public static List<XInputUnit> ValidInputUnitList(RectTransform rectTransform, List<XInputUnit> inputUnitList)
    {
        List<XInputUnit> validInputList = new List<XInputUnit>();
        foreach (XInputUnit inputUnit in inputUnitList)
        {
            // 不在当前范围内
            if (!InputValid(rectTransform, inputUnit.beginPosition))
            {
                continue;
            }
            validInputList.Add(inputUnit);
        }
        return validInputList;
    }
}
