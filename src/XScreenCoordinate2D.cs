/*
 * Converts positions, sizes and rectangles between world and screen coordinates through
 * Camera.main or given cameras. The screen's world rectangle, its screen rectangle and one pixel's
 * world size are computed on first request and kept in static fields that nothing resets, so later
 * calls return those first values. Positions keep the input z, sizes scale by the cached pixel
 * size, and rectangles convert their left-bottom and right-top corners and subtract.
 */
using UnityEngine;

public class XScreenCoordinate2D
{
	// rect of screen with world coordinate
	static XRect2D rectWorldCoordinate;
	static bool rectWorldCoordinateValid = false;
	/// <summary>
	/// Maps screen corner (0,0) and the far corner at the screen size to world points; their
	/// difference is the visible area, e.g. corners (-5,-3) and (5,3) give size (10,6).
	/// </summary>
	public static XRect2D RectWorldCoordinate()
	{
		if(!rectWorldCoordinateValid)
		{
			Vector2 leftBottomPositionInWorldCoordinate = ScreenToWorldCoordinatePosition (Vector2.zero);
			Vector2 sizeInWorldCoordinate = (Vector2)ScreenToWorldCoordinatePosition (XDeviceInfo.ScreenSizeScreenCoordinate ()) - leftBottomPositionInWorldCoordinate;
			rectWorldCoordinate.leftBottom = leftBottomPositionInWorldCoordinate;
			rectWorldCoordinate.size = sizeInWorldCoordinate;
			rectWorldCoordinateValid = true;
		}
		return rectWorldCoordinate;
	}

	
	// rect of screen with screen coordinate
	static bool rectScreenCoordinateValid = false;
	static XRect2D rectScreenCoordinate;
	public static XRect2D RectScreenCoordinate()
	{
		if(!rectScreenCoordinateValid)
		{
			rectScreenCoordinateValid = true;
			// Converts the cached world rectangle back to screen, so this value inherits
			// RectWorldCoordinate's first cached result.
			rectScreenCoordinate = WorldToScreenCoordinate (RectWorldCoordinate());
		}
		return rectScreenCoordinate;
	}

	static bool PixelSizeInWorldValid = false;
	static Vector2 PixelSizeInWorldValue;
	/// <summary>
	/// The world extent of one pixel, taken as the difference of screen points (1,1) and (0,0)
	/// after conversion; e.g. 10 world units across 1000 pixels gives 0.01.
	/// </summary>
	public static Vector2 PixelSizeInWorld()
	{
		if(!PixelSizeInWorldValid)
		{
			Vector2 onePixelWorld = XVector2Extension.ToWorldCoordinatePosition (Vector2.one);
			Vector2 originWorld = XVector2Extension.ToWorldCoordinatePosition (Vector2.zero);
			PixelSizeInWorldValue = onePixelWorld - originWorld;
			PixelSizeInWorldValid = true;
		}
		return PixelSizeInWorldValue;
	}
	
	//------------------------------------------------
	// world coordinate <-> screen coordinate
	//------------------------------------------------
	// position
	public static Vector3 WorldToScreenCoordinate(Camera camera, Vector3 positionWorld)
	{
		// WorldToScreenPoint puts the distance from the camera in z; the input z replaces it so
		// the point keeps its own plane value.
		float zPlane = positionWorld.z;
		Vector3 positionScreen = camera.WorldToScreenPoint(positionWorld);
		positionScreen.z = zPlane;
		return positionScreen;
	}

	// position
	public static Vector2 WorldToScreenCoordinatePosition(Vector2 positionWorld)
	{
		// The Vector2 argument becomes a Vector3 with z 0, and the returned z is dropped when the
		// result becomes a Vector2.
		return WorldToScreenCoordinate(Camera.main, positionWorld);
	}

	// size
	public static Vector2 WorldToScreenCoordinateSize(Vector2 sizeWorldCoordinate)
	{
		Vector2 pixelSize = PixelSizeInWorld ();
		return sizeWorldCoordinate.Divide (pixelSize);
	}

