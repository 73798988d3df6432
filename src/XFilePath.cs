/*
 * Holds a single path string and answers questions about it through System.IO.Path and substring
 * arithmetic. The static helpers wrap a temporary instance. SubPathFrom and SubPath cut leading
 * directories off, and the string-splitting methods look only for '/'.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;


public class XFilePath : XObject<XFilePath>
{
    /// <summary>
    /// Public and mutable; FileExtension_Change and Clear replace it in place.
    /// </summary>
    public string Path;

    public XFilePath(string path1, string path2)
    {
        Path = System.IO.Path.Combine(path1, path2);
    }

    public XFilePath(string path)
    {
        Path = path;
    }

    static public string FileName(string path)
    {
        XFilePath filePath = XFilePath.Create(path);

        return  filePath.FileName();
    }

    static public string FileExtension(string path)
    {
        XFilePath filePath = XFilePath.Create(path);

        return  filePath.FileExtension();
    }

    static public string FileNameWithoutExtension(string path)
    {
        XFilePath filePath = XFilePath.Create(path);

        return  filePath.FileNameWithoutExtension();
    }

    public static XFilePath Create(string path1, string path2)
    {
        return new XFilePath(path1, path2);
    }

    public static XFilePath Create(string path)
    {
        return new XFilePath(path);
    }


    public override string LogString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        sb.Append("File path( ");
        sb.Append(Path);
        sb.Append(" )");

        return sb.ToString();
    }

    public string   Extension()
    {
        return System.IO.Path.GetExtension(Path);
    }

    public XFilePath DirectoryPath()
    {
        return new XFilePath(System.IO.Path.GetDirectoryName(Path));
    }

    public XFilePath DirectoryParent()
    {
        // Only '/' is searched, so a path without it gives -1 and Substring throws. Example:
        // "a/b/c.txt" gives "a/b".
        int lastDirectoryPos = Path.LastIndexOf('/');

        return new XFilePath(Path.Substring(0, lastDirectoryPos));
    }

    public string FileName()
    {
        return System.IO.Path.GetFileName(Path);
    }

    public string FileNameWithoutExtension()
    {
        return System.IO.Path.GetFileNameWithoutExtension(Path);
    }

    public string FileExtension()
    {
        return System.IO.Path.GetExtension(Path);
    }

    public string PathWithoutFileName()
    {
        return System.IO.Path.GetDirectoryName(Path);
    }

    public XFilePath PathWithoutFileExtension()
    {
        // Example: "a/b.txt" has the extension ".txt" of length 4, giving "a/b".
        return new XFilePath(Path.Substring(0, Path.Length - this.FileExtension().Length));
    }

    /// <summary>
    /// Example: "/x/Assets/y/z.png" with "Assets" gives "Assets/y/z.png", or "y/z.png" without the
    /// root. A name missing from the path makes IndexOf return -1, and Substring throws.
    /// </summary>
    public XFilePath SubPathFrom(string newRootDirectoryName, bool bIncludeRootDirectoryInPath)
    {
        if (bIncludeRootDirectoryInPath)
        {
            return new XFilePath(Path.Substring(Path.IndexOf(newRootDirectoryName)));
        }
        else
        {
            return new XFilePath(Path.Substring(Path.IndexOf(newRootDirectoryName))).SubPath();
        }
    }

    /// <summary>
    /// Drops one leading '/' and then the first segment, so "/a/b/c" becomes "b/c". With no '/',
    /// IndexOf gives -1 and +1 makes 0, so the path stays whole; an empty path throws on Path[0].
    /// </summary>
    public XFilePath SubPath()
    {
        XFilePath newPath = new XFilePath(this.Path);

        if (newPath.Path[0] == '/')
        {
            newPath = new XFilePath(newPath.Path.Substring(newPath.Path.IndexOf("/") + 1));
        }
        
        return new XFilePath(newPath.Path.Substring(newPath.Path.IndexOf("/") + 1));
    }

    public override string ToString()
    {
        return Path;
    }

    public void Clear()
    {
        Path = null;
    }

    public void FileExtension_Change(string newFileExtension)
    {
        // ChangeExtension adds a dot when newFileExtension lacks one and removes the extension
        // when it is null.
        Path = System.IO.Path.ChangeExtension(this.Path, newFileExtension);
    }
}
