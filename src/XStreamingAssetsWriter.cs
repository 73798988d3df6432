/*
 * Collects files under a StreamingAssets folder and writes an index of them to
 * Assets/StreamingAssets/XStreamingAssetsInfo.dat. The file holds Version, then the entry count,
 * then each XStreamingAssetsInfo in the order Add was called, so a reader must read the fields in
 * that order.
 */
using System.Collections.Generic;

public class XStreamingAssetsWriter
{
		private List<XStreamingAssetsInfo> infoList;
		private int Version = 1;

		public XStreamingAssetsWriter ()
		{
				Reset ();
		}

		public static readonly string StremaingAssetsDirectoryPath = "Assets/StreamingAssets";
		public static readonly string StremaingAssetsDirectoryName = "StreamingAssets";
		public static readonly string StremaingAssetsInfoFileName = "XStreamingAssetsInfo.dat";

		public void Reset ()
		{
				infoList = new List<XStreamingAssetsInfo> ();
		}
	
		public void Add (string relativeFilePath)
		{
				XFilePath filePath = new XFilePath (relativeFilePath);
				// Each entry keeps the file name and the path below the StreamingAssets directory.
				XStreamingAssetsInfo info = new XStreamingAssetsInfo (filePath.FileName (), filePath.SubPathFrom (StremaingAssetsDirectoryName, false).ToString ());
				infoList.Add (info);
		}

		public void SaveInfoToFile ()
		{
				XMemoryStream stream = new XMemoryStream ();
				stream.Write (Version);
				stream.Write (infoList.Count);
				foreach (var info in infoList) {
						info.WriteTo (stream);
				}

				XFileManager.Write (StremaingAssetsDirectoryPath + "/" + StremaingAssetsInfoFileName, stream);
		}
}
