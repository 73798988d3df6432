/*
 * Subclass of the gizmo-drawing base whose Render override is empty, so nothing is drawn.
 */
using UnityEngine;

public class XUnityColliderCircle2DRenderer : XUnityColliderRendererBase
{
    override protected void Render()
    {
    }
}
