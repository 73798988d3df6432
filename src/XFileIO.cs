//########################################################################
// XFileIO
//########################################################################

using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Each instance wraps one BinaryWriter and one BinaryReader, opened by WriteFile or ReadFile and
/// released by the matching Close call. The static helpers resolve paths under
/// Application.persistentDataPath.
/// </summary>
public class XFileIO
{
    public enum StreamType
    {
        WriteType = 0, ReadType
    }

    private BinaryReader m_reader = null;
    private BinaryWriter m_writer = null;


    private static System.Text.StringBuilder m_strBuilder = null;
    /// <summary>
    /// Example: "save/a.dat" becomes persistentDataPath + "/save/a.dat". The StringBuilder is a
    /// single static instance reused by every call.
    /// </summary>
    private static string ConvertToPersistentPath(string path)
    {
        if (m_strBuilder == null)
            m_strBuilder = new System.Text.StringBuilder();

        // Clears the text left from the previous call before building the new path.
        m_strBuilder.Length = 0;

        m_strBuilder.Append(Application.persistentDataPath);
        m_strBuilder.Append("/");
        m_strBuilder.Append(path);

        return m_strBuilder.ToString();
    }

    public static string ConvertToRelativePath(string absolutePath)
    {
        // The +1 skips the separator that ConvertToPersistentPath inserts, so the input must begin
        // with persistentDataPath followed by that separator.
        int persistentPathLength = Application.persistentDataPath.Length + 1;
        return absolutePath.Substring(persistentPathLength);
    }

    public static bool IsExistFolder(string folderName_path)
    {
        string findFolderName = ConvertToPersistentPath(folderName_path);
        return Directory.Exists(findFolderName);
    }

    public static bool IsExistFile(string fileName_path)
    {
        string findFileName = ConvertToPersistentPath(fileName_path);
        return File.Exists(findFileName);
    }

    /// <summary>
    /// Returns absolute paths; GetSubFolerArrayRelativePath returns the same list relative to
    /// persistentDataPath.
    /// </summary>
    public static string[] GetSubFolerArray(string path)
    {
        string searchPath = ConvertToPersistentPath(path);
        return Directory.GetDirectories(searchPath);
    }

    public static string[] GetSubFolerArrayRelativePath(string path)
    {
        string searchPath = ConvertToPersistentPath(path);
        string[] folders = Directory.GetDirectories(searchPath);
        int subFolderCount = folders.Length;

        for (int i = 0; i < subFolderCount; i++)
        {
            // Rewrites the array in place so callers get paths they can pass back to the other
            // static helpers.
            folders[i] = ConvertToRelativePath(folders[i]);
        }

        return folders;
    }

    public static string[] GetFileArray(string path)
    {
        string searchPath = ConvertToPersistentPath(path);
        return Directory.GetFiles(searchPath);
    }

    // 해당 폴더를 삭제한다.
    public static void DeleteFolder(string folderName_path, bool bPersistentPath)
    {
        // Deletes the tree depth-first without recursion: a folder is deleted only when it has no
        // subfolders left, and its files go first. Example: for A holding B, A is popped, A and
        // then B are pushed, B is deleted, then A is popped again and deleted.
        Stack<string> folderStack = new Stack<string>();

        if (bPersistentPath)
        {
            // When bPersistentPath is false the path is used exactly as given.
            folderName_path = ConvertToPersistentPath(folderName_path);
        }

        folderStack.Push(folderName_path);

        while (folderStack.Count != 0)
        {
            string currentFolder = folderStack.Pop();
            string[] folders = Directory.GetDirectories(currentFolder);
            int subFolderCount = folders.Length;

            if (subFolderCount > 0)
            {
                // Pushing the parent back before its first child makes it revisited after that
                // child is gone, so each pass removes one subfolder.
                folderStack.Push(currentFolder);
                // 하위 폴더 삭제
                folderStack.Push(folders[0]);
            }
            else // 폴더에 파일이 존재하므로 파일들을 삭제한 후 폴더를 삭제한다.
            {
                string[] files = Directory.GetFiles(currentFolder);
                int fileCount = files.Length;

                for (int i = 0; i < fileCount; i++)
                {
                    // 파일 삭제
                    File.Delete(files[i]);
                }

                Directory.Delete(currentFolder);
            }
        }
    }

