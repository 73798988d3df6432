/*
 * Applies a texture-colour blending shader to renderers and UI images and sets its blend colour
 * and opacity. SetMaterial installs the material and resets it to a white blend colour with alpha
 * 0 and opacity 1; the setters and getters then read and write shader properties on that material.
 * The blend colour is stored as three linked properties at once, so it is changed only through
 * SetBlendingColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class XShaderTextureColorBlender
{
	/// <summary>
	/// Built once from the shader when the class is first used; renderers receive this instance and
	/// images receive a copy of it.
	/// </summary>
	private static Material newMaterialWithTextureColorBlender = new Material(Shader.Find("XLibrary/XShaderTextureColorBlending"));

    private static Material GetMaterial()
    {
        return newMaterialWithTextureColorBlender;
    }
    
    public static Material GetMaterial(Renderer renderer)
    {
        return renderer.material;
    }

    public static void SetMaterial(Image image)
    {
        // An image's material is not copied on access, so each image gets its own copy here and
        // its colour and opacity stay its own.
        image.material = new Material(GetMaterial());
        SetBlendingColor(image.material, 1, 1, 1, 0);
        SetOpacity(image.material, 1);
    }

    public static void SetMaterial(Renderer renderer)
    {
        // Reading renderer.material after this assignment gives this renderer its own copy, so the
        // resets below do not touch the shared material.
        renderer.material = GetMaterial();
        SetBlendingColor(renderer.material, 1, 1, 1, 0); 
        SetOpacity(renderer.material, 1);
    }

    public static void SetBlendingColor(Material materialOfTextureColorBlender, float r, float g, float b, float a)
    {
        Color blendingColor = XColorHelper.Create(r,g,b,a);
        
        materialOfTextureColorBlender.SetColor("_Color", blendingColor);
        // Color times a scales all four channels, alpha included: red (1,0,0,0.25) stores
        // premultiplied (0.25,0,0,0.0625) and texture opacity 0.75, while a=0 leaves the texture
        // weight at 1.
        materialOfTextureColorBlender.SetColor("_PremultipliedBlendingColor", blendingColor * a);
        materialOfTextureColorBlender.SetFloat("_OpacityForTexture", 1 - a);
    }
    
    public static void SetBlendingColor(Renderer rendererWithMaterialOfTextureColorBlender, float r, float g, float b, float a)
    {
        SetBlendingColor(rendererWithMaterialOfTextureColorBlender.material, r, g, b, a);
    }
    
    public static void SetBlendingColor(Renderer renderer, Color color)
    {
        SetBlendingColor(renderer, color.r, color.g, color.b, color.a);
    }
    
    public static void SetBlendingColor(Image image, float r, float g, float b, float a)
    {
        SetBlendingColor(image.material, r,g,b,a);
    }
    
    public static Color GetBlendingColor(Renderer renderer)
    {
        return GetBlendingColor(renderer.material);
    }
    
    public static Color GetBlendingColor(Material materialOfTextureColorBlender)
    {
        // Returns the colour as it was passed in, with its alpha a, not the premultiplied one.
        return materialOfTextureColorBlender.GetColor("_Color");
    }

    public static Color GetBlendingColor(Image image)
    {
        return image.material.GetColor("_Color");
    }
    
    public static void SetOpacity(Material materialOfTextureColorBlender, float opacity)
    {
        // _Opacity is a separate property from the blend alpha a and is not touched by
        // SetBlendingColor.
        materialOfTextureColorBlender.SetFloat("_Opacity", opacity);
    }

    public static void SetOpacity(Image image, float opacity)
    {
        SetOpacity(image.material, opacity);
    }
    
    public static float GetOpacity(Renderer rendererWithMaterialOfTextureColorBlender)
    {
        return GetOpacity(rendererWithMaterialOfTextureColorBlender.material);
    }

    public static float GetOpacity(Material materialOfTextureColorBlender)
    {
        return materialOfTextureColorBlender.GetFloat("_Opacity");
    }
}
