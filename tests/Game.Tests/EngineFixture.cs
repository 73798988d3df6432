using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Gives each test a fresh engine (no objects, time 0) and its own persistent data folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string dataFolder = Directory.CreateTempSubdirectory("gametest").FullName;
	readonly string dataPath = Application.dataPath, streamingPath = Application.streamingAssetsPath;

	protected EngineTest()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = dataFolder;
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++) EngineLoop.RunFrame();
	}

	public virtual void Dispose()
	{
		EngineLoop.Reset();
		Application.dataPath = dataPath;
		Application.streamingAssetsPath = streamingPath;
		try { Directory.Delete(dataFolder, true); } catch (IOException) { }
	}
}