    // 해당 파일을 삭제한다.
    public static void DeleteFile(string fileName_path)
    {
        // The path is always resolved under persistentDataPath here, unlike in DeleteFolder.
        File.Delete(ConvertToPersistentPath(fileName_path));
    }

    public static void CreateFolder(string folderName_path, bool bPersistentPath)
    {
        if (bPersistentPath)
        {
            folderName_path = ConvertToPersistentPath(folderName_path);
        }

        // CreateDirectory also creates missing parent folders and does nothing if the folder
        // already exists.
        Directory.CreateDirectory(folderName_path);
    }


    /// <summary>
    /// Created on first use for the drive holding Application.dataPath; later calls reuse the same
    /// DriveInfo.
    /// </summary>
    private static System.IO.DriveInfo m_driveInfo = null;
    // 현재 드라이브(저장 장치)의 Free Space를 바이트 단위로 반환
    public static long GetAvailableFreeSpace()
    {
        if (m_driveInfo == null)
        {
            m_driveInfo = new System.IO.DriveInfo(System.IO.Path.GetPathRoot(Application.dataPath));
        }

        // AvailableFreeSpace is read fresh on each call; only the drive choice is cached.
        return m_driveInfo.AvailableFreeSpace;
    }





    // 파일 쓰기 모드
    public  bool    WriteFile(string fileName_path)
    {
        // fileName_path is opened as given, not resolved under persistentDataPath.
        bool    bSuccess = true;

        if( m_writer == null )
        {
            // FileMode.Create makes a new file or truncates an existing one.
            m_writer = new BinaryWriter( new FileStream(fileName_path, FileMode.Create) );
        }
        else
        {
            // Each instance holds only one writer, so CloseWriteFile must run before another
            // WriteFile.
            Debug.Log("File Already Creating Or Modifying..");
            bSuccess = false;
        }

        return bSuccess;
    }

    // 파일 읽기 모드..
    public  bool    ReadFile(string fileName_path)
    {
        bool    bSuccess = true;

        if( m_reader == null )
        {
            // FileMode.Open throws FileNotFoundException when the file is missing.
            m_reader = new BinaryReader( new FileStream(fileName_path, FileMode.Open) );
        }
        else
        {
            Debug.Log("File Already Opened..");
            bSuccess = false;
        }

        return bSuccess;
    }

    public  void    CloseWriteFile()
    {
        if( m_writer != null )
        {
            // Flush pushes buffered data to the file before closing. Setting the field to null
            // lets WriteFile open a file again.
            m_writer.Flush();
            m_writer.Close();
            m_writer = null;
        }
    }

    public  void    CloseReadFile()
    {
        if( m_reader != null )
        {
            m_reader.Close();
            // Clearing the field allows a later ReadFile on this instance.
            m_reader = null;
        }
    }

    /// <summary>
    /// The stream of the given type must be open, because a closed one leaves its field null and
    /// the call throws NullReferenceException. The same holds for the pointer properties,
    /// GetStreamSize and every Write and Read method.
    /// </summary>
    public  void    SeekStreamFile( int offset, SeekOrigin origin, StreamType type )
    {
        if( type == StreamType.WriteType )
        {
            // BinaryWriter.Seek takes an int offset, so positions beyond int range need
            // WriteFilePointer.
            m_writer.Seek( offset, origin );
        }
        else if( type == StreamType.ReadType )
        {
            m_reader.BaseStream.Seek( offset, origin );
        }
    }

    public  long    WriteFilePointer
    {
        set
        {
            m_writer.BaseStream.Position = value;
        }
        get
        {
            return  m_writer.BaseStream.Position;
        }
    }

    public  long    ReadFilePointer
    {
        set
        {
            m_reader.BaseStream.Position = value;
        }
        get
        {
            return  m_reader.BaseStream.Position;
        }
    }

    public  long    GetStreamSize( StreamType type )
    {
        long    size = 0;

        if( type == StreamType.WriteType )
        {
            size = m_writer.BaseStream.Length;
        }
        else if( type == StreamType.ReadType )
        {
            size = m_reader.BaseStream.Length;
        }

        return  size;
    }


