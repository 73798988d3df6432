/*
 * Loads sprites, text and raw bytes through Resources.Load, with paths relative to a Resources
 * folder; binary data is a TextAsset's bytes copied into an XMemoryStream rewound to the start.
 */
using UnityEngine;

/// <summary>
/// 빌드후 생성될 apk파일 내부의 리소스 파일을 읽기 위한 loader 클래스
/// </summary>
public static class XResourceLoader
{
    public static Sprite LoadSprite(string fullPath)
    {
        return Resources.Load<Sprite>( fullPath );
    }

    public static Sprite LoadSprite(string path, string fileName)
    {
        return LoadSprite(path + "/" + fileName);
    }

    public static string LoadText(string filePath)
    {
        // If nothing loads or the asset isn't a TextAsset, textData is null and reading text
        // throws.
        TextAsset textData = Resources.Load(filePath) as TextAsset;
        return textData.text;
    }
    
    public static XMemoryStream LoadBinary(string filePath)
    {
        TextAsset textData = Resources.Load(filePath) as TextAsset;

        XMemoryStream memoryStream = new XMemoryStream();
        memoryStream.Write(textData.bytes);
        memoryStream.Position = 0;
        
        return memoryStream;
    }
}
