using UnityEngine;
using System;
using System.Collections.Generic;

public class XStreamingAssetsInfo : IXMemoryStream
{
    private static int Version = 1;
    
    public string fileName;
    public string relativePath;

    public XStreamingAssetsInfo()
    {
    }

    public XStreamingAssetsInfo(string fileName , string relativePath)
    {
        this.fileName = fileName;
        this.relativePath = relativePath;
    }

    public override string ToString()
    {
        return string.Format("XStreamingAssetsInfo( {0} ) : {1}",fileName,relativePath);
    }

    //IXMemoryStream
    public void WriteTo(XMemoryStream memoryStream)
    {
        memoryStream.Write(Version);
        memoryStream.Write(fileName);
        memoryStream.Write(relativePath);
    }
    
    public void ReadFrom(XMemoryStream memoryStream)
    {
        // The read order must mirror WriteTo: version, file name, relative path.
        int version  = memoryStream.ReadInt ();

        fileName = memoryStream.ReadString();
        relativePath = memoryStream.ReadString();
    }

    public string Extension()
    {
        return XFilePath.FileExtension(fileName);
    }
}

public class XStreamingAssetsInfoManager : XSingletonMonoObject<XStreamingAssetsInfoManager>
{
    Dictionary<string, XStreamingAssetsInfo> assetInfoDictionary;
    List<XStreamingAssetsInfo> assetInfoList;

    protected
    override void OnAwake()
    {
        base.OnAwake();
        LoadInfoFromFile();
    }

    private void LoadInfoFromFile()
    {
        assetInfoDictionary = new Dictionary<string, XStreamingAssetsInfo> ();
        assetInfoList = new List<XStreamingAssetsInfo> ();

        string filePath = Application.streamingAssetsPath + "/" + XStreamingAssetsWriter.StremaingAssetsInfoFileName;
        XMemoryStream memoryStream = LoadFileFromPath(filePath);

        if (memoryStream != null)
        {
            // The index file holds a version, an entry count, then that many entries; a count of
            // zero or less reads none.
            int version  = memoryStream.ReadInt ();
            int infoCount = memoryStream.ReadInt();
            for(;infoCount>0;infoCount--)
            {
                XStreamingAssetsInfo info = new XStreamingAssetsInfo();
                info.ReadFrom(memoryStream);
                
                // Dictionary.Add throws on a repeated file name, so the index must not list a name
                // twice.
                assetInfoDictionary.Add(info.fileName, info);
                assetInfoList.Add (info);
            }
        }
    }

    public int FileCount()
    {
        return assetInfoList.Count;
    }

    private XStreamingAssetsInfo GetInfo(string fileName)
    {
        // The indexer throws KeyNotFoundException for a name not in the index, so LoadFile fails
        // for unknown names.
        return assetInfoDictionary [fileName];
    }
	
    public XMemoryStream LoadFileFromPath(string filePath)
    {
        
        XMemoryStream memoryStream = new XMemoryStream ();
	
        // The empty loop after this spins until the request finishes, blocking the calling thread
        // for the whole read.
        WWW www = new WWW( filePath );
        while( !www.isDone );

        memoryStream.Write(www.bytes);
        memoryStream.Position = 0;

        return memoryStream;
    }
	
    public XMemoryStream LoadFile(string fileName)
    {
        XStreamingAssetsInfo info = GetInfo(fileName);

        string filePath = Application.streamingAssetsPath + "/" + info.relativePath;

        return LoadFileFromPath(filePath);
    }

    public List<string> FileNameListWithExtension(string extension)
    {
        List<string> resultList = new List<string> ();

        foreach (var value in assetInfoList)
        {
            // Matches by exact, case-sensitive string equality against whatever form Extension
            // returns.
            string targetExtension = value.Extension ();
            
            // check extension
            if(targetExtension.Equals(extension))
                            {
                resultList.Add(value.fileName);
            }
        }

        return resultList;
    }
}
