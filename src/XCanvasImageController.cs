/*
 * Wraps a new GameObject carrying an Image and parents it under the object named "Canvas". It sets
 * the image's color, opacity, screen rect and flips, and switches input interaction on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class XCanvasImageController : MonoBehaviour {
    public		Image		image {get; private set;}

    public static XCanvasImageController Create() {
                    XCanvasImageController newObject = new GameObject().AddComponent<XCanvasImageController>();
                    
                    newObject.image = newObject.gameObject.AddComponent<Image>();

                    // Uses the first object named "Canvas" that is found. SetParent keeps the
                    // world position.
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
                        // Replaces only the alpha value and keeps the current RGB.
                        image.color = XColorHelper.Create(image.color, opacity);
                    }

    public float    GetOpacity() {
                        return image.color.a;
                    }

    public void     SetRectScreen() {
                        // Example: on a 1920x1080 screen the center is (960,540) and the size is
                        // (1920,1080).
                        SetRect(
                            XVector2Helper.Create(Screen.width / 2.0f, Screen.height / 2.0f),
                            XVector2Helper.Create(Screen.width, Screen.height)
                        );
                    }

    public void     SetRect(Vector2 center, Vector2 size) {
                        image.rectTransform.position = center;
                        image.rectTransform.sizeDelta = size;
                    }

    public void     FlipHorizontal() {
                        // Negates the x scale, so calling it twice restores the original
                        // orientation.
                        image.transform.localScale = XVector3Helper.Create(image.transform.localScale.x * -1, image.transform.localScale.y, image.transform.localScale.z);
                    }

    public void     FlipVertical() {
                        image.transform.localScale = XVector3Helper.Create(image.transform.localScale.x, image.transform.localScale.y * -1, image.transform.localScale.z);
                    }

	public void		InteractUserInput(bool interactable) {
						XUnityUIObjectHelper.InteractUserInput(gameObject, interactable);
					}

    public void BlockUserInput(bool blockUserInput) {
        XUnityUIObjectHelper.BlockUserInput(gameObject, blockUserInput);
	}

    public void Release() {
        // Detaching takes it off the canvas immediately, while Destroy only takes effect later in
        // the frame.
        gameObject.transform.SetParent(null);

        Destroy(gameObject);
    }
}
