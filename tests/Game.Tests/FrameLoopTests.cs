using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameLoopTests : EngineTest
{
	class Probe : XMonoObject
	{
		public List<string> calls = new List<string>();
		protected override void OnAwake() { calls.Add("awake"); }
		protected override void OnStart() { calls.Add("start"); StartCoroutine(Count()); }
		protected override void OnUpdate() { calls.Add("update"); }
		protected override void OnRelease() { calls.Add("release"); }

		IEnumerator Count()
		{
			calls.Add("co1");
			yield return null;
			calls.Add("co2");
		}
	}

	[Fact]
	public void XMonoObjectGetsItsHooksAndCoroutineFramesInOrder()
	{
		var probe = new GameObject("probe").AddComponent<Probe>();
		Assert.Equal(new[] { "awake" }, probe.calls);

		Frames(2);
		probe.Destroy();
		Frames(1);

		Assert.Equal(new[] { "awake", "start", "co1", "update", "update", "co2", "release" }, probe.calls);
		Assert.True(probe == null);
	}

	[Fact]
	public void PausedObjectSkipsUpdateUntilResumed()
	{
		var probe = new GameObject("probe").AddComponent<Probe>();
		probe.UpdateValid(false);
		Frames(2);
		probe.UpdateValid(true);
		Frames(1);

		Assert.Single(probe.calls.FindAll(c => c == "update"));
	}

	[Fact]
	public void SavedStreamLoadsBackFromPersistentData()
	{
		var stream = new XMemoryStream();
		stream.Write(42);
		stream.Write("map");
		XPersistentDataManager.Save(stream, "save.dat");

		XMemoryStream loaded = XPersistentDataManager.Load("save.dat");

		Assert.Equal(42, loaded.ReadInt());
		Assert.Equal("map", loaded.ReadString());
	}
}
