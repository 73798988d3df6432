/*
 * Caches the scene's Canvas and clears the cache when a level loads, so GetCanvas finds the canvas
 * again in the new scene.
 */
using UnityEngine;

public class XCanvasManager : XSingleton<XCanvasManager> {
    private     Canvas      m_canvas;

    // MonoBehaviour
    void Start() {
        name = "XCanvasManager";
    }

    void OnLevelWasLoaded(int level) {
        m_canvas = null;
    }

    // Public
    public Canvas GetCanvas() {
        if(m_canvas == null) {
            m_canvas = Object.FindObjectOfType<Canvas>();
        }

        return m_canvas;
    }

	public Vector2				CanvasSize(string canvasName) {
									// Looks the canvas up by object name on every call and returns
									// its pixelRect size.
									Canvas 	canvas = GameObject.Find(canvasName).GetComponent<Canvas>();

									return new Vector2() {
										x = canvas.pixelRect.width,
										y = canvas.pixelRect.height
									};
								}
}
