/*
 * Exercises the engine helper library on simulated frames: timing and log routing, screen and
 * coordinate conversion through a main camera, the mono-object pause and resume lifecycle,
 * singletons, the game-object memory pool, the two input managers, and transform, animator and
 * sprite helpers. The constructor routes EngineLoop.LogHandler into a local list so each test can
 * assert exactly which messages were printed. Dispose restores the handler, Application.dataPath
 * and Screen.sleepTimeout captured by the field initializers, then calls the base Dispose. Tests
 * advance time only through Frames(n), so timer, pause, destroy and input assertions see state
 * after whole frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Library jobs L20-L25: timing and logs, device and screen, object framework, pool, input, transforms.</summary>
public class LibraryObjectsTests : EngineTest
{
	/// <summary>
	/// Field initializers run before the constructor body, so this captures the handler in place
	/// before the constructor replaces it, which is what Dispose puts back.
	/// </summary>
	readonly Action<string, bool> logHandler = EngineLoop.LogHandler;
	/// <summary>
	/// The device test changes the data path and the sleep timeout; both are static engine state,
	/// so saving them here lets Dispose undo the change for later tests.
	/// </summary>
	readonly string dataPath = Application.dataPath;
	readonly int sleepTimeout = Screen.sleepTimeout;
	readonly List<string> logs = new List<string>();

	/// <summary>
	/// The lambda ignores the error flag and keeps only the text, so tests compare plain strings;
	/// an error appears with the prefix the logging call adds, e.g. "Error: loud".
	/// </summary>
	public LibraryObjectsTests() { EngineLoop.LogHandler = (message, error) => logs.Add(message); }

	public override void Dispose()
	{
		EngineLoop.LogHandler = logHandler;
		Application.dataPath = dataPath;
		Screen.sleepTimeout = sleepTimeout;
		// Statics are restored before the base Dispose so teardown runs with the original handler
		// in place.
		base.Dispose();
	}

	/// <summary>
	/// Tags the camera MainCamera, which the camera lookup depends on; the device test first shows
	/// that the lookup throws while no such camera exists. The position becomes the world point
	/// seen at screen centre.
	/// </summary>
	static Camera MainCamera(Vector3 position)
	{
		var go = new GameObject("camera") { tag = "MainCamera" };
		go.transform.position = position;
		return go.AddComponent<Camera>();
	}

	/// <summary>
	/// Only id, phase and position are set; tests hand these values to Input.SetTouches to script
	/// each frame's fingers.
	/// </summary>
	static Touch Finger(int id, TouchPhase phase, float x, float y) { return new Touch { fingerId = id, phase = phase, position = new Vector2(x, y) }; }

	// L20: one elapsed span, two begin/end pairs summed under one name, and which log calls print.
	[Fact]
	public void TimersMeasureFramesAndLogsGoWhereTheySay()
	{
		// The accumulator manager is static, so Reset drops units left by earlier tests.
		XAccumulatedTimeManager.Reset();
		XElapsedTime.Begin();
		XAccumulatedTimeManager.AccumulateBegin("ai");
		Frames(1);
		XAccumulatedTimeManager.AccumulateEnd("ai");
		Frames(1);
		XAccumulatedTimeManager.AccumulateBegin("ai");
		Frames(2);
		XAccumulatedTimeManager.AccumulateEnd("ai");

		// Elapsed time counts all four frames since Begin (1 + 1 + 2), while "ai" sums only the
		// frames inside its Begin/End pairs (1 + 2 = 3); the frame between the pairs is not added.
		Assert.Equal(4 * Time.frameStep, XElapsedTime.DeltaTime(), 4);
		Assert.Equal(3 * Time.frameStep, XAccumulatedTimeManager.GetTimeUnit("ai").accumulatedTime, 4);
		XAccumulatedTimeManager.Log();
		XDebug.Log("quiet");
		XUILogManager.Instance.Log("quiet");
		XDebug.LogError("loud");
		// Only the accumulator's Log and XDebug.LogError reach the handler; XDebug.Log and the UI
		// log manager's Log print nothing here.
		Assert.Equal(new[] { "Accumulated time < ai > : " + XAccumulatedTimeManager.GetTimeUnit("ai").accumulatedTime, "Error: loud" }, logs);
		Assert.Null(XAccumulatedTimeManager.GetTimeUnit("never begun"));
		// A name that was never begun has no unit (GetTimeUnit gives null), and ending it throws
		// instead of creating one.
		Assert.Throws<NullReferenceException>(() => XAccumulatedTimeManager.AccumulateEnd("never begun"));
	}

	// L21: screen size, conversions through a main camera at (100, 200) (none without it), sleep, project name (none
	// for a data path with no folder above it) and pause.
	[Fact]
	public void DeviceScreenAndCoordinatesConvertThroughTheMainCamera()
	{
		// With no MainCamera-tagged camera, both the lookup and the conversions that go through it
		// throw.
		Assert.Throws<NullReferenceException>(() => XCameraHelper.MainCamera());
		Assert.Throws<NullReferenceException>(() => XScreenCoordinate2D.WorldToScreenCoordinatePosition(Vector2.one));
		XDeviceInfo.Initialize();
		Assert.True(XDeviceInfo.ScreenSizeScreenCoordinate() == new Vector2(Screen.width, Screen.height));

		Camera camera = MainCamera(new Vector3(100, 200, -10));
		Assert.Same(camera, XCameraHelper.MainCamera());
		Vector2 half = new Vector2(Screen.width / 2f, Screen.height / 2f);
		// The camera's own position (100, 200) lands at screen centre; going the other way, the
		// screen origin maps to (100 - w/2, 200 - h/2) and z (5) passes through unchanged.
		Assert.True(XScreenCoordinate2D.WorldToScreenCoordinatePosition(new Vector2(100, 200)) == half);
		Assert.True(XScreenCoordinate2D.ScreenToWorldCoordinate(camera, new Vector3(0, 0, 5)) == new Vector3(100 - half.x, 200 - half.y, 5));
		XRect2D world = XScreenCoordinate2D.ScreenToWorldCoordinate(new XRect2D(0, 0, 10, 20));
		Assert.True(world.leftBottom == new Vector2(100 - half.x, 200 - half.y) && world.size == new Vector2(10, 20));
		Assert.True(new XRect2D(100, 200, 4, 4).ToScreenCoodinate().leftBottom == half);
		// Sizes convert one to one with this camera, so a world unit equals a pixel.
		Assert.True(XScreenCoordinate2D.WorldToScreenCoordinateSize(new Vector2(3, 4)) == new Vector2(3, 4));
		// A rect spanning -5..5 overlaps the screen and counts as on it; one spanning x -50..-40
		// lies wholly to the left and does not.
		Assert.True(XScreenCoordinate2D.IsObjectInScreenWithScreenCoordinate(new XRect2D(-5, -5, 10, 10)));
		Assert.False(XScreenCoordinate2D.IsObjectInScreenWithScreenCoordinate(new XRect2D(-50, -5, 10, 10)));

		// With true the seconds argument is ignored and the screen never sleeps; with false the
		// timeout becomes that many seconds.
		XSystemInfo.ScreenSleepTime(true, 0);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		XSystemInfo.ScreenSleepTime(false, 30);
		Assert.Equal(30, Screen.sleepTimeout);
		// The project name is the folder above Assets; a bare "Assets" has no such segment, and
		// the lookup throws IndexOutOfRangeException.
		Application.dataPath = "/home/me/Project/Assets";
		Assert.Equal("Project", XSystemInfo.ProjectName());
		Application.dataPath = "Assets";
		Assert.Throws<IndexOutOfRangeException>(() => XSystemInfo.ProjectName());
		// Pausing sets the time scale to 0 and unpausing puts it back to 1.
		XSystemInfo.PauseOn();
		Assert.Equal(0f, Time.timeScale);
		XSystemInfo.PauseOff();
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// Records each lifecycle callback in call order, so tests can check which hooks fire and in
	/// what sequence.
	/// </summary>
	class Probe : XMonoObject
	{
		public List<string> calls = new List<string>();
		protected override void OnUpdate() { calls.Add("update"); }
		protected override void OnUpdatePause() { calls.Add("pause"); }
		protected override void OnUpdateResume() { calls.Add("resume"); }
		protected override void OnBackButtonClicked() { calls.Add("back"); }
		protected override void OnRelease() { calls.Add("release"); }
	}

	/// <summary>
	/// An empty listener, used only to show that registering the same instance twice keeps one
	/// entry.
	/// </summary>
	class Listener : IXEventListener { }

	// L22: the manager pauses and resumes objects with their animators, bodies and particles; back still works while paused.
	[Fact]
	public void MonoObjectsPauseResumeFindAttachAndDestroyOnce()
	{
		var probe = new GameObject("probe").AddComponent<Probe>();
		Animator animator = probe.gameObject.AddComponent<Animator>();
		var child = new GameObject("child");
		child.transform.SetParent(probe.transform);
		var grandChild = new GameObject("deep");
		grandChild.transform.SetParent(child.transform);
		Rigidbody2D body = grandChild.AddComponent<Rigidbody2D>();
		ParticleSystem particles = grandChild.AddComponent<ParticleSystem>();
		particles.Play();
		// One frame runs the probe's OnUpdate once, which is why "update" comes first in its
		// calls.
		Frames(1);

		// Pausing reaches components anywhere under the object: the animator is disabled, the
		// grandchild's body made kinematic and its particles paused.
		XMonoObjectManager.Instance.UpdateValid(false);
		Assert.False(animator.enabled || !body.isKinematic || !particles.isPaused);
		// Created while paused, this probe still receives "pause" as its first call, so objects
		// made during a pause join it.
		var late = new GameObject("late").AddComponent<Probe>();
		// Escape pressed during the paused frame still delivers the back callback, while no
		// "update" is recorded for the late probe.
		Input.SetKeyDown(KeyCode.Escape);
		Frames(1);
		XMonoObjectManager.Instance.UpdateValid(true);
		// The second resume adds nothing: the late probe records a single "resume".
		XMonoObjectManager.Instance.UpdateValid(true);
		// Resuming undoes each pause step: animator enabled, body no longer kinematic, particles
		// playing again.
		Assert.True(animator.enabled && !body.isKinematic && particles.isPlaying);
		Assert.Equal(new[] { "pause", "back", "resume" }, late.calls);

		Assert.Same(grandChild, probe.FindChild("deep"));
		Assert.Null(probe.FindChild("missing"));
		var listener = new Listener();
		probe.RegisterEventListener(listener);
		probe.RegisterEventListener(listener);
		Assert.Single(probe.GetEventListener<Listener>());

		var holder = new GameObject("holder");
		holder.transform.localScale = new Vector3(2, 2, 2);
		probe.transform.localScale = new Vector3(3, 3, 3);
		// AttachTo reparents without compensating for the holder's scale of 2, so the probe keeps
		// its local scale of 3.
		probe.AttachTo(holder.transform);
		Assert.True(probe.transform.localScale == new Vector3(3, 3, 3) && probe.transform.parent == holder.transform);

		probe.Destroy();
		// The repeated Destroy before the frame ends adds no second "release".
		probe.Destroy();
		Frames(1);
		// Unity's overloaded == reports the destroyed object as null, yet the C# reference still
		// works, so Active() can be called and returns false.
		Assert.True(probe == null);
		Assert.False(probe.Active());
		Assert.Equal(new[] { "update", "pause", "back", "resume", "release" }, probe.calls);
	}

	/// <summary>
	/// Minimal subclasses of each singleton base; Named overrides LogString so Log has a known
	/// payload.
	/// </summary>
	class Lonely : XSingleton<Lonely> { }
	class LonelyMono : XSingletonMonoObject<LonelyMono> { }
	class Plain { }
	class Named : XObject<Named> { public override string LogString() { return "value"; } }

	// L22: singletons are made once and kept across scenes; after release none is made again. XObject logs with its tag.
	[Fact]
	public void SingletonsAndPlainObjects()
	{
		Lonely first = Lonely.Instance;
		Assert.Same(first, Lonely.Instance);
		// Instance builds a GameObject named after the type.
		Assert.Equal("Lonely", first.name);
		LonelyMono mono = LonelyMono.Instance;
		Assert.Same(mono, LonelyMono.Instance);
		// The plain-class singleton gives back the same instance for a type that is not a
		// component.
		Assert.Same(VelmeTo.XSingletonNoneObject<Plain>.Instance, VelmeTo.XSingletonNoneObject<Plain>.Instance);

		EngineLoop.RegisterScene("LibraryObjectsEmpty", () => { });
		// Loading an empty registered scene checks that both singletons survive a scene change.
		UnityEngine.SceneManagement.SceneManager.LoadScene("LibraryObjectsEmpty");
		Frames(1);
		Assert.True(first != null && mono != null);

		UnityEngine.Object.Destroy(first.gameObject);
		mono.Destroy();
		Frames(1);
		// Once destroyed, Instance gives null and InstanceValid is false, so reading Instance does
		// not build a new one.
		Assert.True(Lonely.Instance == null && !Lonely.InstanceValid);
		Assert.True(LonelyMono.Instance == null && !LonelyMono.InstanceValid);

		new Named().Log();
		new Named().Log("tag");
		// Without a tag the output is "Type : value"; a tag wraps it as "tag < Type : value > ".
		Assert.Equal(new[] { "Named : value", "tag < Named : value > " }, logs);

		var ui = new GameObject("ui").AddComponent<XMonoUIObject>();
		// The UI object exposes its transform as a RectTransform, starting at anchored position
		// zero.
		Assert.True(ui.rectTransform == ui.transform && ui.rectTransform.anchoredPosition == Vector2.zero);
	}

	/// <summary>
	/// Counts how often the pool wakes this clone as it hands it out.
	/// </summary>
	class Pooled : MonoBehaviour, IXGameObjectMemoryPoolInterface
	{
		public int wakes;
		public void AwakeFromGameObjectMemoryPool() { wakes++; }
	}

	// L23: clones are made, returned and handed out again; a forced request makes a new one; clearing destroys them.
	[Fact]
	public void PoolReusesReturnedClonesAndClears()
	{
		var original = new GameObject("bullet") { tag = "Ammo" };
		original.AddComponent<Pooled>();
		XGameObjectMemoryPoolManager pool = XGameObjectMemoryPoolManager.Instance;
		// The third argument is the lock flag: the locked-pool test passes true, and a plain Clear
		// then leaves that pool alone.
		pool.Add(original, "bullets", false);

		// With nothing returned yet, each request makes a fresh clone, so a and b differ.
		GameObject a = pool.Request("bullets"), b = pool.Request("bullets");
		pool.Return(a);
		// The returned clone a is handed out again; the forced request then makes a third clone,
		// giving a count of 3.
		GameObject again = pool.Request("bullets");
		GameObject forced = pool.Request("bullets", true);
		Assert.Same(a, again);
		Assert.NotSame(a, b);
		Assert.NotSame(a, forced);
		Assert.Equal(3, pool.GetCloneCount("bullets"));
		// Two wakes: once on the first request and once when handed out again after Return.
		Assert.Equal(2, again.GetComponent<Pooled>().wakes);
		// Adding the original deactivates it, so only clones appear in the scene.
		Assert.False(original.activeSelf);
		Assert.True(pool.Exists(b) && pool.Exists("bullets"));
		Assert.Same(original, pool.GetOriginalObject("bullets"));
		// The tag lookup finds the pool through its original's tag "Ammo".
		Assert.NotNull(pool.RequestWithTag("Ammo"));

		// Returning by tag returns every clone carrying that tag, so all three end up inactive.
		pool.ReturnWithTag("Ammo");
		Assert.False(a.activeSelf || b.activeSelf || forced.activeSelf);
		// Destruction is deferred to the end of the frame, hence the frame before the clone reads
		// as null and the pool name disappears.
		pool.Clear("bullets", false);
		Frames(1);
		Assert.True(a == null && !pool.Exists("bullets"));
	}

	// L23: an unknown pool name, and a locked pool that a plain clear leaves alone.
	[Fact]
	public void PoolUnknownNameAndLockedPool()
	{
		XGameObjectMemoryPoolManager pool = XGameObjectMemoryPoolManager.Instance;
		// Unknown names give null or zero instead of throwing, and returning a null list is
		// accepted.
		Assert.Null(pool.Request("none"));
		Assert.Equal(0, pool.GetCloneCount("none"));
		Assert.Null(pool.GetOriginalObject("none"));
		Assert.Null(pool.RequestWithTag("none"));
		pool.Return((List<GameObject>)null);

		pool.Add(new GameObject("kept"), "kept", true);
		GameObject clone = pool.Request("kept");
		// A plain clear skips locked pools, so the clone lives on; the forced clear removes the
		// locked pool and destroys its clone.
		pool.Clear(false);
		Frames(1);
		Assert.True(pool.Exists("kept") && clone != null);
		pool.Clear(true);
		Frames(1);
		Assert.True(!pool.Exists("kept") && clone == null);
	}

	/// <summary>
	/// Writes one line per callback, each unit as "id:state(position)", so whole frames can be
	/// compared at once.
	/// </summary>
	class TouchLog : IXInputManagerNew
	{
		public List<string> frames = new List<string>();
		public void IXInputManagerNew_HandleTouch(List<XInputUnitNew> units)
		{
			frames.Add(string.Join(" ", units.Select(u => u.fingerIdentifier + ":" + u.state + u.currentPosition)));
		}
	}

	// L24: two fingers through press, move, hold and release; a finger that stops reporting is cancelled, then freed.
	[Fact]
	public void TouchManagerReportsEachFingersStates()
	{
		var log = new TouchLog();
		XInputManagerNew.Instance.EventListener_Register(log);
		// This first frame has no touches and adds no line, just like the trailing frames.
		Frames(1);
		Input.SetTouches(Finger(5, TouchPhase.Began, 10, 10), Finger(7, TouchPhase.Began, 50, 50));
		Frames(1);
		Input.SetTouches(Finger(5, TouchPhase.Moved, 20, 10), Finger(7, TouchPhase.Stationary, 50, 50));
		Frames(1);
		// Finger 7 drops out of the report, and in this same frame it becomes Canceled at its last
		// position, (50, 50).
		Input.SetTouches(Finger(5, TouchPhase.Ended, 30, 10));
		Frames(1);
		// The released unit can still be read before it is freed, and it keeps the position from
		// its Began frame.
		Assert.Equal(new Vector2(10, 10), XInputManagerNew.Instance.GetInputUnit(5).beginPosition);
		// These two frames add no line: both units are freed, and a frame with no units raises no
		// callback.
		Frames(2);

		Assert.Equal(new[]
		{
			"5:Pressed(10.0, 10.0) 7:Pressed(50.0, 50.0)",
			"5:Moved(20.0, 10.0) 7:HeldDown(50.0, 50.0)",
			"5:Released(30.0, 10.0) 7:Canceled(50.0, 50.0)",
		}, log.frames);
		Assert.False(XInputManagerNew.Instance.ValidInputExists());
		Assert.Null(XInputManagerNew.Instance.GetInputUnit(99));
	}

	/// <summary>
	/// Joins a unit's recorded states, index 0 first, e.g. "Pressed,Moved".
	/// </summary>
	static string Records(XInputUnit unit)
	{
		return string.Join(",", Enumerable.Range(0, unit.RecordCount()).Select(i => unit.Record(i).state.ToString()));
	}

	// L24: the record-keeping manager with a touch module; a finger held still stays HeldDown (it read Moved, aged at the
	// mouse position); then with a mouse module, a click-drag-release, and the units inside a rect.
	[Fact]
	public void RecordManagerKeepsTouchAndMouseHistories()
	{
		// With a TouchInputModule the manager reports touches; the second half swaps in a
		// StandaloneInputModule and reports the mouse.
		new GameObject("events").AddComponent<EventSystem>().gameObject.AddComponent<TouchInputModule>();
		XInputManager manager = XInputManager.Instance;
		Input.SetTouches(Finger(0, TouchPhase.Began, 10, 10), Finger(1, TouchPhase.Began, 100, 100));
		Frames(1);
		Input.SetTouches(Finger(0, TouchPhase.Stationary, 10, 10), Finger(1, TouchPhase.Moved, 120, 100));
		Frames(1);
		List<XInputUnit> touches = manager.ValidUnitList();
		// A Stationary finger records HeldDown, while a Moved one records Moved.
		Assert.Equal(new[] { "Pressed,HeldDown", "Pressed,Moved" }, touches.Select(Records));
		Input.SetTouches(Finger(0, TouchPhase.Ended, 10, 10));
		Frames(1);
		// Finger 1 stopped reporting and finger 0 ended, leaving one valid unit, in the Released
		// state.
		Assert.True(manager.Valid(XInputUnit.State.Released));
		Assert.Single(manager.ValidUnitList());
		// Finger 0 reported again after its release yields the history Pressed then Moved, not a
		// continuation of the released one.
		Input.SetTouches(Finger(0, TouchPhase.Moved, 40, 10));
		Frames(1);
		Assert.Equal("Pressed,Moved", Records(manager.ValidUnitList().Single()));

		// After EngineLoop.Reset the manager is fetched again, so the new instance is built while
		// the standalone module is present.
		EngineLoop.Reset();
		new GameObject("events").AddComponent<EventSystem>().gameObject.AddComponent<StandaloneInputModule>();
		manager = XInputManager.Instance;
		// The three frames read as a press at (5, 6), a drag to (9, 6) and a release, giving the
		// history Pressed,Moved,Released.
		Input.SetMouse(new Vector3(5, 6, 0), true, true, false);
		Frames(1);
		Input.SetMouse(new Vector3(9, 6, 0), false, true, false);
		Frames(1);
		Input.SetMouse(new Vector3(9, 6, 0), false, false, true);
		Frames(1);
		XInputUnit mouse = manager.ValidUnitList().Single();
		Assert.Equal("Pressed,Moved,Released", Records(mouse));
		Assert.True(mouse.RecordCurrent().positionPixel == new Vector2(9, 6) && mouse.beginPosition == new Vector2(5, 6));

		// With the default centre pivot the area spans 0..20 on both axes: the mouse at (9, 6)
		// lies inside, x = 30 does not, and (5, 6) is (-5, -4) from the centre.
		var area = new GameObject("area").AddComponent<RectTransform>();
		area.position = new Vector3(10, 10, 0);
		area.sizeDelta = new Vector2(20, 20);
		Assert.Single(XInputRectTransform.ValidInputUnitList(area, manager.ValidUnitList()));
		Assert.False(XInputRectTransform.InputValid(area, new Vector2(30, 6)));
		Assert.True(XInputRectTransform.LocalPosition(area, new Vector2(5, 6)) == new Vector2(-5, -4));
	}

	// L25: rect-transform geometry, child lookup and removal, new objects under a UI parent, components, animator and sprites.
	[Fact]
	public void TransformAndObjectHelpers()
	{
		// 200x100 at scale 0.5 covers 100x50 on screen; centred at (100, 50), its left-bottom
		// corner is (50, 25). The point (60, 30) is (10, 5) from that corner, or (20, 10) once
		// divided by the scale, and a width of 20 on screen is 40 locally.
		var canvas = new GameObject("canvas").AddComponent<RectTransform>();
		canvas.sizeDelta = new Vector2(200, 100);
		canvas.position = new Vector3(100, 50, 0);
		canvas.localScale = new Vector3(0.5f, 0.5f, 1);
		Rect screen = canvas.RectScreenCoordinate();
		Assert.Equal(new Rect(50, 25, 100, 50).ToString(), screen.ToString());
		Assert.True(canvas.Contains(new Vector2(60, 30)));
		Assert.True(canvas.PositionInTransformAsReferenceResolution(new Vector2(60, 30)) == new Vector2(20, 10));
		Assert.Equal(40f, canvas.LocalSizeWidth(20));

		// Creates an object with a Widget under the canvas; it gets a RectTransform at anchored
		// zero with a local scale of 1.
		var box = XGameObjectHelper.NewObjectWithComponentTypeOf<Widget>(canvas);
		RectTransform boxRect = XRectTransformHelper.RectTransform(box.transform);
		Assert.True(boxRect.parent == canvas && boxRect.anchoredPosition == Vector2.zero && boxRect.localScale.x == 1);
		boxRect.sizeDelta = new Vector2(20, 20);
		Assert.True(canvas.Contains(boxRect));
		// A child exactly as large as its parent still counts as contained.
		boxRect.sizeDelta = canvas.sizeDelta;
		Assert.True(canvas.Contains(boxRect));
		boxRect.SetPivotLeftBottom();
		Assert.True(boxRect.pivot == Vector2.zero);
		// A plain Transform yields null, not a RectTransform.
		Assert.Null(XRectTransformHelper.RectTransform(new GameObject().transform));

		Transform root = new GameObject("root").transform;
		// Children are made in the order a, b, a, so the second "a" (match index 1) is child 2. A
		// missing name gives null, while an index past the matches throws.
		foreach (string name in new[] { "a", "b", "a" }) new GameObject(name).transform.AttachTo(root);
		Assert.Equal(2, root.GetChildrenWithName("a").Count);
		Assert.Same(root.GetChild(2).gameObject, root.GetChildWithName("a", 1));
		Assert.Null(root.GetChildWithName("z"));
		Assert.Throws<ArgumentOutOfRangeException>(() => root.GetChildWithName("b", 1));
		// The child count drops to 2 without waiting a frame.
		root.DestroyChild("b");
		Assert.Equal(2, root.childCount);
		// MovePosition adds (3, 4) and SetPositionX then replaces x: (3, 4, 0) becomes (1, 4, 0).
		root.MovePosition(3, 4);
		root.SetPositionX(1);
		Assert.True(root.position == new Vector3(1, 4, 0));
		root.GetChild(0).gameObject.AddComponent<Animator>();
		root.gameObject.AddComponent<Animator>();
		// Counts the animators on root and on its descendants: one on each.
		Assert.Equal(2, root.gameObject.GetAllComponentsInHierarchy<Animator>().Count);
		// This removes only the children, so root's own animator remains for the animator checks
		// below.
		root.DestroyChildren();
		Assert.Equal(0, root.childCount);

		var animator = root.GetComponent<Animator>();
		animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "walk" } } };
		animator.currentStateInfo = new AnimatorStateInfo(1.5f, 2f);
		// The playback time is the 1.5 given to the state info. Clips can be fetched by name or by
		// index: an unknown name gives null, and index 1 throws with one clip.
		Assert.Equal(1.5f, animator.CurrentPlaybackTime());
		Assert.Same(animator.GetClip(0), animator.GetClip("walk"));
		Assert.Null(animator.GetClip("run"));
		Assert.Throws<IndexOutOfRangeException>(() => animator.GetClip(1));

		// 150x50 pixels at scale 2 measures (3, 1), i.e. 1.5x0.5 units at scale 1, or 100 pixels
		// per unit. The bounds are centred, so the left-bottom corner is (-0.75, -0.25).
		Sprite sprite = Sprite.Create("s", 150, 50);
		GameObject shown = XSpriteHelper.GenerateGameObjectWithSpriteRenderer(sprite);
		shown.transform.localScale = new Vector3(2, 2, 1);
		Assert.True(sprite.SizePixel() == new Vector2(150, 50) && XSpriteHelper.SpriteSizePixel(sprite) == new Vector2(150, 50));
		Assert.True(sprite.Size(shown.transform) == new Vector2(3, 1));
		Assert.True(XSpriteHelper.SpriteBounds(sprite).leftBottom == new Vector2(-0.75f, -0.25f));
	}

	/// <summary>
	/// An empty component that marks the object created under the canvas.
	/// </summary>
	class Widget : MonoBehaviour { }
}
