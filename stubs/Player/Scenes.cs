// Stand-in for the part of the Unity player that loads a scene: it creates each scene's objects,
// components, prefabs and inspector values in code, as the scene files (not in the project) would.
// Sprites are blank placeholders named after what they show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		EngineLoop.RegisterScene("SceneMainMenu", BuildMainMenu);
		EngineLoop.RegisterScene("SceneSelectMap", BuildSelectMap);
		EngineLoop.RegisterScene("ScenePlay", BuildPlay);
	}

	// ---- building blocks ----

	static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	static Sprite Blank(string name)
	{
		if (!sprites.TryGetValue(name, out Sprite sprite)) sprites[name] = sprite = Sprite.Create(name, 52, 52);
		return sprite;
	}

	/// <summary>A screen-space overlay canvas: world units are screen pixels.</summary>
	static RectTransform Canvas(string name)
	{
		var rt = new GameObject(name).AddComponent<RectTransform>();
		rt.anchorMin = rt.anchorMax = Vector2.zero;
		rt.sizeDelta = new Vector2(Screen.width, Screen.height);
		rt.anchoredPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
		rt.gameObject.AddComponent<Canvas>();
		return rt;
	}

	static RectTransform Node(string name, Transform parent, float x, float y, float w, float h, float anchorX = 0.5f, float anchorY = 0.5f)
	{
		var rt = new GameObject(name).AddComponent<RectTransform>();
		if (parent != null) rt.SetParent(parent, false);
		rt.anchorMin = rt.anchorMax = new Vector2(anchorX, anchorY);
		rt.sizeDelta = new Vector2(w, h);
		rt.anchoredPosition = new Vector2(x, y);
		return rt;
	}

	static RectTransform Stretch(string name, Transform parent)
	{
		RectTransform rt = Node(name, parent, 0, 0, 0, 0);
		rt.anchorMin = Vector2.zero;
		rt.anchorMax = Vector2.one;
		return rt;
	}

	static Text Label(string name, Transform parent, string text, float x = 0, float y = 0, float w = 300, float h = 60)
	{
		Text t = Node(name, parent, x, y, w, h).gameObject.AddComponent<Text>();
		t.text = text;
		return t;
	}

	static RectTransform ButtonNode(string name, Transform parent, string label, UnityAction onClick, float x, float y, float w = 300, float h = 80, float anchorX = 0.5f, float anchorY = 0.5f)
	{
		RectTransform rt = Node(name, parent, x, y, w, h, anchorX, anchorY);
		rt.gameObject.AddComponent<Image>().sprite = Blank("Button");
		if (onClick != null) Wire(rt.gameObject, onClick);
		if (label != null) Label("Text", rt, label, 0, 0, w, h);
		return rt;
	}

	static void Wire(GameObject go, UnityAction onClick)
	{
		Button button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
		button.targetGraphic = go.GetComponent<Image>();
		button.onClick.AddListener(onClick);
	}

	/// <summary>A scroll view: the ScrollRect and its top-anchored "Content".</summary>
	static ScrollRect ScrollView(string name, Transform parent, float x, float y, float w, float h, float anchorX = 0.5f, float anchorY = 0.5f)
	{
		RectTransform rt = Node(name, parent, x, y, w, h, anchorX, anchorY);
		rt.gameObject.AddComponent<Image>().sprite = Blank("ScrollViewBackground");
		RectTransform viewport = Stretch("Viewport", rt);
		viewport.gameObject.AddComponent<Mask>();
		RectTransform content = Node("Content", viewport, 0, 0, w, 0, 0.5f, 1f);
		content.pivot = new Vector2(0.5f, 1f);
		ScrollRect scroll = rt.gameObject.AddComponent<ScrollRect>();
		scroll.content = content;
		return scroll;
	}

	// ---- shared managers and data ----

	static void TileResources()
	{
		var manager = new GameObject("TileResourceManager");
		var types = (TileResourceManager.TileType[])Enum.GetValues(typeof(TileResourceManager.TileType));
		int count = types.Max(t => (int)t) + 1;
		var spriteArray = new Sprite[count];
		for (int i = 0; i < count; i++) spriteArray[i] = Blank("Tile" + (TileResourceManager.TileType)i);
		// The scene's inspector values are in place before Awake, as Unity deserialises them first.
		AddWithValues<TileResourceManager>(manager, c => c.tileSpriteArray = spriteArray);
	}

	static T AddWithValues<T>(GameObject go, Action<T> set) where T : MonoBehaviour
	{
		bool active = go.activeSelf;
		go.SetActive(false);
		T component = go.AddComponent<T>();
		set(component);
		go.SetActive(active);
		return component;
	}

	static void BattleUnitResources()
	{
		var names = Enum.GetNames(typeof(BattleUnitResourceManager.UnitGraphicIdentifier));
		var data = new BattleUnitSpriteData[4];
		for (int colour = 0; colour < 4; colour++)
		{
			data[colour] = new BattleUnitSpriteData { colorIndex = colour, spriteArray = new Sprite[names.Length * 7] };
			for (int i = 0; i < names.Length * 7; i++) data[colour].spriteArray[i] = Blank("Unit" + names[i / 7] + "Color" + colour + "Frame" + (i % 7));
		}
		AddWithValues<BattleUnitResourceManager>(new GameObject("BattleUnitResourceManager"), c => c.spriteDataArray = data);
	}

	static void Nations()
	{
		var root = new GameObject("Nations");
		List<NationAttibute> nations = NationData.Load(root.transform, Blank);
		AddWithValues<NationManager>(new GameObject("NationManager"), c => c.nationAttributes = nations.ToArray());
	}

	static void SelectCursors(Transform parent)
	{
		RectTransform rt = Node("SelectCursorManager", parent, 0, 0, 0, 0);
		Sprite[] Frames(string kind) { return new[] { Blank("Cursor" + kind + "0"), Blank("Cursor" + kind + "1") }; }
		AddWithValues<SelectCursorManager>(rt.gameObject, c =>
		{
			c.cursorSpriteSelectedArray = Frames("Selected");
			c.cursorSpriteAttackTargetArray = Frames("AttackTarget");
			c.cursorSpriteAttackPossibleArray = Frames("AttackPossible");
			c.cursorSpriteMovePossibleArray = Frames("MovePossible");
		});
	}

	/// <summary>The map: MapController and MapCamera on one object with a "Tile" child, under a viewport.</summary>
	static void Map(Transform viewport)
	{
		RectTransform map = Node("Map", viewport, 0, 0, 0, 0, 0, 0);
		map.pivot = Vector2.zero;
		Node("Tile", map, 0, 0, 0, 0, 0, 0).pivot = Vector2.zero;
		map.gameObject.AddComponent<MapController>();
		map.gameObject.AddComponent<MapCamera>();
	}

	static RectTransform BattleUnitInfoCard(Transform canvas)
	{
		RectTransform card = Node("BattleUnitInfoCard", canvas, 0, 0, 640, 900);
		card.gameObject.AddComponent<Image>().sprite = Blank("CardBackground");
		Label("TextName", card, "", 0, 400);
		ScrollRect scroll = ScrollView("Scroll View", card, 0, -40, 600, 780);
		var names = new List<string> { "TextCostValue", "TextRangeAttackValue", "TextMobilityValue", "TextTypeValue", "TextCaptureBuildingsValue",
			"TextAttackStrengthInfantryValue", "TextAttackStrengthArmoredVehicleValue", "TextAttackStrengthTankValue", "TextAttackStrengthAntiAircraftValue",
			"TextAttackStrengthArtilleryValue", "TextAttackStrengthBattleRobotValue", "TextAttackStrengthAircraftValue", "TextDefenseStrengthValue",
			"TextProductionBaseValue", "TextProductionCityValue", "TextProductionFactoryValue", "TextProductionAirportValue" };
		for (int i = 0; i < 11; i++) names.Add("TextTerrainsValueMobility" + i);
		for (int i = 0; i < 11; i++) names.Add("TextTerrainsValueDefense" + i);
		for (int i = 0; i < names.Count; i++)
		{
			RectTransform value = Label(names[i], scroll.content, "", 0, -30 - i * 40, 560, 40).rectTransform;
			value.anchorMin = value.anchorMax = new Vector2(0.5f, 1f);
		}
		scroll.content.sizeDelta = new Vector2(600, names.Count * 40 + 20);
		card.gameObject.AddComponent<BattleUnitInfoCardController>();
		return card;
	}

	static void NationInfoCard(Transform canvas)
	{
		RectTransform card = Node("NationInfoCard", canvas, 0, 0, 640, 700);
		card.gameObject.AddComponent<Image>().sprite = Blank("CardBackground");
		Node("Flag", card, -250, 300, 80, 60).gameObject.AddComponent<Image>();
		Label("Name", card, "", 0, 300);
		RectTransform row = ScrollView("Scroll View", card, 0, -50, 600, 560).content;
		row.anchorMin = row.anchorMax = row.pivot = new Vector2(0f, 1f); // a row that scrolls sideways
		GameObject buttonPrefab = EngineLoop.BuildPrefab(() =>
		{
			RectTransform rt = Node("BattleUnitButton", null, 0, 0, 120, 120, 0, 1);
			rt.pivot = new Vector2(0f, 1f);
			rt.gameObject.AddComponent<Image>().sprite = Blank("UnitButton");
			Node("BattleUnit", rt, 0, 0, 100, 100).gameObject.AddComponent<Image>();
			Wire(rt.gameObject, rt.gameObject.AddComponent<NationInfocardButtonController>().OnClicked);
			return rt.gameObject;
		});
		AddWithValues<NationInfocardController>(card.gameObject, c => c.buttonPrefab = buttonPrefab);
	}

	// ---- SceneMainMenu ----

	static void BuildMainMenu()
	{
		// None of the three scenes builds an EventSystem or a GraphicRaycaster, which a Unity UI
		// scene needs before its buttons react to input. These buttons are reached through Player,
		// which invokes their onClick itself.
		RectTransform canvas = Canvas("CanvasUI");
		Label("TextTitle", canvas, "Main Menu", 0, 400);
		SceneMainMeunManager manager = new GameObject("SceneMainMenuManager").AddComponent<SceneMainMeunManager>();
		ButtonNode("ButtonNewGame", canvas, "New Game", manager.OnButtonNewGameClicked, 0, 100);
		ButtonNode("ButtonContinue", canvas, "Continue", manager.OnButtonContinueClicked, 0, -20);
		ButtonNode("ButtonRate", canvas, "Rate this app", manager.OnButtonRateThisAppClicked, 0, -140);
	}

	// ---- SceneSelectMap ----

	static void BuildSelectMap()
	{
		RectTransform canvasMap = Canvas("CanvasMap");
		RectTransform layout = Node("MapLayout", canvasMap, 0, -200, 720, 860, 0.5f, 1f);
		layout.pivot = new Vector2(0.5f, 1f);
		RectTransform canvas = Canvas("CanvasUI");

		SceneSelectMapManager manager = null;
		ButtonNode("ButtonBack", canvas, "Back", () => manager.OnButtonBackClicked(), -200, 0, 240, 80, 0.5f, 0f).pivot = new Vector2(0.5f, 0f);
		ButtonNode("ButtonNext", canvas, "Next", () => manager.OnButtonNextClicked(), 200, 0, 240, 80, 0.5f, 0f).pivot = new Vector2(0.5f, 0f);
		ScrollRect mapList = ScrollView("ScrollViewMapList", canvas, 0, -200, 680, 860, 0.5f, 1f);
		mapList.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1f);
		Node("DisabledImage", mapList.transform, 0, 0, 680, 860).gameObject.AddComponent<Image>().sprite = Blank("Disabled");
		ScrollRect nationList = ScrollView("ScrollViewNationList", canvas, 0, -200, 680, 860, 0.5f, 1f);
		nationList.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1f);
		RectTransform title = Label("TextTitle", canvas, "Select Map", 0, -60, 600, 80).rectTransform;
		title.anchorMin = title.anchorMax = new Vector2(0.5f, 1f);
		for (int count = 2; count <= 4; count++)
		{
			RectTransform button = ButtonNode("ButtonPlayer" + count, canvas, count + " Players", null, -240 + (count - 2) * 240, -140, 220, 70, 0.5f, 1f);
			int playerCount = count;
			PlayerCountButtonController controller = AddWithValues<PlayerCountButtonController>(button.gameObject, c => c.playerCount = playerCount);
			Wire(button.gameObject, controller.OnClicked);
		}

		TileResources();
		BattleUnitResources();
		Nations();
		new GameObject("TileInputManager").AddComponent<TileInputManager>();
		BattleUnitInfoCard(canvas);
		NationInfoCard(canvas);

		Map(layout);
		SelectCursors(canvasMap);
		Node("NationFlagManager", canvasMap, 0, 0, 0, 0).gameObject.AddComponent<NationFlagManager>();

		GameObject mapSlot = EngineLoop.BuildPrefab(() =>
		{
			RectTransform rt = Node("MapNameSlot", null, 0, 0, 640, 80, 0.5f, 1f);
			rt.pivot = new Vector2(0.5f, 1f);
			Node("BackgroundSelected", rt, 0, 0, 640, 80).gameObject.AddComponent<Image>().sprite = Blank("SlotSelected");
			Label("Text", rt, "", 0, 0, 600, 80);
			Wire(rt.gameObject, rt.gameObject.AddComponent<MapNameSlot>().OnClicked);
			return rt.gameObject;
		});
		GameObject nationSlot = EngineLoop.BuildPrefab(() =>
		{
			RectTransform rt = Node("NationNameSlot", null, 0, 0, 640, 80, 0.5f, 1f);
			rt.pivot = new Vector2(0.5f, 1f);
			Node("BackgroundSelected", rt, 0, 0, 640, 80).gameObject.AddComponent<Image>().sprite = Blank("SlotSelected");
			Node("Flag", rt, -260, 0, 80, 60).gameObject.AddComponent<Image>();
			Label("Text", rt, "", 40, 0, 500, 80);
			Wire(rt.gameObject, rt.gameObject.AddComponent<NationNameSlot>().OnClicked);
			return rt.gameObject;
		});
		manager = AddWithValues<SceneSelectMapManager>(new GameObject("SceneSelectMapManager"), c =>
		{
			c.mapNameSlotPrefab = mapSlot;
			c.nationNameSlotPrefab = nationSlot;
		});
	}

	// ---- ScenePlay ----

	static void BuildPlay()
	{
		RectTransform canvasMap = Canvas("CanvasMap");
		RectTransform viewport = Node("MapViewport", canvasMap, 0, 0, Screen.width, Screen.height, 0, 0);
		viewport.pivot = Vector2.zero;
		RectTransform canvas = Canvas("CanvasUI");

		// ScenePlayManager is added to an active object before the managers, map and UI below
		// exist. In a Unity scene that is loaded from a file, every object is already in place
		// before any Awake runs.
		ScenePlayManager manager = new GameObject("ScenePlayManager").AddComponent<ScenePlayManager>();
		TileResources();
		BattleUnitResources();
		Nations();
		new GameObject("TileInputManager").AddComponent<TileInputManager>();
		new GameObject("AIManager").AddComponent<AIManager>();

		Map(viewport);
		SelectCursors(canvasMap);
		GameObject unitPrefab = EngineLoop.BuildPrefab(() =>
		{
			RectTransform rt = Node("BattleUnit", null, 0, 0, 52, 52, 0, 0);
			rt.pivot = Vector2.zero;
			Node("UnitSprite", rt, 0, 0, 52, 52).gameObject.AddComponent<Image>();
			Label("Amount", rt, "", 14, -14, 26, 20);
			Label("Damage", rt, "", 0, 20, 52, 20);
			rt.gameObject.AddComponent<BattleUnitController>();
			return rt.gameObject;
		});
		AddWithValues<BattleUnitManager>(Node("BattleUnitManager", canvasMap, 0, 0, 0, 0).gameObject, c => c.battleUnitPrefab = unitPrefab);

		RectTransform option = ButtonNode("ButtonOption", canvas, "Option", manager.OnButtonOptionClicked, 20, -20, 160, 70, 0f, 1f);
		option.pivot = new Vector2(0f, 1f);
		option.gameObject.AddComponent<ScenePlayButtonOptionController>();
		RectTransform turnOver = ButtonNode("ButtonTurnOver", canvas, "Turn Over", manager.OnButtonTurnoverClicked, -20, -20, 200, 70, 1f, 1f);
		turnOver.pivot = new Vector2(1f, 1f);
		turnOver.gameObject.AddComponent<ScenePlayButtonTurnOverController>();
		RectTransform info = Node("NationInfoUI", canvas, 0, 0, 400, 70, 0.5f, 0f);
		info.pivot = new Vector2(0.5f, 0f);
		Node("Flag", info, -150, 0, 80, 60).gameObject.AddComponent<Image>();
		Label("Fund", info, "", 40, 0, 300, 60);
		info.gameObject.AddComponent<NationInfoUIController>();

		RectTransform commands = Node("BuildingCommandCard", canvas, 0, 0, 300, 400);
		for (int i = 0; i < 4; i++)
		{
			RectTransform button = ButtonNode("Button" + i, commands, "", null, 0, 150 - i * 100, 280, 80);
			Wire(button.gameObject, button.gameObject.AddComponent<ScenePlayButtonController>().OnClicked);
		}
		commands.gameObject.AddComponent<ScenePlayBuildingCommandCardController>();

		BattleUnitInfoCard(canvas);
		NationInfoCard(canvas);

		RectTransform capture = Node("CaptureInfoCard", canvas, 0, 0, 600, 300);
		capture.gameObject.AddComponent<Image>().sprite = Blank("CardBackground");
		Label("Text", capture, "", 0, 0, 560, 260);
		Wire(capture.gameObject, capture.gameObject.AddComponent<CaptureInfoCardManager>().OnClicked);

		Text processing = Node("AIProcessing", canvas, 0, 0, 600, 100).gameObject.AddComponent<Text>();
		processing.text = "AI is playing...";
		processing.gameObject.AddComponent<Outline>();
		processing.gameObject.AddComponent<ScenePlayDisplayAIProcessing>();

		RectTransform popup = Node("PopupBackToMainMenu", canvas, 0, 0, 600, 400);
		popup.gameObject.AddComponent<Image>().sprite = Blank("PopupBackground");
		Label("Text", popup, "Back to the main menu?", 0, 100, 560, 80);
		ScenePlayPopupBackToMainMenuController popupController = popup.gameObject.AddComponent<ScenePlayPopupBackToMainMenuController>();
		ButtonNode("ButtonYes", popup, "Yes", popupController.OnButtonYesClicked, -130, -100, 200, 80);
		ButtonNode("ButtonNo", popup, "No", popupController.OnButtonNoClicked, 130, -100, 200, 80);
	}
}
