/*
 * Gives a game object a RectTransform under a parent and a white-sprite Image, so it shows as a
 * solid rectangle tinted by Color; Initialize must run first, because Position, Size and Color
 * write to the components it creates.
 */
using UnityEngine;
using UnityEngine.UI;

public class XCanvasPrimitiveRectangle : XCanvasPrimitiveBase
{	
	Image image;

	public void Initialize(Transform parentTransform)
	{
		rectTransform = gameObject.AddComponent<RectTransform>();
		rectTransform.SetParent(parentTransform);
		rectTransform.localScale = XVector2Helper.Create(1.0f);
		
		image = gameObject.AddComponent<Image>();
		image.sprite = XLibraryResourceHoler.Current.whiteImage;
		
		// Centred anchors and pivot make Position the centre's offset from the parent's centre,
		// and let Size grow evenly on both sides.
		SetPivotCenter();
	}

	public void Position(Vector2 position)
	{
		rectTransform.anchoredPosition = position;
	}

	public void Size(Vector2 size)
	{
		rectTransform.sizeDelta = size;
	}

	public void Color(Color color)
	{
		image.color = color;
	}

	public void SetPivotCenter()
	{
		rectTransform.anchorMin = XVector2Helper.Create (0.5f, 0.5f);
		rectTransform.anchorMax = XVector2Helper.Create (0.5f, 0.5f);
		
		rectTransform.pivot = XVector2Helper.Create (0.5f, 0.5f);	
	}

	public void SetPivotLeftBottom()
	{
		rectTransform.anchorMin = XVector2Helper.Create (0f, 0f);
		rectTransform.anchorMax = XVector2Helper.Create (0f, 0f);
		
		rectTransform.pivot = XVector2Helper.Create (0f, 0f);	
	}
}
