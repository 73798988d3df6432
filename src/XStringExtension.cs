/*
 * Extension helpers for strings: a splitter that keeps separators found inside wrapper characters,
 * counting, appending, trimming line endings, reversal, character removal and lenient number
 * parsing. Every SplitToStringArray overload ends in SplitToStringList2. Strings are immutable, so
 * Append, Remove and the others return a new string that the caller must use.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

public static class XStringExtension
{
		// wrapper include, ,"str1, str2"str3, ; str은 마지막에 다시 붙임
		public static List<string> SplitToStringList2 (this string thisString, bool wrapperExists, char[] wrapperBeginArray, char[] wrapperEndArray, bool removeWrapperInSubString, params char[] seperatorArray)
		{
				// A wrapper counts only as the first character of a token. Inside it, separators
				// stay as text until a wrapper end character at a later position appears. With
				// wrapper " and separator comma, the text "x, y",z yields "x, y" with its quotes,
				// and z.
				List<string> destList = new List<string> ();
				List<char> stringBuffer = new List<char> ();
		
				List<char> wrapperBeginList = wrapperBeginArray.ToList ();
				List<char> wrapperEndList = wrapperEndArray.ToList ();
		
				int i = 0;
				bool bDetectBegin = false;
				bool bSeperated = false;
				bool bInWrapper = false;
				int iInWrapperIndex = -1;
				for (; i<thisString.Length; ++i) {
						if (!bDetectBegin) {
								bDetectBegin = true;
								bInWrapper = false;
								if (wrapperExists && wrapperBeginList.Contains (thisString [i])) {
										bInWrapper = true;
										iInWrapperIndex = i;
								}
						}
			
						bSeperated = false;
						if (!bInWrapper) {
								foreach (char seperator in seperatorArray) {
										if (seperator == thisString [i]) {
												bSeperated = true;
												break;
										}
								}
						}
			
						if (bInWrapper && iInWrapperIndex != i && wrapperEndList.Contains (thisString [i])) {
								bInWrapper = false;
						}
			
						if (bSeperated == false || bInWrapper) {
								stringBuffer.Add (thisString [i]);
						}
			
						// A separator outside a wrapper closes the token and is dropped. Two
						// separators in a row give an empty token, but a trailing separator does
						// not, so a,,b, gives a, an empty string and b.
						if (bSeperated && !bInWrapper) {
								destList.Add (new string (stringBuffer.ToArray ()));
								stringBuffer.Clear ();
								bDetectBegin = false;
						}
				}

				// Empty input returns an empty list.
				if (stringBuffer.Count > 0) {
						destList.Add (new string (stringBuffer.ToArray ()));
				}
		
				// Stripping checks the first and last characters independently, so it also trims
				// one wrapper character from a token that was never wrapped, such as the closing
				// quote in ab".
				if (wrapperExists && removeWrapperInSubString) {
						for (int j = 0; j<destList.Count; j++) {
								string str = destList [j];
								bool bChange = false;
								if (str.Length > 0 && wrapperBeginList.Contains (str [0])) {
										str = str.Remove (0, 1);
										bChange = true;
								}
								if (str.Length > 0 && wrapperEndList.Contains (str [str.Length - 1])) {
										str = str.Remove (str.Length - 1, 1);
										bChange = true;
								}
				
								if (bChange) {
										destList [j] = str;
								}
						}
				}
		
				return destList;
		}

		public static List<string> SplitToStringList (this string thisString, bool wrapperExists, char[] wrapperBeginArray, char[] wrapperEndArray, bool removeWrapperInSubString, params char[] seperatorArray)
		{
				return thisString.SplitToStringList2 (wrapperExists, wrapperBeginArray, wrapperEndArray, removeWrapperInSubString, seperatorArray);
		}

		public static string[] SplitToStringArray (this string thisString, bool wrapperExists, char wrapperBegin, char wrapperEnd, bool removeWrapperInSubString, params char[] seperatorArray)
		{
				List<char> firstCharList = new List<char> ();
				List<char> endCharList = new List<char> ();
		
				firstCharList.Add (wrapperBegin);
				endCharList.Add (wrapperEnd);
		
				List<string> list = thisString.SplitToStringList (wrapperExists, firstCharList.ToArray (), endCharList.ToArray (), removeWrapperInSubString, seperatorArray);
				return list.ToArray ();
		}

		public static string[] SplitToStringArray (this string thisString, bool wrapperExists, char[] wrapperBeginArray, char[] wrapperEndArray, bool removeWrapperInSubString, params char[] seperatorArray)
		{
				List<string> list = thisString.SplitToStringList (wrapperExists, wrapperBeginArray, wrapperEndArray, removeWrapperInSubString, seperatorArray);
				return list.ToArray ();
		}
		
		public static string[] SplitToStringArray (this string thisString, char[] wrapperBeginArray, char[] wrapperEndArray, bool removeWrapperInSubString, params char[] seperatorArray)
		{
				List<string> list = thisString.SplitToStringList (true, wrapperBeginArray, wrapperEndArray, removeWrapperInSubString, seperatorArray);
				return list.ToArray ();
		}

		public static string[] SplitToStringArray (this string thisString, params char[] seperatorArray)
		{
				// With wrapperExists false, the char 0 wrappers are never consulted.
				return thisString.SplitToStringArray (false, (char)0, (char)0, false, seperatorArray);
		}

		public static string[] SplitToStringArray (this string thisString, char wrapper, bool removeWrapperInSubString, params char[] seperatorArray)
		{
				// One character both opens and closes; the end check skips the opening position so
				// a wrapper cannot close itself at once.
				return thisString.SplitToStringArray (true, wrapper, wrapper, removeWrapperInSubString, seperatorArray);
		}
		
		public static int Count (this string thisString, params char[] dataArray)
		{
				int count = 0;
				// A character listed twice in dataArray is counted twice.
				foreach (char data in dataArray) {
						count += thisString.Count (data);
				}
				return count;
		}

		public static int Count (this string thisString, char data)
		{
				int count = 0;
				for (int i = 0; i<thisString.Length; ++i) {
						if (thisString [i] == data) {
								++count;
						}
				}
				return count;
		}

		public static string Append (this string thisString, string stringToAppend)
		{
				thisString += stringToAppend;
				return thisString;
		}

		public static string Append (this string thisString, int value)
		{
				thisString += value.ToString ();
				return thisString;
		}

		public static string Append (this string thisString, double value)
		{
				thisString += value.ToString ();
				return thisString;
		}

		/// <summary>
		/// Removes every trailing line feed and carriage return, so "a\r\n" gives "a".
		/// </summary>
		public static string RemoveLastLineFeed (this string thisString)
		{
				while (thisString.Length > 0) {
						if (thisString [thisString.Length - 1] == '\r' || thisString [thisString.Length - 1] == '\n') {
								thisString = thisString.Remove (thisString.Length - 1, 1);
						} else {
								break;
						}
				}
				return thisString;
		}

		public static string Reverse (this string thisString)
		{
				// Null also gives an empty string. Reversal works on UTF-16 units, so a surrogate
				// pair comes out with its two halves swapped.
				if (String.IsNullOrEmpty (thisString)) {
						return string.Empty; 
				}
				char[] charArray = thisString.ToCharArray (); 
				Array.Reverse (charArray); 
				return new string (charArray);
		}

		public static string Remove (this string thisString, char characterToRemove)
		{
				List<char> chars = thisString.ToCharList ();
				for (int i = 0; i<chars.Count; i++) {
						if (chars [i] == characterToRemove) {
								// Stepping i back after RemoveAt rechecks the character that slid
								// into place, so a run such as aa is fully removed.
								chars.RemoveAt (i);
								i--;
						}
				}
				return new string (chars.ToArray ());
		}

		public static string Remove (this string thisString, char[] charactersToRemove)
		{
				List<char> chars = thisString.ToCharList ();
				for (int i = 0; i<chars.Count; i++) {
						foreach (char c in charactersToRemove) {
								if (chars [i] == c) {
										chars.RemoveAt (i);
										i--;
										break;
								}
						}
				}
				return new string (chars.ToArray ());
		}

		public static List<char> ToCharList (this string thisString)
		{
				return thisString.ToCharArray ().ToList ();
		}

		public static int ToInt32 (this string thisString)
		{
				int val = 0;
				// TryParse leaves 0 on failure, so text that is not a number or is outside int
				// range returns 0, the same as "0".
				Int32.TryParse (thisString, out val);
				return val;
		}

		public static ushort ToUShort (this string thisString)
		{
				ushort val = 0;
				// The same rule applies for ushort: -1 and 70000 both give 0.
				ushort.TryParse (thisString, out val);
				return val;
		}

		public static float ToFloat (this string thisString)
		{
				// Unlike ToInt32, this throws on text that is not a number, and it parses with the
				// current culture's decimal separator.
				return Convert.ToSingle (thisString);
		}

		public static double ToDouble (this string thisString)
		{
				return Convert.ToDouble (thisString);
		}

		public static string AsciiToUnicode (this string thisString)
		{
				Encoding ascii = Encoding.Default;
				Encoding unicode = Encoding.Unicode;
		
				byte[] asciiBytes = ascii.GetBytes (thisString);
				// Encodes with the system default code page, converts the bytes to UTF-16 and
				// decodes them. The text returns unchanged except for characters that code page
				// cannot represent.
				byte[] unicodeBytes = Encoding.Convert (ascii, unicode, asciiBytes);
		
				return Encoding.Unicode.GetString (unicodeBytes);
		}

		public static void Log (this string thisString)
		{
				UnityEngine.Debug.Log (thisString);
		}
}