	// rect
	public static XRect2D WorldToScreenCoordinate(XRect2D rectWorld)
	{
		XRect2D rectScreen;
		rectScreen.leftBottom = WorldToScreenCoordinatePosition(rectWorld.leftBottom);
		Vector2 rightTopScreen = WorldToScreenCoordinatePosition (rectWorld.RightTop());
		rectScreen.size = rightTopScreen - rectScreen.leftBottom;
		return rectScreen;
	}

	// position
	public static Vector3 ScreenToWorldCoordinate(Camera camera, Vector3 positionScreen)
	{
		// ScreenToWorldPoint reads z as the distance from the camera, so the input z both sets the
		// conversion depth and becomes the result's z.
		float zPlane = positionScreen.z;
		Vector3 positionWorld = camera.ScreenToWorldPoint(positionScreen);
		positionWorld.z = zPlane;
		return positionWorld;
	}

	// position
	public static Vector3 ScreenToWorldCoordinatePosition(Vector2 positionScreen)
	{
		return ScreenToWorldCoordinate(Camera.main, positionScreen);
	}
	
	// position
	public static Vector3 ScreenToWorldCoordinate(float x, float y)
	{
		Vector3 position = default(Vector3);
		position.x = x;
		position.y = y;
		return ScreenToWorldCoordinatePosition(position.ToVector2());
	}

	// size
	public static Vector3 ScreenToWorldCoordinateSize(Vector2 sizeScreenCoordinate)
	{
		Vector2 pixelSize = PixelSizeInWorld ();
		return sizeScreenCoordinate.Multiply (pixelSize);
	}

	// rect
	public static XRect2D ScreenToWorldCoordinate(XRect2D rectScreen)
	{
		XRect2D rectWorld;
		Vector2 rightTopScreen = rectScreen.RightTop ();
		rectWorld.leftBottom = (Vector2)ScreenToWorldCoordinatePosition (rectScreen.leftBottom);
		Vector2 rightTopWorld = (Vector2)ScreenToWorldCoordinatePosition (rightTopScreen);
		rectWorld.size = rightTopWorld - rectWorld.leftBottom;
		return rectWorld;
	}
	
	//------------------------------------------------
	// collision check
	//------------------------------------------------
	public static bool IsObjectInScreenWithScreenCoordinate(XRect2D objectRectScreenCoordinate)
	{
		// Tests against XDeviceInfo's screen rectangles, not the ones cached in this class.
		return XDeviceInfo.ScreenRectScreenCoordinate().Collision (objectRectScreenCoordinate);
	}
	public static bool IsObjectInScreenWithWorldCoordinate(XRect2D objectRectWorldCoordinate)
	{
		return XDeviceInfo.ScreenRectWorldCoordinate().Collision (objectRectWorldCoordinate);
	}

	//------------------------------------------------
	// camera
	//------------------------------------------------
	public static Camera MainCamera()
	{
		return Camera.main;
	}

	//------------------------------------------------
	// world to world coordinate with different camera (the other camera)
	//------------------------------------------------
	public static Vector3 WorldToWorldCoordinatePosition(Camera destinationCamera, Camera sourceCamera, Vector3 worldPositionInSourceCamera)
	{
		// Goes through viewport space, where 0 to 1 spans each camera's view, so a point at the
		// centre of the source view lands at the centre of the destination view.
		return destinationCamera.ViewportToWorldPoint (sourceCamera.WorldToViewportPoint (worldPositionInSourceCamera));
	}

	//------------------------------------------------
	// from the other camera's world coordinate position to my screen coordinate position
	//------------------------------------------------
	public static Vector3 WorldToScreenCoordinatePosition(Camera destinationCamera, Camera sourceCamera, Vector3 worldPositionInSourceCamera)
	{
		return WorldToWorldCoordinatePosition (destinationCamera, sourceCamera, worldPositionInSourceCamera).ToVector2 ().ToScreenCoordinatePosition ();
	}
}