    //++ Write Functions
    public  void    Write(bool   value)
    {
        m_writer.Write(value);
    }

    public  void    Write(byte   value)
    {
        m_writer.Write(value);
    }

    /// <summary>
    /// Writes raw bytes with no length prefix, so the reader must know the count to pass to
    /// ReadBytes.
    /// </summary>
    public  void    Write(byte[] value)
    {
        m_writer.Write(value);
    }

    /// <summary>
    /// Chars are written in the writer's encoding, UTF-8 by default, so one char can take several
    /// bytes.
    /// </summary>
    public  void    Write(char   value)
    {
        m_writer.Write(value);
    }

    public  void    Write(char[] value)
    {
        m_writer.Write(value);
    }

    public  void    Write(decimal value)
    {
        m_writer.Write(value);
    }

    public  void    Write(double value)
    {
        m_writer.Write(value);
    }

    public  void    Write(short value)
    {
        m_writer.Write(value);
    }

    public  void    Write(int   value)
    {
        m_writer.Write(value);
    }

    public  void    Write(long  value)
    {
        m_writer.Write(value);
    }

    public  void    Write(sbyte value)
    {
        m_writer.Write(value);
    }

    public  void    Write(float value)
    {
        m_writer.Write(value);
    }

    /// <summary>
    /// BinaryWriter prefixes the string with its byte length as a 7-bit encoded integer; ReadString
    /// reads that form back.
    /// </summary>
    public  void    Write(string value)
    {
        m_writer.Write(value);
    }

    public  void    Write(ushort value)
    {
        m_writer.Write(value);
    }

    public  void    Write(uint value)
    {
        m_writer.Write(value);
    }

    public  void    Write(ulong value)
    {
        m_writer.Write(value);
    }

    public  void    Write(byte[] value, int index, int count)
    {
        m_writer.Write(value, index, count);
    }

    public  void    Write(char[] value, int index, int count)
    {
        m_writer.Write(value, index, count);
    }
    //-- Write Functions


    //++ Read Functions
    public  bool    ReadBoolean()
    {
        return  m_reader.ReadBoolean();
    }

    public  byte    ReadByte()
    {
        return  m_reader.ReadByte();
    }

    /// <summary>
    /// Can return fewer than count bytes when the stream ends first.
    /// </summary>
    public  byte[]  ReadBytes(int count)
    {
        return  m_reader.ReadBytes(count);
    }

    public  char    ReadChar()
    {
        return  m_reader.ReadChar();
    }

    public  char[]  ReadChars(int count)
    {
        return  m_reader.ReadChars(count);
    }

    public  decimal ReadDecimal()
    {
        return  m_reader.ReadDecimal();
    }

    public  double  ReadDouble()
    {   
        return  m_reader.ReadDouble();
    }

    public  short   ReadInt16()
    {
        return  m_reader.ReadInt16();
    }

    public  int     ReadInt32()
    {
        return  m_reader.ReadInt32();
    }

    public  long    ReadInt64()
    {
        return  m_reader.ReadInt64();
    }

    public  sbyte   ReadSByte()
    {
        return  m_reader.ReadSByte();
    }

    public  float   ReadSingle()
    {
        return  m_reader.ReadSingle();
    }

    public  string  ReadString()
    {
        return  m_reader.ReadString();
    }

    public  ushort  ReadUInt16()
    {
        return  m_reader.ReadUInt16();
    }

    public  uint    ReadUInt32()
    {
        return  m_reader.ReadUInt32();
    }

    public  ulong   ReadUInt64()
    {
        return  m_reader.ReadUInt64();
    }

    /// <summary>
    /// Returns how many items were actually read, which can be less than count and is 0 at the end
    /// of the stream.
    /// </summary>
    public  int        Read(byte[] buffer, int index, int count)
    {
        return  m_reader.Read(buffer, index, count);
    }

    public  int        Read(char[] buffer, int index, int count)
    {
        return  m_reader.Read(buffer, index, count);
    }
    //-- Read Functions
}
