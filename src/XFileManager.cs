/*
 * Static file helpers over System.IO and Unity's data folders. Write replaces a file wholesale
 * through FileStream_Open and FileStream_Close. AssetFileFullPath walks the Assets folder with an
 * explicit stack, and the StreamingAssets and Assets listers build search patterns for
 * Directory.GetFiles.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XFileManager
{
    public static bool Exists(string fullPath)
    {
        return System.IO.File.Exists(fullPath);
    }

    public static bool Exists(XFilePath fullPath)
    {
        return System.IO.File.Exists(fullPath.Path);
    }


    public static void Remove(string fullPath)
    {
        System.IO.File.Delete(fullPath);
    }

    /// <summary>
    /// GetAttributes throws when nothing exists at fullPath; a directory returns true and a file
    /// returns false.
    /// </summary>
    public static bool IsDirectory(string fullPath)
    {
        FileAttributes attr = File.GetAttributes(fullPath);
        if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
            return true;
        else
            return false;
    }
 


    public static byte[] Load( string fullPath )
    {
        return System.IO.File.ReadAllBytes( fullPath );
    }

    public static void Write    ( string fullPath, byte[] bytes  )
    {
        Write(fullPath, bytes, 0, bytes.Length);
    }

    public static void Write    ( string fullPath, byte[] bytes, int offset, int count )
    {
        // Removing the file first and then opening with FileMode.Create leaves the file holding
        // only these bytes.
        if (Exists(fullPath))
        {
            Remove(fullPath);
        }

        FileStream fileStream = FileStream_Open(fullPath);

        try
        {
            fileStream.Write(bytes, offset, count);
        }
        finally
        {
            // Closing in finally releases the handle even when the write throws.
            FileStream_Close(fileStream);
        }
    }

    /// <summary>
    /// Depth-first search from AssetsPath that returns the first file whose name equals fileName
    /// exactly (ordinal, case-sensitive), or null when none matches. A folder's files are checked
    /// before its subfolders are pushed, and the last subfolder pushed is searched next.
    /// </summary>
    public static string AssetFileFullPath( string fileName )
    {
        string    assetPath = AssetsPath();

        string      fileFullPath = null;

        var stack = new Stack();
        stack.Push(assetPath);
        while (stack.Count > 0)
        {
            string path = (string)stack.Pop();

            string[] files = FilesAtPath(path);

            foreach (string file in files)
            {
                string currentFileName = Path.GetFileName(file);

                if (currentFileName.Equals(fileName))
                {
                    fileFullPath = file;

                    break;
                }
            }

            // The inner break only leaves the foreach, so this check stops the outer loop once a
            // match is found.
            if (fileFullPath != null)
            {
                break;
            }

            string[] directories = DirectoriesAtPath(path);

            foreach (string dir in directories)
            {
                stack.Push(dir);
            }
        }

        return fileFullPath;
    }

    public static bool AssetFileExists(string fileName)
    {
        string fileFullPath = AssetFileFullPath(fileName);

        if (fileFullPath == null)
            return false;

        return true;
    }

    /// <summary>
    /// Returns the same entries as Directory.GetFiles, copied through an ArrayList into a new
    /// array; DirectoriesAtPath does the same for subfolders.
    /// </summary>
    public static string[] FilesAtPath(string directoryPath)
    {
        ArrayList fileList = new ArrayList();

        string[] files = Directory.GetFiles(directoryPath);

        foreach (string fileName in files)
        {
            fileList.Add(fileName);
        }

        string[] result = new string[fileList.Count];
        for (int i = 0; i < fileList.Count; i++)
        {
            result[i] = (string)fileList[i];
        }

        return result;
    }

    public static string[] DirectoriesAtPath(string directoryPath)
    {
        ArrayList directoryList = new ArrayList();

        string[] directories = Directory.GetDirectories(directoryPath);

        foreach (string directoryName in directories)
        {
            directoryList.Add(directoryName);
        }

        string[] result = new string[directoryList.Count];
        for (int i = 0; i < directoryList.Count; i++)
        {
            result[i] = (string)directoryList[i];
        }

        return result;
    }

    public static string PersistentDataPath()
    {
        return Application.persistentDataPath;
    }



    //++ MemoryStream
    public static XMemoryStream LoadAsMemoryStream(string fullPath)
    {
        // The whole file is loaded at once, so memory use grows with the file size.
        XMemoryStream memoryStream = new XMemoryStream();

        //버퍼에 파일 읽기
        byte[] readBuffer = Load(fullPath);

        //파일크기만큼 메모리스트림 버퍼에 써주고
        memoryStream.Write(readBuffer, 0, readBuffer.Length);

        //메모리 스트림의 위치를 초기화
        memoryStream.Position = 0;

        return memoryStream;
    }

    public static void Write(string fullPath, XMemoryStream memoryStream)
    {
        //메모리스트림의 포지션 저장
        long currentPosition = memoryStream.Position;
        memoryStream.Position = 0;

        // Only the first Length bytes of GetBuffer are written, and the caller's Position is
        // restored afterwards.
        Write(fullPath, memoryStream.GetBuffer(), 0, (int)memoryStream.Length);

        memoryStream.Position = currentPosition;
    }
    //-- MemoryStream




    //++ FileStream
    public static FileStream FileStream_Open(string fullPath, FileMode fileMode)
    {
        return File.Open(fullPath, fileMode);
    }

    /// <summary>
    /// FileMode.Create creates the file or truncates an existing one.
    /// </summary>
    public static FileStream FileStream_Open(string fullPath)
    {
        return FileStream_Open(fullPath, FileMode.Create);
    }

    public static void FileStream_Close(FileStream fileStream)
    {
        fileStream.Close();
    }
    //-- FileStream



    //++ StreamingAssets
    public static string        StreamingAssetsPath()
    {
        return Application.streamingAssetsPath;
    }

    public static string[]      StreamingAssetsFileList(bool allDirectories)
    {
        // allDirectories chooses between searching every subfolder and only the top folder; the
        // "*.*" pattern matches every file.
        return  Directory.GetFiles(StreamingAssetsPath(), "*.*", allDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
    }
    
    public static string[]      StreamingAssetsFileList(bool allDirectories, string searchKey)
    {
        return  Directory.GetFiles(StreamingAssetsPath(), searchKey, allDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
    }
    //-- StreamingAssets


    //++ Assets
    public static string        AssetsPath()
    {
        // The returned path ends with a separator after Application.dataPath.
        return (Application.dataPath).Append("/");
    }

    public static string        AssetsFilePath( string relativePath )
    {
        return (AssetsPath().Append("/")).Append(relativePath);
    }

    public static string[]      AssetsFileList()
    {
        // Lists only the files directly in the Assets folder; the searchKey overloads below search
        // all subfolders.
        return  Directory.GetFiles(AssetsPath());
    }

    public static string[]      AssetsFileList(string searchKey)
    {
        return  Directory.GetFiles(AssetsPath(), searchKey, SearchOption.AllDirectories);
    }

    public static string[]      AssetsFileListWithExtension(string extension)
    {
        // The pattern is "*." followed by extension, so extension is passed without its dot, as
        // "png" for "*.png".
        string searchString = "*.".Append(extension);

        return  Directory.GetFiles(AssetsPath(), searchString, SearchOption.AllDirectories);
    }

    public static string[]      AssetsFileListWithWildCard(string wildNameKey)
    {
        // Appends "*", wildNameKey, "*" and ".*" in that order, so any file whose name contains
        // the key matches.
        return  Directory.GetFiles(AssetsPath(), "*".Append(wildNameKey).Append("*").Append(".*"), SearchOption.AllDirectories);
    }

    public static string[]      AssetsFileListWithWildCard(string wildNameKey, string extension)
    {
        // Here extension follows the second "*" directly, so it must carry its own dot, as ".png".
        return  Directory.GetFiles(AssetsPath(), "*".Append(wildNameKey).Append("*").Append(extension), SearchOption.AllDirectories);
    }
    //-- Assets
}
