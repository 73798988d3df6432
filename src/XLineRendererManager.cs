/*
 * Creates XLineRenderer objects on new empty GameObjects, keeps a list of them, and destroys them
 * one at a time or all at once. Lines created elsewhere are not tracked, and Clear leaves them
 * alone.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// XLineRenderer 管理
/// </summary>
public class XLineRendererManager : XSingleton<XLineRendererManager>
{
    private List<XLineRenderer> lineRendererList = new List<XLineRenderer>();
    #region 常规

    /// <summary>
    /// 新建
    /// </summary>
    public XLineRenderer Add()
    {
        GameObject gameObject = new GameObject();
        XLineRenderer lineRenderer = gameObject.AddComponent<XLineRenderer>();

        this.lineRendererList.Add(lineRenderer);

        return lineRenderer;
    }
    /// <summary>
    /// 全部删除
    /// </summary>
    public void Clear()
    {
        foreach (XLineRenderer lineRenderer in this.lineRendererList)
        {
            lineRenderer.Destroy();
        }
        // The list is emptied after the loop, because removing items during foreach would throw.
        this.lineRendererList.Clear();
    }
    /// <summary>
    /// 删除单个 XLineRenderer
    /// </summary>
    public void Clear(XLineRenderer lineRenderer)
    {
        // Removed from tracking before it is destroyed, so a later Clear does not touch it again.
        this.lineRendererList.Remove(lineRenderer);
        lineRenderer.Destroy();
    }
    #endregion
}
