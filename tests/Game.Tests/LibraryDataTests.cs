/*
 * Round-trips data through the engine library's data helpers: LZF compression, AES and XOR
 * encryption, the typed XMemoryStream, persistent save files and the file and folder helpers. Most
 * tests write through one helper and read back through its partner, asserting equal bytes or
 * values, while the failure cases assert the exception type. Files go under the dataFolder that
 * EngineTest provides. Order matters throughout: a stream is rewound before reading, and an
 * XFileIO write file is closed before it is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>Library jobs L1-L6: compression, encryption, serialisation, save files, file helpers.</summary>
public class LibraryDataTests : EngineTest
{
	/// <summary>
	/// A list of Pair can be written and read back through IXMemoryStream; ReadFrom must read
	/// number then text, the order WriteTo wrote them.
	/// </summary>
	class Pair : IXMemoryStream
	{
		public int number;
		public string text;
		public void WriteTo(XMemoryStream stream) { stream.Write(number); stream.Write(text); }
		public void ReadFrom(XMemoryStream stream) { number = stream.ReadInt(); text = stream.ReadString(); }
	}

	// L1: a stream that compresses, one that does not (the output buffer is doubled and retried), and an empty one.
	[Theory]
	[InlineData(800, true)]
	[InlineData(100, false)]
	[InlineData(0, false)]
	public void LzfRestoresTheSameBytes(int length, bool repetitive)
	{
		// A fixed seed gives the same random input on every run.
		var random = new System.Random(1);
		// Repetitive input cycles 0,1,2,3 so LZF finds matches; random input barely compresses.
		byte[] bytes = Enumerable.Range(0, length).Select(i => (byte)(repetitive ? i % 4 : random.Next(256))).ToArray();
		var input = new XMemoryStream();
		input.Write(bytes);

		// Running on a task with a 5-second wait turns an endless loop into a failure instead of a
		// hung test run.
		Task<XMemoryStream> compress = Task.Run(() => XCompressionLZF.Compress(input));
		Assert.True(compress.Wait(5000), "Compress did not end");

		// For example, 800 repeating bytes must come out shorter than 800, while 100 random bytes
		// or the empty input must not.
		Assert.Equal(repetitive, compress.Result.Length < length);
		Assert.Equal(bytes, XCompressionLZF.Decompress(compress.Result).ToArray());
	}

	// L2: non-ASCII key, a key longer than 32 bytes, the XOR helper with a key over 0x80, and a wrong key.
	[Fact]
	public void AesRoundTripsStringsAndBytesAndAWrongKeyGivesNull()
	{
		string secret = XEncryptionAES.Encrypt256("hello 세계", "열쇠");
		Assert.Equal("hello 세계", XEncryptionAES.Decrypt256(secret, "열쇠"));
		// A wrong key must give null, not garbage text.
		Assert.Null(XEncryptionAES.Decrypt256(secret, "another key"));

		byte[] data = { 1, 2, 3, 200 };
		// 40 characters is longer than the 32-byte key of AES-256.
		string longKey = new string('k', 40);
		Assert.Equal(data, XEncryptionAES.Decrypt256(XEncryptionAES.Encrypt256(data, longKey), longKey));

		var aes = new XEncryptionAES();
		Assert.Equal("short text", aes.AESDecrypt128(aes.AESEncrypt128("short text", "pass"), "pass"));

		string xored = XEncryptionAES.EncryptDataWithXorByte("abc 세계", 0x80);
		Assert.NotEqual("abc 세계", xored);
		// XOR undoes itself, so the same key restores the text; 0x80 flips each byte's high bit.
		Assert.Equal("abc 세계", XEncryptionAES.EncryptDataWithXorByte(xored, 0x80));
	}

	// L3
	[Fact]
	public void XorRoundTripsStringsAndBytesForAHighKey()
	{
		string secret = XEncryptionXOR.Encrypt("abc 세계", 0x80);
		Assert.NotEqual("abc 세계", secret);
		Assert.Equal("abc 세계", XEncryptionXOR.Decrypt(secret, 0x80));
		// 255 XOR 0x81 is 0x7E, and XOR with 0x81 again gives back 255.
		Assert.Equal(new byte[] { 1, 2, 255 }, XEncryptionXOR.Decrypt(XEncryptionXOR.Encrypt(new byte[] { 1, 2, 255 }, 0x81), 0x81));
	}

	// L4
	[Fact]
	public void MemoryStreamReadsBackWhatItWrote()
	{
		var stream = new XMemoryStream();
		stream.Write(new Vector2(1.5f, -2f));
		stream.Write('é');
		stream.Write(true);
		stream.Write((short)-3);
		stream.Write(2.5);
		stream.Write(7L);
		stream.Write("héllo");
		stream.Write(new[] { 1, 2 });
		stream.Write(new[] { 0.5f });
		stream.Write(new List<Pair> { new Pair { number = 1, text = "a" }, new Pair { number = 2, text = "b" } });
		// Reads below must follow the write order and types exactly.
		stream.SeekToBegin();

		Assert.Equal(new Vector2(1.5f, -2f), stream.ReadVector2());
		Assert.Equal('é', stream.ReadChar());
		Assert.True(stream.ReadBool());
		Assert.Equal(-3, stream.ReadInt16());
		Assert.Equal(2.5, stream.ReadDouble());
		Assert.Equal(7L, stream.ReadLong());
		Assert.Equal("héllo", stream.ReadString());
		Assert.Equal(new[] { 1, 2 }, stream.ReadIntArray());
		Assert.Equal(new[] { 0.5f }, stream.ReadFloatArray());
		// Joining to "1a 2b" checks both the list order and each Pair's fields after ReadFrom.
		Assert.Equal("1a 2b", string.Join(" ", stream.ReadObjectWithIXMemoryStreamInterfaceList<Pair>().Select(p => p.number + p.text)));
	}

	[Fact]
	public void ReadingAStringPastTheStreamEndThrows()
	{
		var stream = new XMemoryStream();
		// The int 10 is read as the string's length, but only 3 bytes follow.
		stream.Write(10);
		stream.Write(Encoding.UTF8.GetBytes("abc"));
		stream.SeekToBegin();

		Assert.Throws<EndOfStreamException>(() => stream.ReadString());
	}

	// L5
	[Fact]
	public void SaveFilesAreWrittenReplacedAndRemoved()
	{
		var first = new XMemoryStream();
		first.Write(1);
		first.Write("long text");
		XPersistentDataManager.Save(first, "a.dat");
		var second = new XMemoryStream();
		second.Write(2);
		XPersistentDataManager.Save(second, "b.dat");
		// Replacing a.dat must drop the longer old content entirely.
		XPersistentDataManager.Save(second, "a.dat");
		XPersistentDataManager.Remove("b.dat");

		// Only int 2 remains, as four little-endian bytes, with nothing left of "long text".
		Assert.Equal(new byte[] { 2, 0, 0, 0 }, XPersistentDataManager.Load("a.dat").ToArray());
		Assert.False(XPersistentDataManager.Exists("b.dat"));
	}

	// L6
	[Fact]
	public void FileHelpersWriteListFindAndReadFiles()
	{
		string assets = dataFolder + "/Assets";
		XFileIO.CreateFolder("Assets/maps", true);
		XFileManager.Write(assets + "/top.txt", new byte[] { 1, 2 });
		XFileManager.Write(assets + "/maps/a.map", new byte[] { 3 });
		// Both paths point at the new folder so asset lookups search the files just written.
		Application.dataPath = assets;
		Application.streamingAssetsPath = assets;

		Assert.Equal(assets + "/maps/a.map", XFileManager.AssetFileFullPath("a.map"));
		Assert.False(XFileManager.AssetFileExists("none.map"));
		// The flat listing sees only top.txt; the recursive one adds maps/a.map, making 2.
		Assert.Single(XFileManager.StreamingAssetsFileList(false));
		Assert.Equal(2, XFileManager.StreamingAssetsFileList(true).Length);
		Assert.Equal(new byte[] { 1, 2 }, XFileManager.LoadAsMemoryStream(assets + "/top.txt").ToArray());
		Assert.Equal(new[] { "Assets/maps" }, XFileIO.GetSubFolerArrayRelativePath("Assets"));
		// Only what follows "StreamingAssets" is kept.
		Assert.Equal("maps/a.map", new XFilePath("/game/Assets/StreamingAssets/maps/a.map").SubPathFrom("StreamingAssets", false).Path);

		var file = new XFileIO();
		file.WriteFile(dataFolder + "/io.bin");
		// A second WriteFile while one is open is refused with false.
		Assert.False(file.WriteFile(dataFolder + "/other.bin"));
		file.Write(5);
		file.Write("text");
		file.CloseWriteFile();
		file.ReadFile(dataFolder + "/io.bin");
		Assert.Equal(5, file.ReadInt32());
		Assert.Equal("text", file.ReadString());
		// Nothing is left after 5 and "text", so another int read throws.
		Assert.Throws<EndOfStreamException>(() => file.ReadInt32());
		file.CloseReadFile();

		XFileIO.DeleteFolder("Assets", true);
		Assert.False(XFileIO.IsExistFolder("Assets"));
	}

	[Fact]
	public void PathsThatDoNotExistThrow()
	{
		Assert.Throws<FileNotFoundException>(() => XPersistentDataManager.Load("none.dat"));
		// IsDirectory on a missing path throws rather than returning false.
		Assert.Throws<FileNotFoundException>(() => XFileManager.IsDirectory(dataFolder + "/none"));
		Assert.Throws<FileNotFoundException>(() => new XFileIO().ReadFile(dataFolder + "/none.bin"));
		Assert.Throws<DirectoryNotFoundException>(() => XFileIO.DeleteFolder("none", true));
	}
}
