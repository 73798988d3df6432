/*
 * Extends MemoryStream with typed binary writes and matching reads, built on BitConverter
 * (platform byte order) and UTF-8. Strings carry an Int32 byte-count prefix and collections a
 * UInt32 element-count prefix, so a reader must call the read methods in exactly the order and
 * types the writer used. Types implementing IXMemoryStream serialize themselves through WriteTo
 * and ReadFrom, which lets nested objects and lists share one stream. Array, list and string reads
 * check the prefix against the bytes left before allocating, and throw EndOfStreamException when
 * it does not fit. File contents are saved and loaded through XFileManager.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;

/// <summary>
/// MemoryStream overriding for reading and writing primary data types and things.
/// </summary>
public class XMemoryStream : MemoryStream
{
	public XMemoryStream()
	{
	}

	/// <summary>
	/// Offset is absolute from the start of the stream, not relative to the current position.
	/// </summary>
	public void Seek(int offset)
	{
		this.Seek(offset, SeekOrigin.Begin);
	}

	public void SeekToBegin()
	{
		this.Seek(0, SeekOrigin.Begin);
	}

	public void SeekToEnd()
	{
		this.Seek(0, SeekOrigin.End);
	}

	public void SeekMove(int moveDistanceFromCurrent)
	{
		this.Seek(moveDistanceFromCurrent, SeekOrigin.Current);
	}

	/// <summary>
	/// Stored as two 4-byte floats, x then y, which ReadVector2 reads back in the same order.
	/// </summary>
	public void Write(Vector2 vector)
	{
		this.Write(vector.x);
		this.Write(vector.y);
	}

	/// <summary>
	/// BitConverter writes a char as 2 bytes, which matches the 2 bytes ReadChar takes.
	/// </summary>
	public void Write(char value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		this.Write(bytes, 0, bytes.Length);
	}
	
	public void Write(bool value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		this.Write(bytes, 0, bytes.Length);
	}
	
	public void Write(short value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		this.Write(bytes, 0, bytes.Length);
	}

    public void Write(ushort value)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);
        this.Write(bytes, 0, bytes.Length);
    }

    public void Write(UInt32 value)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);
        this.Write(bytes, 0, bytes.Length);
    }


	public void Write(int value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		this.Write(bytes, 0, bytes.Length);
	}

	/// <summary>
	/// The UInt32 count comes first so ReadIntArray knows how many 4-byte values follow; three ints
	/// take 4 + 12 = 16 bytes.
	/// </summary>
	public void Write(int[] valueArray)
	{
		this.Write((UInt32)valueArray.Length);

		foreach (int value in valueArray)
        {
            byte[] bytes = System.BitConverter.GetBytes(value);
            this.Write(bytes, 0, bytes.Length);
        }
	}

	public void Write(List<int> valueList)
	{
		this.Write((UInt32)valueList.Count);

		foreach (int value in valueList)
        {
            byte[] bytes = System.BitConverter.GetBytes(value);
            this.Write(bytes, 0, bytes.Length);
        }
	}

	public void Write(bool[] valueArray)
	{
		this.Write((UInt32)valueArray.Length);

		foreach (bool value in valueArray)
        {
            byte[] bytes = System.BitConverter.GetBytes(value);
            this.Write(bytes, 0, bytes.Length);
        }
	}


	public void Write(float[] valueArray)
	{
		this.Write((UInt32)valueArray.Length);

		foreach (float value in valueArray)
        {
            byte[] bytes = System.BitConverter.GetBytes(value);
            this.Write(bytes, 0, bytes.Length);
        }
	}

	public void Write(float value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		this.Write(bytes, 0, bytes.Length);
	}

	public void Write(double value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		this.Write(bytes, 0, bytes.Length);
	}

	/// <summary>
	/// The prefix counts UTF-8 bytes, not characters, and is written as an Int32 through
	/// Write(int); an empty string writes only the 4-byte zero prefix.
	/// </summary>
	public void Write(string value)
	{
		byte[] stringByteArray = System.Text.Encoding.UTF8.GetBytes(value);
		this.Write(stringByteArray.Length);
		this.Write(stringByteArray, 0, stringByteArray.Length);
	}

	/// <summary>
	/// Writes raw bytes with no length prefix, so the reader must know the length or read to the
	/// end.
	/// </summary>
	public void Write(byte[] bytes)
	{
		this.Write(bytes, 0 , bytes.Length);
	}

	public void Write(long value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		this.Write(bytes, 0, bytes.Length);
	}

	/// <summary>
	/// Each item appends its own fields through WriteTo after the count prefix;
	/// ReadMonoObjectWithIXMemoryStreamInterfaceList and ReadObjectWithIXMemoryStreamInterfaceList
	/// read this layout back.
	/// </summary>
	public void Write<T>(List<T> itemList) where T : IXMemoryStream
	{
        this.Write((UInt32)itemList.Count);
		foreach (T item in itemList)
		{
			item.WriteTo(this);
		}
	}

	public void Write(IList<int> valueList)
	{
        this.Write((UInt32)valueList.Count);
		foreach (int value in valueList)
        {
            byte[] bytes = System.BitConverter.GetBytes(value);
            this.Write(bytes, 0, bytes.Length);
        }
	}

    public void Write(IList<bool> valueList)
    {
        this.Write((UInt32)valueList.Count);
        foreach (bool value in valueList)
        {
            byte[] bytes = System.BitConverter.GetBytes(value);
            this.Write(bytes, 0, bytes.Length);
        }
    }

    public void Write(IList<double> valueList)
    {
        this.Write((UInt32)valueList.Count);
        foreach (double value in valueList)
        {
            byte[] bytes = System.BitConverter.GetBytes(value);
            this.Write(bytes, 0, bytes.Length);
        }
    }


	public void Write(IXMemoryStream memoryStreamInterface)
	{
		memoryStreamInterface.WriteTo(this);
	}

	public Vector2 ReadVector2()
	{
		Vector2 vector;
		vector.x = ReadFloat();
		vector.y = ReadFloat();
		return vector;
	}

	public char ReadChar()
	{
		byte[] bytes = new byte[2];
		this.Read(bytes, 0, 2);
		return System.BitConverter.ToChar(bytes, 0);
	}

	/// <summary>
	/// BitConverter stores a bool as a single byte, and any nonzero byte reads back as true.
	/// </summary>
	public bool ReadBool()
	{
		byte[] bytes = new byte[1];
		this.Read(bytes, 0, 1);
		return System.BitConverter.ToBoolean(bytes, 0);
	}
	
	public short ReadInt16()
	{
		byte[] bytes = new byte[2];
		this.Read(bytes, 0, 2);
		return System.BitConverter.ToInt16(bytes, 0);
	}

    public ushort ReadUInt16()
    {
        byte[] bytes = new byte[2];
        this.Read(bytes, 0, 2);
        return System.BitConverter.ToUInt16(bytes, 0);
    }

    public UInt32 ReadUInt32()
    {
        byte[] bytes = new byte[4];
        this.Read(bytes, 0, 4);
        return System.BitConverter.ToUInt32(bytes, 0);
    }


	public int ReadInt()
	{
		byte[] bytes = new byte[4];
		this.Read(bytes, 0, 4);
		return System.BitConverter.ToInt32(bytes, 0);
	}

    public long ReadInt64()
    {
        byte[] bytes = new byte[8];
        this.Read(bytes, 0, 8);
        return System.BitConverter.ToInt64(bytes, 0);
    }

	public int[] ReadIntArray()
	{
		UInt32 count = this.ReadUInt32();
		// The count is widened to long before multiplying so a large UInt32 prefix cannot
		// overflow; a count of 3 needs 12 bytes left, or EndOfStreamException is thrown before
		// anything is allocated.
		EnsureRemaining((long)count * sizeof(int));
        int[] intArray = new int[count];
		for (int i = 0; i < count; i++)
		{
			intArray[i] = this.ReadInt();
		}
		return intArray;
	}

	public List<int> ReadIntList()
	{
		UInt32 count = this.ReadUInt32();
		EnsureRemaining((long)count * sizeof(int));
		List<int> intList = new List<int>();
		for (int i = 0; i < count; i++)
		{
			intList.Add(this.ReadInt());
		}
		return intList;
	}
	
	public bool[] ReadBoolArray()
	{
		UInt32 count = this.ReadUInt32();
		EnsureRemaining((long)count * sizeof(bool));
		bool[] boolArray = new bool[count];
		for (int i = 0; i < count; i++)
		{
			boolArray[i] = this.ReadBool();
		}
		return boolArray;
	}

	public float ReadFloat()
	{
		byte[] bytes = new byte[4];
		this.Read(bytes, 0, 4);
		return System.BitConverter.ToSingle(bytes, 0);
	}

	public float[] ReadFloatArray()
	{
		UInt32 count = this.ReadUInt32();
		EnsureRemaining((long)count * sizeof(float));
		float[] floatArray = new float[count];

		for (int i = 0; i < count; i++)
		{
			floatArray[i] = this.ReadFloat();
		}
		return floatArray;
	}

	public double ReadDouble()
	{
		byte[] bytes = new byte[8];
		this.Read(bytes, 0, 8);
		return System.BitConverter.ToDouble(bytes, 0);
	}

	/// <summary>
	/// Reads the same 8 bytes as ReadInt64.
	/// </summary>
	public long ReadLong()
	{
        byte[] bytes = new byte[8];
        this.Read(bytes, 0, 8);
        return System.BitConverter.ToInt64(bytes, 0);
    }



	public string ReadString()
	{
		byte[] bytes = new byte[4];
		
		this.Read(bytes, 0, 4);										   
		int stringByteCount = System.BitConverter.ToInt32(bytes, 0);
		// A negative or oversized prefix throws here instead of allocating a buffer larger than
		// the data that is left.
		EnsureRemaining(stringByteCount);
		byte[] stringByteArray = new byte[stringByteCount];

		this.Read(stringByteArray, 0, stringByteCount);
		return System.Text.Encoding.UTF8.GetString(stringByteArray);
	}

	private void EnsureRemaining(long byteCount)
	{
		// Length minus Position is the unread byte count.
		if (byteCount < 0 || byteCount > this.Length - this.Position)
		{
			throw new EndOfStreamException();
		}
	}

	/// <summary>
	/// Decodes everything from the current position to the end as UTF-8 and leaves the position at
	/// the end.
	/// </summary>
	public string ReadRemainingBufferAsString()
	{
		int remainingLength = (int)this.Length - (int)this.Position;
		byte[] remainingByteArray = new byte[remainingLength];

		this.Read(remainingByteArray, 0, remainingLength);
		return System.Text.Encoding.UTF8.GetString(remainingByteArray);
	}

    public byte[] ReadBytes()
    {
        return ReadBytes((int)(Length - Position));
    }

	public byte[] ReadBytes(int length)
	{
		byte[] bytes = new byte[length];
		this.Read(bytes, 0, length);
		return bytes;
	}

	/// <summary>
	/// Only Can Set Size Of SerializationHelper.
	/// </summary>
	public void ReadIXMemoryStreamInterfaceList<T>(List<T> monoObjectListToSetData) where T : IXMemoryStream
	{
		UInt32 count = this.ReadUInt32();
		int index = 0;

		while (count > 0)
		{
            monoObjectListToSetData[index].ReadFrom(this);
			count--;
			index++;
		}
	}

	public List<T> ReadMonoObjectWithIXMemoryStreamInterfaceList<T>() where T : XMonoObject, IXMemoryStream
	{
        UInt32 count = this.ReadUInt32();
        List<T> monoObjectList = new List<T>();
        
        for (; count > 0; count--)
		{	// gameObject.AddComponent의 속도가 너무 느림.
            // Each entry gets a fresh object that reads its own fields, so the stream must hold
            // exactly what each entry's WriteTo wrote.
            T monoObject = XGameObjectHelper.NewObjectWithComponentTypeOf<T>();
            monoObject.ReadFrom(this);
            monoObjectList.Add(monoObject);
		}
        return monoObjectList;
	}

    public List<T> ReadObjectWithIXMemoryStreamInterfaceList<T>() where T : IXMemoryStream, new()
    {
        UInt32 count = this.ReadUInt32();
        List<T> objectList = new List<T>();

        for (; count > 0; count--)
        {
            objectList.Add(ReadIXMemoryStreamInterface<T>());
        }
        return objectList;
    }

	/// <summary>
	/// Reads IXMemoryStreamInterface.
	/// </summary>
	public T ReadIXMemoryStreamInterface<T>() where T : IXMemoryStream, new()
	{
		T newObject = new T();
		newObject.ReadFrom(this);
		return newObject;
	}

    /// <summary>
    /// ToArray copies the whole buffer whatever the current position is.
    /// </summary>
    public void WriteToFile(string fullPath)
    {
        XFileManager.Write(fullPath, this.ToArray());
    }

    /// <summary>
    /// The file bytes are appended at the current position and the position is left after them, so
    /// call SeekToBegin before reading them back.
    /// </summary>
    public void ReadFromFile(string fullPath)
    {
        byte[] fileContents = XFileManager.Load(fullPath);
        Write(fileContents, 0, fileContents.Length);
    }
}
