/// <summary>
/// Compresses a whole memory stream with one shared LZF instance into a stream holding the original
/// length as an int followed by the compressed bytes, and reads that layout back; both results come
/// back rewound to position 0.
/// </summary>
public static class XCompressionLZF
{
	private static LZF lzf = new LZF();
	
	static public XMemoryStream Compress(XMemoryStream inputMemoryStream)
	{
		XMemoryStream outputMemoryStream = new XMemoryStream();
		
		int outputBufferLength = (int)inputMemoryStream.Length;
		byte []outputBuffer = new byte[outputBufferLength];
		inputMemoryStream.Position = 0;
		
		int compressedSize = 0;
		while(true)
		{
			compressedSize = lzf.Compress(inputMemoryStream.GetBuffer(), (int)inputMemoryStream.Length, outputBuffer, outputBufferLength);
			// A zero result for a non-empty input means the output buffer is too small, so its length
			// doubles and compression is retried, e.g. 100 input bytes try 100, then 200. An empty
			// input gives 0 bytes and keeps only the length header.
			if(compressedSize == 0 && inputMemoryStream.Length > 0)
			{
				outputBufferLength *= 2;
				outputBuffer = new byte[outputBufferLength];
			}
			else
			{
				outputMemoryStream.Write((int)inputMemoryStream.Length);
				outputMemoryStream.Write(outputBuffer, 0, compressedSize);
				outputMemoryStream.Position = 0;
				break;
			}
		}
		
		return outputMemoryStream;
	}
	
	static public XMemoryStream Decompress(XMemoryStream inputMemoryStream)
	{
		// Reads from the current position, so the stream must sit at the length header, where
		// Compress leaves it; all bytes after that int are compressed data.
		int inputBufferSize = (int)inputMemoryStream.Length - sizeof(int);
		byte []inputBuffer = new byte[inputBufferSize];
		
		XMemoryStream outputMemoryStream = new XMemoryStream();
		
		int outputBufferLength = inputMemoryStream.ReadInt();
		byte []outputBuffer = new byte[outputBufferLength];
		inputMemoryStream.Read(inputBuffer, 0, inputBufferSize);
		lzf.Decompress(inputBuffer, inputBufferSize, outputBuffer, outputBufferLength);
		
		outputMemoryStream.Write(outputBuffer, 0, outputBufferLength);
		outputMemoryStream.Position = 0;
		
		return outputMemoryStream;
	}
}
