/*
 * Builds rectangles through a chain of overloads: a new object carrying the rectangle component is
 * initialised under the parent, then positioned and sized, then tinted. Only the full overload is
 * public, so outside callers always give position, size and colour together.
 */
using UnityEngine;

public class XCanvasPrimitiveRectangleManager : XSingletonMonoObject<XCanvasPrimitiveRectangleManager> {

	XCanvasPrimitiveRectangle Create(Transform parentTransform)
	{
		XCanvasPrimitiveRectangle primitiveObject = XGameObjectHelper.NewObjectWithComponentTypeOf<XCanvasPrimitiveRectangle> ();
		primitiveObject.Initialize (parentTransform);
		return primitiveObject;
	}

	XCanvasPrimitiveRectangle Create(Transform parentTransform,  Vector2 position, Vector2 size)
	{
		XCanvasPrimitiveRectangle primitiveObject = Create (parentTransform);
		primitiveObject.Position (position);
		primitiveObject.Size (size);
		return primitiveObject;
	}

	public XCanvasPrimitiveRectangle Create(Transform parentTransform, Vector2 position, Vector2 size, Color color)
	{
		XCanvasPrimitiveRectangle primitiveObject = Create (parentTransform, position, size);
		primitiveObject.Color (color);
		return primitiveObject;
	}

}
