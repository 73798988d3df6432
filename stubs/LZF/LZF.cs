// Stand-in for the third-party LZF compression class that the Unity project used
// (the `LZF` type called by src/XCompressionLZF.cs). Written from what that caller needs:
// an instance with Compress/Decompress over byte arrays using the classic LZF block format.
//
// Block format (a sequence of items):
//   ctrl < 0x20            : literal run, copy the next ctrl + 1 bytes (1..32) as they are.
//   ctrl >= 0x20           : back-reference.
//                            len = ctrl >> 5 (1..6), or 7 + next byte when ctrl >> 5 == 7;
//                            offset = ((ctrl & 0x1f) << 8 | next byte) + 1 (1..8192);
//                            copy len + 2 bytes starting offset bytes back in the output
//                            (the copy may overlap the bytes it produces).
using System;

public class LZF
{
	private const int HashBits = 14;
	private const int HashSize = 1 << HashBits;
	private const int MaxLiteral = 32;               // longest literal run in one item
	private const int MaxOffset = 1 << 13;           // 8192, farthest back-reference
	private const int MinMatch = 3;                  // shortest match worth a reference
	private const int MaxMatch = 7 + 255 + 2;        // 264, longest match in one item

	/// <summary>
	/// Compresses input[0..inputLength) into output[0..outputLength).
	/// Returns the number of bytes written, or 0 when the result does not fit in outputLength
	/// bytes (the caller then retries with a larger buffer). An empty input also returns 0.
	/// Data that does not compress is stored as literal runs, which take up to one extra byte per
	/// 32 input bytes.
	/// </summary>
	public int Compress(byte[] input, int inputLength, byte[] output, int outputLength)
	{
		CheckArguments(input, inputLength, output, outputLength);
		if (inputLength == 0)
			return 0;

		// Last position (plus one) at which each 3-byte hash was seen; 0 means never.
		int[] table = new int[HashSize];

		int ip = 0;          // next input byte to look at
		int litStart = 0;    // first input byte not yet written out
		int op = 0;          // next output byte

		while (ip + MinMatch <= inputLength)
		{
			int h = Hash(input[ip], input[ip + 1], input[ip + 2]);
			int candidate = table[h] - 1;
			table[h] = ip + 1;

			if (candidate >= 0
				&& ip - candidate <= MaxOffset
				&& input[candidate] == input[ip]
				&& input[candidate + 1] == input[ip + 1]
				&& input[candidate + 2] == input[ip + 2])
			{
				int maxLen = Math.Min(inputLength - ip, MaxMatch);
				int len = MinMatch;
				while (len < maxLen && input[candidate + len] == input[ip + len])
					len++;

				op = WriteLiterals(input, litStart, ip - litStart, output, op, outputLength);
				if (op < 0)
					return 0;

				int off = ip - candidate - 1;   // 0..8191
				int code = len - 2;             // 1..262
				if (code < 7)
				{
					if (op + 2 > outputLength)
						return 0;
					output[op++] = (byte)((code << 5) | (off >> 8));
				}
				else
				{
					if (op + 3 > outputLength)
						return 0;
					output[op++] = (byte)((7 << 5) | (off >> 8));
					output[op++] = (byte)(code - 7);
				}
				output[op++] = (byte)off;

				// Remember the positions inside the match too, so later data can refer to them.
				int end = ip + len;
				for (int p = ip + 1; p < end && p + MinMatch <= inputLength; p++)
					table[Hash(input[p], input[p + 1], input[p + 2])] = p + 1;

				ip = end;
				litStart = ip;
			}
			else
			{
				ip++;
			}
		}

		op = WriteLiterals(input, litStart, inputLength - litStart, output, op, outputLength);
		return op < 0 ? 0 : op;
	}

	/// <summary>
	/// Restores data made by Compress from input[0..inputLength) into output[0..outputLength).
	/// Returns the number of bytes restored, or 0 when they do not fit in outputLength bytes or
	/// the input is not a valid block (truncated item, or a reference before the start).
	/// </summary>
	public int Decompress(byte[] input, int inputLength, byte[] output, int outputLength)
	{
		CheckArguments(input, inputLength, output, outputLength);

		int ip = 0;
		int op = 0;

		while (ip < inputLength)
		{
			int ctrl = input[ip++];

			if (ctrl < MaxLiteral)
			{
				int count = ctrl + 1;
				if (ip + count > inputLength)
					return 0;
				if (op + count > outputLength)
					return 0;
				Buffer.BlockCopy(input, ip, output, op, count);
				ip += count;
				op += count;
			}
			else
			{
				int len = ctrl >> 5;
				if (len == 7)
				{
					if (ip >= inputLength)
						return 0;
					len += input[ip++];
				}
				len += 2;

				if (ip >= inputLength)
					return 0;
				int from = op - (((ctrl & 0x1f) << 8) | input[ip++]) - 1;
				if (from < 0)
					return 0;
				if (op + len > outputLength)
					return 0;

				// Byte by byte, since the source may overlap what is being written.
				for (int i = 0; i < len; i++)
					output[op++] = output[from++];
			}
		}

		return op;
	}

	// Writes count bytes from input[start..] as literal runs of at most 32 bytes each.
	// Returns the new output position, or -1 when the runs do not fit.
	private static int WriteLiterals(byte[] input, int start, int count, byte[] output, int op, int outputLength)
	{
		while (count > 0)
		{
			int run = Math.Min(count, MaxLiteral);
			if (op + 1 + run > outputLength)
				return -1;
			output[op++] = (byte)(run - 1);
			Buffer.BlockCopy(input, start, output, op, run);
			op += run;
			start += run;
			count -= run;
		}
		return op;
	}

	private static int Hash(byte a, byte b, byte c)
	{
		uint v = ((uint)a << 16) | ((uint)b << 8) | c;
		return (int)((v * 2654435761u) >> (32 - HashBits));
	}

	private static void CheckArguments(byte[] input, int inputLength, byte[] output, int outputLength)
	{
		if (input == null)
			throw new ArgumentNullException(nameof(input));
		if (output == null)
			throw new ArgumentNullException(nameof(output));
		if (inputLength < 0 || inputLength > input.Length)
			throw new ArgumentOutOfRangeException(nameof(inputLength));
		if (outputLength < 0 || outputLength > output.Length)
			throw new ArgumentOutOfRangeException(nameof(outputLength));
	}
}
