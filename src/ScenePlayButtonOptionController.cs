/*
 * Shows the option button at its anchored origin and hides it by moving it a hundred screen widths
 * to the left.
 */
using UnityEngine;

public class ScenePlayButtonOptionController : XMonoObject
{
	public void Open()
	{
		GetComponent< RectTransform >().anchoredPosition = XVector2Helper.Create ( 0 );
	}

	public void Close()
	{
		GetComponent< RectTransform >().anchoredPosition = XVector2Helper.Create ( XDeviceInfo.ScreenSizeScreenCoordinate().x * -100, 0 );
	}
}
