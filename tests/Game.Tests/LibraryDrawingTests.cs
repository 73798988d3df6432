using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Library jobs L26-L33; what only draws is checked by the values it leaves on the renderer stand-ins.</summary>
public class LibraryDrawingTests : EngineTest
{
	static GameObject Canvas()
	{
		var canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<RectTransform>();
		return canvas;
	}

	static void MainCamera(Vector3 position)
	{
		var camera = new GameObject("camera") { tag = "MainCamera" };
		camera.transform.position = position;
		camera.AddComponent<Camera>();
	}

	// L26: text, image and painter controllers under "Canvas" (none without one), the canvas manager, and the FPS text
	// after a second of frames.
	[Fact]
	public void CanvasControllersSetTheirTextImageAndPlace()
	{
		Assert.Throws<NullReferenceException>(() => XCanvasTextController.Create());
		Assert.Throws<NullReferenceException>(() => XCanvasManager.Instance.CanvasSize("Canvas"));
		GameObject canvas = Canvas();
		XCanvasTextController text = XCanvasTextController.Create();
		text.SetText("hi");
		text.SetRect(new Vector2(10, 20), new Vector2(30, 40));
		text.AddOutline(Color.black, new Vector2(2, -2));
		text.SetOpacity(0.5f);
		Assert.Equal("hi", text.text.text);
		Assert.True(text.GetPosition() == new Vector2(10, 20) && text.text.rectTransform.sizeDelta == new Vector2(30, 40));
		Assert.Equal(0.5f, text.GetComponent<Outline>().effectColor.a);

		XCanvasImageController image = XCanvasImageController.Create();
		image.SetRectScreen();
		image.SetColor(0, 1, 0, 1);
		image.SetOpacity(0.25f);
		image.FlipHorizontal();
		Assert.True(image.image.rectTransform.position == new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
		Assert.Equal(new Color(0, 1, 0, 0.25f), image.image.color);
		Assert.Equal(-1f, image.transform.localScale.x);

		XCanvasPainterController painter = XCanvasPainterController.Create();
		painter.SetRect(new Vector2(1, 2), new Vector2(3, 4));
		Assert.Equal(3, canvas.transform.childCount);
		painter.Release();
		image.Release();
		Assert.Equal(1, canvas.transform.childCount);
		Assert.Same(canvas.GetComponent<Canvas>(), XCanvasManager.Instance.GetCanvas());
		Assert.True(XCanvasManager.Instance.CanvasSize("Canvas") == new Vector2(Screen.width, Screen.height));

		XFPSRenderer fps = XFPSRenderer.Generate(new Vector2(0, Screen.height));
		Frames(40);
		Assert.Equal(1f / Time.frameStep, fps.fps, 2);
		Assert.Equal("Fps : " + fps.fps, fps.textController.text.text);
	}

	// L26: a line from (0,0) to (0,10) is a 10-long rect turned 90 degrees at the midpoint; a rectangle is placed, sized, tinted.
	[Fact]
	public void PrimitiveLineAndRectangleSetTheirRects()
	{
		GameObject canvas = Canvas();
		var holder = new GameObject("holder").AddComponent<XLibraryResourceHoler>();
		holder.whiteLine = Sprite.Create("line", 4, 4);
		holder.whiteImage = Sprite.Create("white", 4, 4);

		XCanvasPrimitiveLine line = XCanvasPrimitiveLineManager.Instance.Create(canvas.transform, Vector2.zero, new Vector2(0, 10), Color.black, 3);
		var lineRect = line.GetComponent<RectTransform>();
		Assert.True(lineRect.anchoredPosition == new Vector2(0, 5) && lineRect.sizeDelta == new Vector2(10, 3));
		Assert.Equal(90f, lineRect.localRotation.eulerAngles.z, 3);
		Assert.Same(holder.whiteLine, line.GetComponent<Image>().sprite);
		line.SetPivotLeftBottom();
		Assert.True(lineRect.anchoredPosition == Vector2.zero);

		XCanvasPrimitiveRectangle rectangle = XCanvasPrimitiveRectangleManager.Instance.Create(canvas.transform, new Vector2(5, 6), new Vector2(7, 8), Color.white);
		var rect = rectangle.GetComponent<RectTransform>();
		Assert.True(rect.parent == canvas.transform && rect.anchoredPosition == new Vector2(5, 6) && rect.sizeDelta == new Vector2(7, 8));
		Assert.Same(holder.whiteImage, rectangle.GetComponent<Image>().sprite);
	}

	// L26: the GUI line is drawn at the flipped screen point, turned towards B, and GUI colour is restored. The first
	// call without a width drew a line 0 wide (the width was read before it was set to 1).
	[Fact]
	public void GuiLineDrawsARotatedTexture()
	{
		MainCamera(new Vector3(Screen.width / 2f, Screen.height / 2f, -10));
		GUI.drawnTextures.Clear();
		XGUIPrimitiveRenderer.Instance.Line_Draw(new Vector2(100, 100), new Vector2(100, 200), Color.black);
		XGUIPrimitiveRenderer.Instance.Line_Draw(Vector2.zero, new Vector2(30, 40), Color.white, 4);
		XGUIPrimitiveRenderer.Instance.Line_Draw(Vector2.zero, new Vector2(30, 40), Color.clear);

		Assert.Equal(new[] { 1f, 4f, 4f }, GUI.drawnTextures.Select(d => d.position.height));
		GUI.DrawnTexture up = GUI.drawnTextures[0];
		Assert.Equal(new Rect(100, Screen.height - 100, 100, 1).ToString(), up.position.ToString());
		Assert.True(Near(up.corners[1], new Vector2(100, Screen.height - 200)));
		Assert.True(Near(GUI.drawnTextures[1].corners[1], new Vector2(30, Screen.height - 40)));
		Assert.Equal(Color.black, up.color);
		Assert.Equal(Color.white, GUI.color);
	}

	// L26: line renderers with colours, widths, points and sorting; the manager destroys one or all. Shader helpers set
	// each renderer's own material (clip rect, packed-sprite clip, blend colour), and UI groups set their flags.
	[Fact]
	public void LineRenderersShadersAndUiGroupsSetTheirValues()
	{
		XLineRenderer line = XLineRendererManager.Instance.Add();
		line.Colors(1, 0, 0, 1);
		line.Width(2, 1);
		line.Position(new Vector2(1, 2), new Vector2(3, 4));
		line.SortingOrder("UI", 5);
		XLineRenderer other = XLineRendererManager.Instance.Add();
		LineRenderer drawn = line.lineRenderer;
		Assert.Equal(new[] { new Vector3(1, 2, 0), new Vector3(3, 4, 0) }, drawn.positions);
		Assert.True(drawn.startColor.r == 1 && drawn.startWidth == 2 && drawn.endWidth == 1 && drawn.sortingOrder == 5);
		Assert.Equal("Sprites/Default", drawn.material.shader.name);
		XLineRendererManager.Instance.Clear(other);
		Frames(1);
		Assert.True(other == null && line != null);
		XLineRendererManager.Instance.Clear();
		Frames(1);
		Assert.True(line == null);

		var first = new GameObject("a").AddComponent<SpriteRenderer>();
		var second = new GameObject("b").AddComponent<SpriteRenderer>();
		first.sprite = second.sprite = Sprite.Create("s", 64, 64);
		XShaderClipRectangle.SetMaterial(first);
		XShaderClipRectangle.SetMaterial(second);
		XShaderClipRectangle.SetClipRectangle(first, 0.25f, 0, 0.5f, -1);
		XShaderClipRectangle.SetClipRectangle(second, 0, 0, 1, 1);
		XShaderClipRectangle.SetAlpha(first, 0.5f);
		Material clip = XShaderClipRectangle.GetMaterial(first);
		Assert.Equal(new[] { 0.25f, 0.75f, 0f, 0.5f }, new[] { "_ClipLeft", "_ClipRight", "_ClipTop", "_Alpha" }.Select(clip.GetFloat));
		Assert.Equal(1f, second.material.GetFloat("_ClipRight"));

		Sprite packed = Sprite.Create("atlas", 1024, 1024);
		packed.textureRect = new Rect(256, 0, 128, 512);
		packed.packed = true;
		first.sprite = packed;
		XShaderClipRectangle.SetClipRectangle(first, 0.5f, 0.5f, 0.5f, 0.5f);
		Assert.Equal(new[] { 0.3125f, 0.25f, 0.375f, 0.5f }, new[] { "_ClipLeft", "_ClipBottom", "_ClipRight", "_ClipTop" }.Select(first.material.GetFloat));

		XShaderTextureColorBlender.SetMaterial(first);
		XShaderTextureColorBlender.SetMaterial(second);
		XShaderTextureColorBlender.SetBlendingColor(first, new Color(1, 0, 0, 0.25f));
		Assert.Equal(new Color(1, 0, 0, 0.25f), XShaderTextureColorBlender.GetBlendingColor(first));
		Assert.Equal(new Color(0.25f, 0, 0, 0.0625f), first.material.GetColor("_PremultipliedBlendingColor"));
		Assert.Equal(0.75f, first.material.GetFloat("_OpacityForTexture"));
		Assert.Equal(new Color(1, 1, 1, 0), XShaderTextureColorBlender.GetBlendingColor(second));
		var image = new GameObject("image").AddComponent<Image>();
		var otherImage = new GameObject("other image").AddComponent<Image>();
		XShaderTextureColorBlender.SetMaterial(image);
		XShaderTextureColorBlender.SetMaterial(otherImage);
		XShaderTextureColorBlender.SetOpacity(image, 0.3f);
		Assert.Equal((0.3f, 1f), (image.material.GetFloat("_Opacity"), otherImage.material.GetFloat("_Opacity")));

		var group = new GameObject("group").AddComponent<XUnityUICanvasGroup>();
		group.Alpha(0.4f);
		group.InteractUserInput(false);
		group.BlockUserInput(false);
		CanvasGroup canvasGroup = group.GetComponent<CanvasGroup>();
		Assert.True(group.Alpha() == 0.4f && !canvasGroup.interactable && !canvasGroup.blocksRaycasts);
		var blocked = new GameObject("blocked");
		blocked.AddComponent<XUnityUIObjectUserInputBlocker>();
		new GameObject("box").AddComponent<XUnityColliderBox2DRenderer>();
		Frames(1);
		Assert.True(!blocked.GetComponent<CanvasGroup>().interactable && blocked.GetComponent<CanvasGroup>().blocksRaycasts);

		MainCamera(new Vector3(Screen.width / 2f, Screen.height / 2f, -10));
		image.sprite = Sprite.Create("u", 100, 50);
		image.transform.position = new Vector3(360, 640, 0);
		Assert.True(XUnityUIImageHelper.PositionWorldCoordinate(image.transform) == new Vector2(359.5f, 639.75f));
	}

	static BlParticleSystem ParticleSystem(int limit, float duration)
	{
		var go = new GameObject("particles");
		go.AddComponent<RectTransform>();
		go.transform.rotation = Quaternion.Euler(0, 0, 90);
		BlParticleSystem system = go.AddComponent<BlParticleSystem>();
		system.spriteArray = new[] { Sprite.Create("spark", 8, 8) };
		system.duration = duration;
		system.emissionLife = new BlParticleSystemEmissionLife { lifeTimeMin = 0.1f, lifeTimeMax = 0.1f };
		system.emissionGenerationCondition = new BlParticleSystemEmissionGenerationCondition
		{
			emitTimeIntervalMin = 0.05f, emitTimeIntervalMax = 0.05f, emitCountPerEmissionMin = 2, emitCountPerEmissionMax = 2,
			emitTotalCountLimitMin = limit, emitTotalCountLimitMax = limit
		};
		system.emissionTransform = new BlParticleSystemEmissionTransform { positionMin = new Vector2(1, 2), positionMax = new Vector2(1, 2), rotationMin = new Vector3(0, 0, 10), rotationMax = new Vector3(0, 0, 10) };
		system.emissionOpacity = new BlParticleSystemEmissionOpacity();
		system.transformOverLifeTime = new BlParticleSystemTransformOverLifeTime { rotationSpeedMin = new Vector3(0, 0, 100), rotationSpeedMax = new Vector3(0, 0, 100), scaleSpeedValueMin = Vector2.one, scaleSpeedValueMax = Vector2.one };
		system.physicsOverLifeTime = new BlParticleSystemPhysicsOverLifeTime { velocityMin = new Vector2(10, 0), velocityMax = new Vector2(10, 0) };
		system.opacityOverLifeTime = new BlParticleSystemOpacityOverLifeTime { changeOpacityWith = BlParticleSystemOpacityOverLifeTime.ValueType.Percent, opacityChangeValueMin = -1, opacityChangeValueMax = -1 };
		return system;
	}

	// L27: in a system turned 90 degrees, each cell moves by its velocity, fades by life and spins by its own speed in
	// local space (it added the system's turn every step); three cells in all, none once the duration is over.
	[Fact]
	public void ParticleCellsMoveFadeSpinAndStop()
	{
		BlParticleSystem system = ParticleSystem(3, 0.2f);
		var seen = new HashSet<BlParticleCell>();
		for (int frame = 0; frame < 4; frame++)
		{
			Frames(1);
			foreach (BlParticleCell cell in system.GetComponentsInChildren<BlParticleCell>())
			{
				seen.Add(cell);
				float age = 0.1f - cell.lifeTime;
				Assert.Equal(1 + 10 * age, cell.transform.localPosition.x, 3);
				Assert.Equal(1 - age / 0.1f, cell.image.color.a, 3);
				Assert.Equal(10 + 100 * age, cell.transform.localRotation.eulerAngles.z, 2);
				Assert.Same(system.spriteArray[0], cell.image.sprite);
			}
		}
		Frames(15);
		Assert.Equal(3, seen.Count);
		Assert.Empty(system.GetComponentsInChildren<BlParticleCell>());
	}

	// L27: an emitter with no total limit (limit 0) and no duration keeps emitting.
	[Fact]
	public void UnlimitedEmitterKeepsEmitting()
	{
		BlParticleSystem system = ParticleSystem(0, 0);
		Frames(30);
		Assert.NotEmpty(system.GetComponentsInChildren<BlParticleCell>());
	}

	static GameObject DigitPrefab()
	{
		return EngineLoop.BuildPrefab(() => { var unit = new GameObject("digit"); unit.AddComponent<SpriteRenderer>(); return unit; });
	}

	static Sprite[] Digits() { return Enumerable.Range(0, 10).Select(i => Sprite.Create(i.ToString(), 20, 40)).ToArray(); }

	static string Shown(Transform panel)
	{
		return string.Concat(Enumerable.Range(0, panel.childCount).Reverse().Select(i => panel.GetChild(i))
			.Where(c => c.gameObject.activeInHierarchy && c.GetComponent<SpriteRenderer>().enabled).Select(c => c.GetComponent<SpriteRenderer>().sprite.name));
	}

	// L28: number panels show each digit's sprite, highest digit leftmost. The first 4-digit number built no units (the
	// start value 1234 already had 4 digits) and failed. The newer panel keeps spare units hidden.
	[Fact]
	public void NumberPanelsShowDigitSprites()
	{
		var panel = new GameObject("number").AddComponent<BlUINumberPanel>();
		panel.numberPanelUnitPrefab = DigitPrefab();
		panel.spriteArray = Digits();
		panel.number = 5678;
		Assert.Equal("5678", Shown(panel.transform));
		panel.number = 305;
		Frames(1);
		Assert.Equal("305", Shown(panel.transform));
		Assert.True(panel.transform.GetChild(2).localPosition.x < panel.transform.GetChild(0).localPosition.x);
		Assert.Throws<IndexOutOfRangeException>(() => panel.number = -5);

		var newer = new GameObject("newer").AddComponent<BlUINumberPanelNew>();
		newer.numberPanelUnitPrefab = DigitPrefab();
		newer.spriteNumberArray = Digits();
		newer.number = 1234;
		newer.number = 7;
		Assert.Equal(4, newer.transform.childCount);
		Assert.Equal("7", Shown(newer.transform));
		Assert.Equal(0f, newer.transform.GetChild(0).localPosition.x, 4);
	}

	static string Glyphs(Transform panel)
	{
		return string.Join(" ", Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i))
			.Where(c => c.gameObject.activeInHierarchy).Select(c => (c.GetComponent<SpriteRenderer>()?.sprite ?? c.GetComponent<Image>().sprite).name + "@" + c.localPosition.x));
	}

	static BlUISpriteStringPanel StringPanel(bool canvas)
	{
		var panel = new GameObject("text").AddComponent<BlUISpriteStringPanel>();
		panel.parentIsCanvas = canvas;
		panel.spriteCharDataArray = "0123456789+".ToCharArray();
		panel.spriteArray = panel.spriteCharDataArray.Select(c => Sprite.Create(c.ToString(), 100, 100)).ToArray();
		return panel;
	}

	// L28: sprite strings are laid out glyph by glyph (sprites centred, canvas images from their left edge), recoloured,
	// shortened and hidden. Hide and Show switched the panel once per unit, so with no units yet Hide did nothing; and
	// data set while hidden left the extra units on (they were checked in the hierarchy), so Show brought old glyphs back.
	[Fact]
	public void SpriteStringPanelLaysOutHidesAndShows()
	{
		BlUISpriteStringPanel panel = StringPanel(false);
		panel.color = new Color(1, 0, 0);
		panel.data = "+12";
		Assert.Equal("+@0.5 1@1.5 2@2.5", Glyphs(panel.transform));
		Assert.Equal(new Color(1, 0, 0), panel.transform.GetChild(1).GetComponent<SpriteRenderer>().color);
		Assert.Equal(1f, panel.Height());
		panel.alignmentHorizontal = BlUISpriteStringPanel.AlignmentHorizontal.Center;
		panel.data = "12";
		Assert.Equal("1@-0.5 2@0.5", Glyphs(panel.transform));
		panel.Hide();
		panel.data = "9";
		Assert.True(panel.hidden && Glyphs(panel.transform) == "");
		panel.Show();
		Assert.Equal("9@0", Glyphs(panel.transform));

		BlUISpriteStringPanel early = StringPanel(false);
		early.Hide();
		early.data = "12";
		Assert.Equal("", Glyphs(early.transform));

		var canvas = new GameObject("canvas").AddComponent<RectTransform>();
		BlUISpriteStringPanel images = StringPanel(true);
		images.transform.SetParent(canvas);
		images.intervalBetweenSprites = new Vector2(0.1f, 0);
		images.data = "10";
		images.ApplyColor(Color.black);
		Assert.Equal("1@0 0@110", Glyphs(images.transform));
		Assert.True(images.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta == new Vector2(100, 100));
		Assert.Equal(Color.black, images.transform.GetChild(1).GetComponent<Image>().color);
		images.Reset();
		Assert.Equal(0, images.transform.childCount);
	}

	// L28: a character missing from the table, no data, and a number panel with fewer than ten sprites (draws nothing).
	[Fact]
	public void PanelsWithMissingSpritesOrData()
	{
		Assert.Throws<NullReferenceException>(() => StringPanel(false).data = "1x");
		Assert.Throws<NullReferenceException>(() => StringPanel(false).data = null);
		var panel = new GameObject("number").AddComponent<BlUINumberPanel>();
		panel.numberPanelUnitPrefab = DigitPrefab();
		panel.spriteArray = Digits().Take(9).ToArray();
		panel.number = 42;
		Assert.All(panel.GetComponentsInChildren<SpriteRenderer>(), unit => Assert.Null(unit.sprite));
	}

	static GameObject SliderParts(bool withSlider)
	{
		var go = new GameObject("slider");
		go.AddComponent<RectTransform>();
		if (withSlider) go.AddComponent<Slider>();
		foreach (string name in new[] { "Foreground", "Background", "MaskImage" })
		{
			var part = new GameObject(name);
			part.AddComponent<Image>();
			part.transform.SetParent(go.transform);
		}
		go.transform.FindChild("MaskImage").gameObject.AddComponent<Mask>();
		new GameObject("Text").AddComponent<Text>().transform.SetParent(go.transform);
		return go;
	}

	// L29: image sliders report each real change of the clamped fill and switch the mask; slide bars clamp to their range.
	[Fact]
	public void SlidersClampAndReportChanges()
	{
		var changes = new List<float>();
		BlImageSlider image = SliderParts(false).AddComponent<BlImageSlider>();
		image.onValueChanged = new BlImageSlider.ImageSliderEvent();
		image.onValueChanged.AddListener(changes.Add);
		image.Value = 0.3f;
		image.Value = 0.3f;
		image.Value = 1.5f;
		image.Value = 1f;
		image.EnableMask = false;
		Assert.Equal(new[] { 0.3f, 1f }, changes);
		Assert.False(image.transform.FindChild("MaskImage").GetComponent<Image>().enabled);

		ImageSlider older = SliderParts(false).AddComponent<ImageSlider>();
		older.onValueChanged = new ImageSlider.ImageSliderEvent();
		older.onValueChanged.AddListener(changes.Add);
		older.Value = -2;
		Assert.Equal(new[] { 0.3f, 1f, 0f }, changes);

		changes.Clear();
		BlSlideBar bar = SliderParts(true).AddComponent<BlSlideBar>();
		bar.MaxValue = 10;
		bar.onValueChange.AddListener(changes.Add);
		bar.Value = 4;
		bar.Value = 40;
		SlideBar plain = SliderParts(true).AddComponent<SlideBar>();
		plain.onValueChange.AddListener(changes.Add);
		plain.Value = -1;
		plain.Value = 0.25f;
		Assert.Equal(new[] { 4f, 10f, 0.25f }, changes);
	}

	// L29: a slider with no named parts fails in Awake (the stand-in logs it), and a slide bar without a Slider cannot take a value.
	[Fact]
	public void SlidersWithoutTheirParts()
	{
		var logs = new List<string>();
		Action<string, bool> handler = EngineLoop.LogHandler;
		EngineLoop.LogHandler = (message, error) => logs.Add(message);
		try { new GameObject("bare").AddComponent<BlImageSlider>(); }
		finally { EngineLoop.LogHandler = handler; }
		Assert.StartsWith("NullReferenceException", Assert.Single(logs));
		Assert.Throws<NullReferenceException>(() => SliderParts(false).AddComponent<SlideBar>().Value = 1);
	}

	// L30: a drag moves by 0.7 of the pointer, past the end only by what is left of a 20% margin, and not at all when
	// disabled; a throw glides on and stops; an offset past either edge springs back to it; a forced offset sends the difference.
	[Fact]
	public void ScrollingDragsGlidesAndSpringsBack()
	{
		var scrolling = new GameObject("list").AddComponent<BlScrolling>();
		var moves = new List<float>();
		scrolling.UpdatePositionCallback = delta => { moves.Add(delta.y); scrolling.CurrentOffsetPosition += delta; };
		scrolling.EndPosition = new Vector2(0, 500);
		scrolling.ScrollScreenSize = new Vector2(720, 1000);
		scrolling.CurrentOffsetPosition = new Vector2(0, 100);

		Input.SetMouse(Vector3.zero, true, true, false);
		scrolling.OnPointDown();
		scrolling.OnPointBeginDrag();
		for (int i = 1; i <= 3; i++)
		{
			Input.SetMouse(new Vector3(0, 20 * i, 0), false, true, false);
			Frames(1);
			scrolling.OnPointDrag();
		}
		Assert.Equal(new[] { 14f, 14f, 14f }, moves);
		Frames(1);
		scrolling.OnPointEndDrag();
		moves.Clear();
		for (int i = 0; i < 20; i++) { Frames(1); scrolling.OnUpdate(); }
		Assert.True(moves.Count > 3 && moves.Last() == 0 && moves.All(m => m >= 0));

		scrolling.CurrentOffsetPosition = new Vector2(0, 600);
		scrolling.OnPointDown();
		Input.SetMouse(new Vector3(0, 80, 0), false, true, false);
		Frames(1);
		scrolling.OnPointDrag();
		Assert.Equal(14f * 0.5f, moves.Last(), 3);
		int count = moves.Count;
		scrolling.IsEnable = false;
		scrolling.OnPointDrag();
		Assert.Equal(count, moves.Count);

		// Out of range the spring brings the offset back to the edge, at either end.
		foreach ((float from, float edge) in new[] { (-184.66f, 0f), (560f, 500f) })
		{
			scrolling.CurrentOffsetPosition = new Vector2(0, from);
			scrolling.OnPointDown();
			scrolling.OnPointEndDrag();
			for (int i = 0; i < 60; i++) { Frames(1); scrolling.OnUpdate(); }
			Assert.Equal(edge, scrolling.CurrentOffsetPosition.y, 0.1f);
		}

		scrolling.SetForceOffsetPosition(new Vector2(0, 250));
		Assert.Equal(250f, scrolling.CurrentOffsetPosition.y, 3);
		Assert.Throws<NullReferenceException>(() => new GameObject("bare").AddComponent<BlScrolling>().SetForceOffsetPosition(Vector2.one));
	}

	static bool Near(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-3f; }

	// L32: moves towards a target (capped, by lerp, by screen ratio), steps by facing, turns towards a target, and turns
	// about Z through a pivot. RotateAxisZ passed the pivot as the axis, so it did not turn or tilted the object.
	[Fact]
	public void MovementHelpersMoveAndTurn()
	{
		Assert.True(XPhysics2D.Move(Vector3.zero, new Vector3(10, 0, 0), 2, 0.5f) == new Vector3(1, 0, 0));
		Assert.True(XPhysics2D.Move(Vector3.zero, new Vector3(0.5f, 0, 0), 2, 0.5f) == new Vector3(0.5f, 0, 0));
		Transform moved = new GameObject("mover").transform;
		moved.gameObject.AddComponent<XPhysicsVibrator>();
		moved.rotation = Quaternion.Euler(0, 0, 90);
		XPhysics2D.Move(moved, XPhysics2D.Direction.Back, 2);
		Assert.True(moved.position == new Vector3(0, 2, 0));
		XPhysics2D.Move(moved, XPhysics2D.Direction.Right, 2);
		Assert.True(moved.position == new Vector3(-2, 2, 0));
		moved.position = Vector3.zero;
		XPhysics2D.MoveWithLerp(moved, new Vector3(10, 0, 0), 1, 0.25f);
		Assert.True(moved.position == new Vector3(2.5f, 0, 0));
		moved.rotation = Quaternion.identity;
		XPhysics2D.RotateWithSLerp(moved, moved.position + new Vector3(0, 5, 0), 1, 1);
		Assert.Equal(90f, moved.eulerAngles.z, 3);
		MainCamera(new Vector3(Screen.width / 2f, Screen.height / 2f, -10));
		moved.position = new Vector3(100, 100, 0);
		XPhysics2D.MoveWithRatio(moved, 0.5f, 0, 0.1f);
		Assert.True(moved.position == new Vector3(100 + Screen.width * 0.05f, 100, 0));
		Frames(1);

		Transform turned = new GameObject("turned").transform;
		turned.position = new Vector3(1, 0, 0);
		XPhysics2D.RotateAxisZ(turned, Vector3.zero, 90);
		Assert.True(Near(turned.position, new Vector3(0, 1, 0)) && Near(turned.eulerAngles, new Vector3(0, 0, 90)));
		turned.position = new Vector3(3, 4, 0);
		turned.rotation = Quaternion.identity;
		XPhysics2D.RotateAxisZ(turned, 90);
		Assert.True(Near(turned.position, new Vector3(3, 4, 0)) && Near(turned.eulerAngles, new Vector3(0, 0, 90)));
	}

	// Left is Forward turned a quarter counter-clockwise and Right clockwise, at any facing.
	[Fact]
	public void SideStepsAreForwardTurnedAQuarter()
	{
		Transform moved = new GameObject("mover").transform;
		moved.rotation = Quaternion.Euler(0, 0, 45);
		XPhysics2D.Move(moved, XPhysics2D.Direction.Forward, 1);
		Vector3 forward = moved.position;

		moved.position = Vector3.zero;
		XPhysics2D.Move(moved, XPhysics2D.Direction.Left, 1);
		Assert.True(Near(moved.position, new Vector3(-forward.y, forward.x, 0)));
		moved.position = Vector3.zero;
		XPhysics2D.Move(moved, XPhysics2D.Direction.Right, 1);
		Assert.True(Near(moved.position, new Vector3(forward.y, -forward.x, 0)));
	}

	// L33: one receiver, named and kept across a scene load; GetUniqueID does nothing.
	[Fact]
	public void IosReceiverIsOneKeptObject()
	{
		iOSReceiver receiver = iOSReceiver.Instance;
		receiver.GetUniqueID();
		PlatformManager.GetUniqueID();
		EngineLoop.RegisterScene("LibraryDrawingEmpty", () => { });
		UnityEngine.SceneManagement.SceneManager.LoadScene("LibraryDrawingEmpty");
		Frames(1);

		Assert.Same(receiver, iOSReceiver.Instance);
		Assert.Same(receiver.gameObject, GameObject.Find("iOSReceiver"));
	}
}
