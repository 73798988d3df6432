/*
 * Lazily creates and caches one material that uses the built-in Sprites/Default shader.
 */
using UnityEngine;

/// <summary>
/// 材质管理器类
/// </summary>
public class XMaterialManager : XSingleton<XMaterialManager>
{
    private Material defaultMaterial;
    public Material DefaultMaterial()
    {
        // Unity's == null is also true for a destroyed material, so the material is rebuilt in
        // that case.
        if (defaultMaterial == null)
        {
            defaultMaterial = new Material(Shader.Find("Sprites/Default"));
        }
        return defaultMaterial;
    }
}
