/*
 * Extension methods that copy a Color, optionally with a new alpha, and log it; the tagged form
 * joins tag and colour text with no separator.
 */
using UnityEngine;

public static class XColorExtension  {

	public static Color Clone(this Color thisColor)
	{
		return XColorHelper.Create (thisColor);
	}

	public static Color Clone(this Color thisColor, float alpha)
	{
		Color color = XColorHelper.Create (thisColor);
		color.a = alpha;
		return color;
	}

	public static void Log(this Color thisColor)
	{
		Debug.Log (thisColor);
	}

	public static void Log(this Color thisColor, string tag)
	{
		Debug.Log(tag + thisColor.ToString());
	}
}
