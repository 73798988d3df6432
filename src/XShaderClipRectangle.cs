/*
 * Sets up and drives a clip-rectangle shader on sprite renderers. One material is built from the
 * shader when the class is first used and handed to renderers by SetMaterial; alpha and the four
 * clip edges are then written as shader properties on each renderer's material.
 */
using System;
using UnityEngine;

public class XShaderClipRectangle
{
    private static Material material = new Material(Shader.Find("XLibrary/XShaderClipRectangle"));
	
    public static Material GetMaterial()
    {
	return material;
    }

    public static Material GetMaterial(SpriteRenderer spriteRenderer)
    {
	return spriteRenderer.material;
    }
	
    public static void SetMaterial(SpriteRenderer spriteRenderer)
    {
        UnityEngine.Object.DestroyImmediate(spriteRenderer.material);

        spriteRenderer.material = GetMaterial();
    }

    public static void SetAlpha(SpriteRenderer spriteRenderer, float alpha)
    {
        spriteRenderer.material.SetFloat("_Alpha", alpha);
    }

    public static float GetAlpha(SpriteRenderer spriteRenderer)
    {
        return spriteRenderer.material.GetFloat("_Alpha");
    }
	
    public static void SetClipRectangle(SpriteRenderer spriteRenderer, float x, float y, float width, float height)
    {
        // Clip values arrive as fractions of the sprite; for a packed sprite they are remapped
        // into the atlas texture. Example: texture width 1024, sprite rect x 256 and width 512
        // give left 0.25 and ratio 0.5, so x 0.5 becomes 0.5 and width 0.5 becomes 0.25.
        if (spriteRenderer.sprite.packed)
        {
            float tempWidthRatio = spriteRenderer.sprite.textureRect.width / spriteRenderer.sprite.texture.width;
            float tempHeightRatio = spriteRenderer.sprite.textureRect.height / spriteRenderer.sprite.texture.height;

            float tempLeft = spriteRenderer.sprite.textureRect .x / spriteRenderer.sprite.texture.width;
            float tempBottom = spriteRenderer.sprite.textureRect.y / spriteRenderer.sprite.texture.height;

            x = tempLeft + x * tempWidthRatio;
            y = tempBottom + y * tempHeightRatio;

            width *= tempWidthRatio;
            height *= tempHeightRatio;
        }

        // Negative sizes are clamped to zero after remapping, so the right and top edges never
        // fall below the left and bottom ones.
        if (width < 0)
        {
            width = 0;
        }

        if (height < 0)
        {
            height = 0;
        }

        spriteRenderer.material.SetFloat("_ClipLeft", x);

        spriteRenderer.material.SetFloat("_ClipBottom", y);

        spriteRenderer.material.SetFloat("_ClipRight", x + width);

        spriteRenderer.material.SetFloat("_ClipTop", y+height);
    }
}
