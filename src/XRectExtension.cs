/*
 * Extension methods on Rect giving its four corners as Vector2, treating x,y as the left-bottom
 * corner with y increasing upward, plus logging helpers.
 */
using System.Diagnostics;
using UnityEngine;

public static class XRectExtension
{
    public static Vector2 LeftBottom(this Rect thisRect)
    {
        return XVector2Helper.Create(thisRect.x, thisRect.y);
    }
    
    public static Vector2 LeftTop(this Rect thisRect)
    {
		return XVector2Helper.Create(thisRect.x, thisRect.y + thisRect.height);
    }
    
    public static Vector2 RightBottom(this Rect thisRect)
    {
		return XVector2Helper.Create(thisRect.x + thisRect.width, thisRect.y);
    }
    
    public static Vector2 RightTop(this Rect thisRect)
    {
		return XVector2Helper.Create(thisRect.x + thisRect.width, thisRect.y + thisRect.height);
    }

    public static void Log(this Rect thisRect)
    {
        UnityEngine.Debug.Log (thisRect);
    }

    public static void Log (this Rect thisRect, string tag)
    {
        // The tag is prepended with no separator, so the caller must include one in it if wanted.
        UnityEngine.Debug.Log (tag+thisRect.ToString ());
    }
}
