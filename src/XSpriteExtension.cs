/*
 * Extension methods reporting a sprite's size in world units from its bounds, in pixels by
 * multiplying by pixelsPerUnit, or as drawn by a transform by multiplying by its lossy scale.
 */
using UnityEngine;

public static class XSpriteExtension
{
    public static Vector2 SizePixel(this Sprite thisSprite)
    {
        return XVector2Helper.Create(thisSprite.SizeWidthPixel(), thisSprite.SizeHeightPixel());
    }
    
    public static float SizeWidthPixel(this Sprite thisSprite)
    {
        float spriteBoundSizeWidth = thisSprite.bounds.size.x;
        // Example: bounds width 2.56 at 100 pixels per unit gives 256 pixels.
        spriteBoundSizeWidth *= thisSprite.pixelsPerUnit;
        
        return spriteBoundSizeWidth;
    }
    
    public static float SizeHeightPixel(this Sprite thisSprite)
    {
        float spriteBoundSizeHeight = thisSprite.bounds.size.y;
        spriteBoundSizeHeight *= thisSprite.pixelsPerUnit;
        
        return spriteBoundSizeHeight;
    }
    
    public static Vector2 Size(this Sprite thisSprite)
    {
        return XVector2Helper.Create(thisSprite.SizeWidth(), thisSprite.SizeHeight());
    }
    
    public static float SizeWidth(this Sprite thisSprite)
    {
        return thisSprite.bounds.size.x;
    }
    
    public static float SizeHeight(this Sprite thisSprite)
    {
        return thisSprite.bounds.size.y;
    }
    
    public static Vector2 Size(this Sprite thisSprite, Transform transform)
    {
        Vector2 spriteSize = thisSprite.Size();
        // lossyScale includes parent scales, so a sprite 2 units wide under a parent scaled 0.5
        // measures 1.
        return XVector2Helper.Create(spriteSize.x * transform.lossyScale.x, spriteSize.y * transform.lossyScale.y);
    }
}
