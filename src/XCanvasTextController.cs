/*
 * Wraps a Text component on a new game object placed under the scene object named "Canvas", with
 * setters for font, size, colour, opacity, world position, size and outlines, and Release to
 * remove it.
 */
using UnityEngine;
using UnityEngine.UI;

public class XCanvasTextController : MonoBehaviour {
	
	public Text text;

	public static XCanvasTextController Create()
	{
		XCanvasTextController newObject;
		newObject = new GameObject().AddComponent<XCanvasTextController>();
		newObject.text = newObject.gameObject.AddComponent<Text>();
		// GameObject.Find returns null when no active object is named "Canvas", and reading its
		// transform then throws.
		newObject.gameObject.transform.SetParent(GameObject.Find ("Canvas").transform);
		return newObject;
	}

	public void SetFont(Font font)
	{
		text.font = font;
	}

	public void SetFontSize(int fontSize)
	{
		text.fontSize = fontSize;
	}

	public void SetRect(Vector2 center, Vector2 size)
	{
		SetPosition (center); 
		SetSize (size);
	}

	public float GetOpacity()
	{
		return text.color.a;
	}
	
	public void SetOpacity(float opacity)
	{
		text.color = XColorHelper.Create (text.color, opacity);
		// Outline colours fade too, so outlines added with AddOutline keep the same opacity as the
		// text.
		Outline[] outlines = gameObject.GetComponents<Outline> ();
		foreach(Outline item in outlines)
		{
			item.effectColor = XColorHelper.Create (item.effectColor, opacity);
		}
	}
	
	public void SetColor(float r, float g, float b, float a)
	{
		text.color = XColorHelper.Create (r, g, b, a);
	}
	
	public void SetText(string text)
	{
		this.text.text = text;
	}
	
	public void SetPosition(Vector2 center)
	{
		// This sets the world position, not an anchored one, so center is in the canvas's world
		// space.
		text.rectTransform.position = center;
	}

	public Vector2 GetPosition()
	{
		return text.rectTransform.position;
	}

	public void SetSize(Vector2 size)
	{
		text.rectTransform.sizeDelta = size;
	}

	public void AddOutline(Color outlineColr)
	{
		Outline outline = gameObject.AddComponent<Outline> ();
		outline.effectColor = outlineColr;
	}

	public void AddOutline(Color outlineColr, Vector2 relativePosition)
	{
		Outline outline = gameObject.AddComponent<Outline> ();
		outline.effectColor = outlineColr;
		outline.effectDistance = relativePosition;
	}

	public void Release()
	{
		// Destroy takes effect at the end of the frame; detaching first removes the object from
		// the canvas's children right away.
		gameObject.transform.SetParent (null);
		Destroy (gameObject);
	}
}
