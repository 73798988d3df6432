using UnityEngine;

/// <summary>
/// Component : Unity UI - Image
/// Description: This is a set of operating functions on Unity UI Image component.
///              It include some functions that extended by Rect and Vector2 Extention.
/// Date : 2016/8/24
/// </summary>
public static class XUnityUIImageHelper
{
    /// <summary>
    /// Get image's position that its value is the same as rect's LeftBottom.
    /// </summary>
    /// <param name="transformOfImageGameObject">Transform of image gameObject.</param>
    /// <returns>Return a position in world coordinate.</returns>
    public static Vector2 PositionWorldCoordinate(Transform transformOfImageGameObject)
    {
        // Shifts by the sprite's half extents, left and down, from the transform position.
        Vector3 positionWorldCoordinate = transformOfImageGameObject.position.ToVector2().ToWorldCoordinatePosition();
        var image = transformOfImageGameObject.GetComponent<UnityEngine.UI.Image>();
        positionWorldCoordinate.x -= image.sprite.bounds.extents.x;
        positionWorldCoordinate.y -= image.sprite.bounds.extents.y;
        return positionWorldCoordinate;
    }
}
