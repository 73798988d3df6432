/*
 * Builds Color values field by field; the shorter overloads set alpha to 1, the empty one gives
 * opaque white, and the colour-plus-alpha form copies the struct and replaces only alpha.
 */
using UnityEngine;

public class XColorHelper {

	public static Color Create(float r, float g, float b, float a)
	{
		Color color;
		color.r = r;
		color.g = g;
		color.b = b;
		color.a = a;
		return color;
	}

	public static Color Create(float r, float g, float b)
	{
		return Create (r, g, b, 1);
	}

	public static Color Create()
	{
		return Create (1, 1, 1, 1);
	}

	public static Color Create(Color color)
	{
		return Create (color.r, color.g, color.b, color.a);
	}

	public static Color Create(Color color, float a)
	{
		Color newColor = color;
		newColor.a = a;
		return newColor;
	}
}
