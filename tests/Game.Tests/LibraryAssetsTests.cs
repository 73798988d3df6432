/*
 * Exercises the library's file handling against real files in the per-test temporary folder and a
 * local HTTP server: writing and reading a streaming-assets index, loading text, binary and image
 * resources, copying build files by folder and extension, downloading while frames run, and
 * building store URLs. The data and streaming-assets paths are pointed at the temporary folder per
 * case and put back by the fixture's Dispose; the current directory is put back by the case that
 * changes it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>Library jobs L7-L10 and L12: streaming assets, resources, pre-build copy, download, store page.</summary>
public class LibraryAssetsTests : EngineTest
{
	/// <summary>
	/// Each file holds its own name without folder or extension, so "maps/a.map" contains "a" and a
	/// loaded file shows which one was read.
	/// </summary>
	static void WriteFiles(string root, params string[] names)
	{
		foreach (string name in names)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, name)));
			File.WriteAllText(Path.Combine(root, name), Path.GetFileNameWithoutExtension(name));
		}
	}

	// L7: the writer writes below the current folder (the project); the index is read by a component
	// of its own, so the singleton's statics left by other tests do not matter.
	[Fact]
	public void StreamingAssetsIndexIsWrittenReadListedAndLoaded()
	{
		string[] names = { "maps/a.map", "b.map", "c.txt" };
		WriteFiles(dataFolder + "/Assets/StreamingAssets", names);
		var writer = new XStreamingAssetsWriter();
		string projectFolder = Directory.GetCurrentDirectory();
		// The writer is given paths relative to the project; the current directory is
		// process-wide, so it is restored in finally even when the writer throws.
		Directory.SetCurrentDirectory(dataFolder);
		try
		{
			foreach (string name in names) writer.Add("Assets/StreamingAssets/" + name);
			writer.SaveInfoToFile();
		}
		finally { Directory.SetCurrentDirectory(projectFolder); }

		Application.streamingAssetsPath = dataFolder + "/Assets/StreamingAssets";
		var index = new GameObject().AddComponent<XStreamingAssetsInfoManager>();

		Assert.Equal(3, index.FileCount());
		// The listing keeps only the file name, so "maps/a.map" is listed as "a.map", and the .txt
		// entry is filtered out.
		Assert.Equal(new[] { "a.map", "b.map" }, index.FileNameListWithExtension(".map"));
		Assert.Equal("a", index.LoadFile("a.map").ReadRemainingBufferAsString());
		Assert.Throws<KeyNotFoundException>(() => index.LoadFile("none.map"));
	}

	[Fact]
	public void StreamingAssetsWithoutAnIndexListNothing()
	{
		Application.streamingAssetsPath = dataFolder + "/none";
		var index = new GameObject().AddComponent<XStreamingAssetsInfoManager>();

		Assert.Equal(0, index.FileCount());
		// With no index, loading a path that does not exist gives an empty stream rather than an
		// exception.
		Assert.Equal(0, index.LoadFileFromPath(dataFolder + "/none/a.map").Length);
	}

	// L8
	[Fact]
	public void ResourcesLoadAsTextBinaryAndSprite()
	{
		Application.dataPath = dataFolder;
		string folder = Directory.CreateDirectory(dataFolder + "/Resources/ui").FullName;
		File.WriteAllText(folder + "/hello.txt", "hi");
		File.WriteAllBytes(folder + "/data.bytes", BitConverter.GetBytes(7));
		byte[] png = new byte[33];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 32, 0, 0, 0, 16 }.CopyTo(png, 0);
		File.WriteAllBytes(folder + "/icon.png", png);

		Assert.Equal("hi", XResourceLoader.LoadText("ui/hello"));
		Assert.Equal(7, XResourceLoader.LoadBinary("ui/data").ReadInt());
		Sprite icon = XResourceLoader.LoadSprite("ui", "icon");
		Assert.Equal((32f, 16f), (icon.textureRect.width, icon.textureRect.height));
		// A single path naming no file gives null instead of throwing.
		Assert.Null(XResourceLoader.LoadSprite("ui/none"));
	}

	// L9
	[Fact]
	public void PreBuildCopyTakesMatchingFilesRecursivelyOrTopOnly()
	{
		WriteFiles(dataFolder + "/Assets", "Art/a.png", "Art/a.png.meta", "Art/Ui/b.png", "Art/Ui/c.txt", "Flat/e.png", "Flat/Sub/f.png");
		string build = dataFolder + "/Build";

		XPreBuildFileCopy.CopyFiles(new[]
		{
			new CopyFolderPathInfo { folderPath = dataFolder + "/Assets/Art" },
			new CopyFolderPathInfo { folderPath = dataFolder + "/Assets/Flat", bRecursive = false },
			new CopyFolderPathInfo { folderPath = dataFolder + "/Assets/None" },
		}, build, new[] { ".png" });
		// With no extension list given, nothing is copied and the target folder is not even
		// created.
		XPreBuildFileCopy.CopyFiles(new CopyFolderPathInfo { folderPath = dataFolder + "/Assets/Art" }, dataFolder + "/Build2", null);

		// Ordinal order puts "Art/Ui/b.png" before "Art/a.png" because 'U' sorts before 'a';
		// a.png.meta, c.txt, Flat/Sub/f.png (not recursive) and the missing None folder give
		// nothing.
		var copied = Directory.GetFiles(build, "*", SearchOption.AllDirectories).Select(f => f.Substring(build.Length + 1)).OrderBy(f => f, StringComparer.Ordinal);
		Assert.Equal(new[] { "Art/Ui/b.png", "Art/a.png", "Flat/e.png" }, copied);
		Assert.False(Directory.Exists(dataFolder + "/Build2"));
	}

	// L10: a small HTTP server on 127.0.0.1 serves /f.bin and answers 404 to anything else.
	[Fact]
	public void DownloaderFetchesAFileAndReportsAMissingOne()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		// Port 0 lets the system pick a free port; the probe is stopped at once so the HTTP
		// listener can bind that port.
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		var server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		Task.Run(() =>
		{
			try
			{
				while (server.IsListening)
				{
					// GetContext throws once the server is closed in finally, which ends this loop
					// through the empty catch below.
					HttpListenerContext request = server.GetContext();
					if (request.Request.Url.AbsolutePath == "/f.bin") request.Response.OutputStream.Write(Encoding.UTF8.GetBytes("payload"));
					else request.Response.StatusCode = 404;
					request.Response.Close();
				}
			}
			catch (Exception) { } // closed at the end of the test
		});
		try
		{
			XFileDownloader found = XFileDownloaderManager.Instance.RequestNewDownloader(url + "f.bin");
			XFileDownloader missing = XFileDownloaderManager.Instance.RequestNewDownloader(url + "none.bin");
			var finished = new List<XFileDownloader>();
			found.downloadFinishCallback = missing.downloadFinishCallback = finished.Add;
			found.StartDownload();
			missing.StartDownload();
			// Frames run until both callbacks have fired or 10 seconds pass; the 5 ms sleep gives
			// the server thread time to answer between frames.
			for (var clock = Stopwatch.StartNew(); finished.Count < 2 && clock.ElapsedMilliseconds < 10000; Thread.Sleep(5)) Frames(1);

			Assert.Equal(XFileDownloader.State.Finished, found.state);
			Assert.Equal("payload", found.DataAsMemoryStream().ReadRemainingBufferAsString());
			Assert.Equal(XFileDownloader.State.Failed, missing.state);
			// The error message starts with the HTTP status code of the failed response.
			Assert.StartsWith("404", missing.ErrorMessage());
			XFileDownloaderManager.Instance.RemoveDownloader();
			Frames(1);
			// After one frame the removed downloaders compare equal to null, as destroyed engine
			// objects do.
			Assert.True(found == null && missing == null);
		}
		finally { server.Close(); }
	}

	// L12
	[Fact]
	public void OpenMarketPrintsTheStoreUrls()
	{
		var lines = new List<string>();
		Action<string, bool> logHandler = EngineLoop.LogHandler;
		EngineLoop.LogHandler = (line, error) => lines.Add(line);
		try
		{
			XOpenMarket.OpenAppPage("com.example.app");
			XOpenMarket.OpenPublisherAppList("Example");
		}
		finally { EngineLoop.LogHandler = logHandler; }

		// Each store call is seen only as the URL passed to Application.OpenURL, which the engine
		// writes to the log.
		Assert.Equal(new[] { "Application.OpenURL: market://details?id=com.example.app", "Application.OpenURL: market://search?q=pub:Example" }, lines);
	}
}
