/*
 * Saves, loads, checks and removes files by name under Unity's persistent data folder, passing the
 * file work to XFileManager. Streams are rewound to position 0 before writing and after loading,
 * so a save writes the whole stream and a loaded stream reads from its start.
 */
using System.Collections.Generic;
using UnityEngine;

public static class XPersistentDataManager
{
	public static string FullPath(string fileName){
		return Application.persistentDataPath + "/" + fileName;
	}
    public static void Save(XMemoryStream memoryStream, string fileName)
    {
        memoryStream.Position = 0;
        XFileManager.Write(FullPath(fileName), memoryStream);
    }
    public static void Remove(string fileName)
    {
        XFileManager.Remove(FullPath(fileName));
    }
    public static bool Exists(string fileName)
    {
        return XFileManager.Exists(FullPath(fileName));
    }
    public static XMemoryStream Load(string fileName)
    {
        XMemoryStream memoryStream = XFileManager.LoadAsMemoryStream(FullPath(fileName));
        memoryStream.Position = 0;
        return memoryStream;
    }
}
