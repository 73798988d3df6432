/*
 * Static helpers for a sprite's pixel size, its bounds as an XRect2D, and a new GameObject
 * carrying a SpriteRenderer for it.
 */
using UnityEngine;

public static class XSpriteHelper
{
    public static Vector2 SpriteSizePixel(Sprite sprite)
    {
        Vector2 spriteFrameSize = sprite.bounds.size;
        // Bounds are in world units; multiplying by pixelsPerUnit gives pixels, the same as
        // SizePixel in XSpriteExtension.
        spriteFrameSize *= sprite.pixelsPerUnit;

        return spriteFrameSize;
    }

    public static XRect2D SpriteBounds(Sprite sprite)
    {
        return XRect2D.Create(sprite.bounds);
    }
    
    public static  GameObject GenerateGameObjectWithSpriteRenderer(Sprite sprite)
    {
        var gameObject = new GameObject();
        var spriteRenderer = gameObject.AddComponent<SpriteRenderer> ();
        spriteRenderer.sprite = sprite;
        return gameObject;
    }
}
