/*
 * Creates a GameObject with an Image under the object named "Canvas" and sets its color, opacity
 * and rect. SetRectScreen centers it and sizes it to the whole screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class XCanvasPainterController : MonoBehaviour {
    public    Image       image {get; private set;}

    public static XCanvasPainterController Create() {
                    XCanvasPainterController newObject = new GameObject().AddComponent<XCanvasPainterController>();
                    
                    newObject.image = newObject.gameObject.AddComponent<Image>();

                    newObject.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);

                    return newObject;
                }

    public void     SetColor(Color color) {
                        image.color = color;
                    }

    public void     SetColor(float r, float g, float b, float a) {
                        image.color = XColorHelper.Create(r, g, b, a);
                    }

    public void     SetOpacity(float opacity) {
                        // Keeps the current RGB and replaces only the alpha value.
                        image.color = XColorHelper.Create(image.color, opacity);
                    }

    public void     SetRectScreen() {
                        SetRect(
                            XVector2Helper.Create(Screen.width / 2.0f, Screen.height / 2.0f),
                            XVector2Helper.Create(Screen.width, Screen.height)
                        );
                    }

    public void     SetRect(Vector2 center, Vector2 size) {
                        image.rectTransform.position = center;
                        image.rectTransform.sizeDelta = size;
                    }

    public void Release() {
        // The object is detached first so it leaves the canvas at once, even though Destroy
        // completes later.
        gameObject.transform.SetParent(null);

        Destroy(gameObject);
    }
}
