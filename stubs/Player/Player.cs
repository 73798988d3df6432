// Stand-in for the Unity player: sets the paths and the screen, registers the scene builders, runs
// frames, and turns typed commands (one per line) into clicks, touches and keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
	public static TextWriter Output = Console.Out;

	public static int Main(string[] args)
	{
		string scene = "SceneMainMenu";
		string data = Environment.GetEnvironmentVariable("PLAYER_DATA");
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else scene = args[i];
		}
		Start(scene, data ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-player"));
		string line;
		while (!EngineLoop.Quit && (line = Console.ReadLine()) != null) Execute(line);
		return 0;
	}

	/// <summary>Sets the engine's paths and screen, registers the scenes and loads the first one.</summary>
	public static void Start(string scene, string persistentDataPath)
	{
		string assets = FindAssets();
		EngineLoop.Reset();
		EngineLoop.LogHandler = (message, error) => Output.WriteLine(message);
		Application.streamingAssetsPath = Path.Combine(assets, "StreamingAssets");
		Application.dataPath = assets;
		Directory.CreateDirectory(persistentDataPath);
		Application.persistentDataPath = persistentDataPath;
		NationData.FilePath = Path.Combine(assets, "Nations.json");
		Screen.SetResolution(720, 1280, true);
		Scenes.Register();
		EngineLoop.LoadScene(scene);
		EngineLoop.RunFrame();
	}

	static string FindAssets()
	{
		for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
			if (Directory.Exists(Path.Combine(dir, "Assets", "StreamingAssets"))) return Path.Combine(dir, "Assets");
		throw new DirectoryNotFoundException("Assets/StreamingAssets not found above " + AppContext.BaseDirectory);
	}

	/// <summary>Runs one typed command, then one frame.</summary>
	public static void Execute(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		try
		{
			if (!Run(words[0], words.Skip(1).ToArray())) return;
		}
		catch (FormatException) { Output.WriteLine("bad number in: " + line); return; }
		EngineLoop.RunFrame();
	}

	static float Number(string word) { return float.Parse(word, System.Globalization.CultureInfo.InvariantCulture); }

	static bool Run(string command, string[] a)
	{
		switch (command)
		{
			case "click" when a.Length == 1 || a.Length == 2:
				return Click(a[0], a.Length == 2 ? (int)Number(a[1]) : 1);
			case "tile" when a.Length == 2:
				return Tile((int)Number(a[0]), (int)Number(a[1]));
			case "drag" when a.Length == 4:
				Drag(new Vector2(Number(a[0]), Number(a[1])), new Vector2(Number(a[2]), Number(a[3])));
				return true;
			case "pinch" when a.Length == 4:
				Pinch(new Vector2(Number(a[0]), Number(a[1])), Number(a[2]), Number(a[3]));
				return true;
			case "back" when a.Length == 0:
				Input.SetKeyDown(KeyCode.Escape);
				return true;
			case "wait" when a.Length == 1:
				int frames = (int)Math.Ceiling(Number(a[0]) / Time.frameStep);
				for (int i = 1; i < frames && !EngineLoop.Quit; i++) EngineLoop.RunFrame();
				return true;
			case "show" when a.Length == 0:
				Output.Write(Show());
				return false;
			case "quit" when a.Length == 0:
				Application.Quit();
				return true;
		}
		Output.WriteLine("unknown command or wrong arguments: " + command + " " + string.Join(" ", a)
			+ " (click NAME [N], tile X Y, drag X1 Y1 X2 Y2, pinch X Y D1 D2, back, wait SECONDS, show, quit)");
		return false;
	}

	static bool Click(string name, int n)
	{
		List<Button> buttons = AllActive().Where(go => go.name == name).Select(go => go.GetComponent<Button>())
			.Where(b => b != null && OnScreen((RectTransform)b.transform)).ToList();
		if (n < 1 || n > buttons.Count)
		{
			Output.WriteLine("no button named " + name + (n > 1 ? " number " + n : "") + " is active on screen");
			return false;
		}
		// The listeners are invoked directly. A Unity Button ignores presses while it is not
		// interactable and is reached only by a raycast that nothing covers, but this fires even
		// for a button that is non-interactable or covered.
		buttons[n - 1].onClick.Invoke();
		return true;
	}

	static List<GameObject> AllActive()
	{
		var list = new List<GameObject>();
		foreach (string root in new[] { "CanvasUI", "CanvasMap" })
		{
			GameObject canvas = GameObject.Find(root);
			if (canvas != null) Walk(canvas.transform, list);
		}
		return list;
	}

	static void Walk(Transform t, List<GameObject> list)
	{
		if (!t.gameObject.activeInHierarchy) return;
		list.Add(t.gameObject);
		foreach (Transform child in t) Walk(child, list);
	}

	static Vector2 ScreenPoint(RectTransform rt)
	{
		var corners = new Vector3[4];
		rt.GetWorldCorners(corners);
		return new Vector2((corners[0].x + corners[2].x) / 2, (corners[0].y + corners[2].y) / 2);
	}

	static TileController TileAt(int x, int y)
	{
		if (MapController.Current == null || MapController.Current.header == null) return null;
		XVector2Int size = MapController.Current.header.mapSize;
		if (size is null || x < 0 || y < 0 || x >= size.x || y >= size.y) return null;
		return MapController.Current.GetTile(x, y);
	}

	static bool Tile(int x, int y)
	{
		TileController tile = TileAt(x, y);
		if (tile == null) { Output.WriteLine("no map tile " + x + " " + y); return false; }
		Vector2 p = ScreenPoint(tile.rectTransform);
		Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = p });
		EngineLoop.RunFrame();
		Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended, position = p });
		EngineLoop.RunFrame();
		// As in Click, the tile's Button fires here whatever its interactable state. It is fired
		// after the two touch frames by a direct invoke, not by an event system on release.
		tile.GetComponent<Button>().onClick.Invoke();
		return true;
	}

	/// <summary>The tile whose centre is nearest the point, among those whose rectangle holds it.</summary>
	static TileController TileUnder(Vector2 p)
	{
		if (MapController.Current == null || MapController.Current.header == null || MapController.Current.header.mapSize is null) return null;
		XVector2Int size = MapController.Current.header.mapSize;
		TileController best = null;
		float bestDistance = float.MaxValue;
		for (int y = 0; y < size.y; y++)
			for (int x = 0; x < size.x; x++)
			{
				TileController tile = MapController.Current.GetTile(x, y);
				if (!RectTransformUtility.RectangleContainsScreenPoint(tile.rectTransform, p, null)) continue;
				float d = (ScreenPoint(tile.rectTransform) - p).magnitude;
				if (d < bestDistance) { bestDistance = d; best = tile; }
			}
		return best;
	}

	const int Steps = 10;

	static void Drag(Vector2 from, Vector2 to)
	{
		TileController start = TileUnder(from);
		var pointer = new PointerEventData(EventSystem.current);
		for (int i = 0; i <= Steps; i++)
		{
			Vector2 p = from + (to - from) * ((float)i / Steps);
			pointer.position = p;
			Input.SetTouches(new Touch { fingerId = 0, phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved, position = p });
			if (start != null)
			{
				// Unity's event system sends OnBeginDrag only after the pointer has moved past its
				// drag threshold, which is 10 pixels by default. Here it is sent at the first move
				// whatever the distance, and no pointer-down or pointer-up events reach the tile.
				if (i == 1) start.OnBeginDrag(pointer);
				else if (i > 1) start.OnDrag(pointer);
			}
			EngineLoop.RunFrame();
		}
		Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended, position = to });
		if (start != null) start.OnEndDrag(pointer);
		EngineLoop.RunFrame();
		TileController end = TileUnder(to);
		if (end != null) end.GetComponent<Button>().onClick.Invoke();
	}

	static void Pinch(Vector2 centre, float from, float to)
	{
		for (int i = 0; i <= Steps + 1; i++)
		{
			float d = from + (to - from) * Math.Min(1f, (float)i / Steps) ;
			TouchPhase phase = i == 0 ? TouchPhase.Began : i > Steps ? TouchPhase.Ended : TouchPhase.Moved;
			Input.SetTouches(new Touch { fingerId = 0, phase = phase, position = centre - new Vector2(d / 2, 0) },
				new Touch { fingerId = 1, phase = phase, position = centre + new Vector2(d / 2, 0) });
			if (i <= Steps) EngineLoop.RunFrame();
		}
	}

	// ---- show ----

	static string ObjectPath(Transform t) { return t.parent == null ? t.name : ObjectPath(t.parent) + "/" + t.name; }

	static bool OnScreen(RectTransform rt)
	{
		Vector2 p = ScreenPoint(rt);
		return p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height;
	}

	/// <summary>The screen as text: the scene, the texts that are on screen, and the map.</summary>
	public static string Show()
	{
		var s = new StringBuilder();
		s.AppendLine("scene: " + SceneManager.GetActiveScene().name);
		foreach (GameObject go in AllActive())
		{
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text) && OnScreen(text.rectTransform) && !go.transform.IsChildOfMap())
				s.AppendLine("text " + ObjectPath(go.transform) + ": " + text.text.Replace("\n", " | "));
		}
		if (MapController.Current != null && MapController.Current.header != null && MapController.Current.header.mapSize is not null && MapController.Current.GetTile(0, 0) != null)
			ShowMap(s);
		return s.ToString();
	}

	static bool IsChildOfMap(this Transform t)
	{
		return MapController.Current != null && t.GetComponentInParent<MapController>() == MapController.Current;
	}

	static string TypeCode(TileController tile)
	{
		string name = tile.tileType.ToString().Replace("TileBuilding", "").Replace("Tile", "");
		if (name.StartsWith("HeadQuarters")) return "HQ";
		if (name.StartsWith("WaterRock")) return "Rk";
		if (name.StartsWith("Water")) return "Wa";
		if (name == "Wasteland") return "Wl";
		return name.Substring(0, 2);
	}

	static void ShowMap(StringBuilder s)
	{
		XVector2Int size = MapController.Current.header.mapSize;
		var cursors = new Dictionary<TileController, string>();
		if (SelectCursorManager.Current != null)
			foreach (SelectCursorController cursor in SelectCursorManager.Current.GetComponentsInChildren<SelectCursorController>())
				if (cursor.tileController != null)
				{
					cursors.TryGetValue(cursor.tileController, out string marks);
					cursors[cursor.tileController] = marks + "SmaT"[(int)cursor.type];
				}
		if (NationFlagManager.Current != null)
			foreach (NationFlagController flag in NationFlagManager.Current.GetComponentsInChildren<NationFlagController>())
				if (flag.tileController != null) s.AppendLine("flag " + flag.flagSprite.name + " on tile " + flag.tileController.tilePosition.x + " " + flag.tileController.tilePosition.y);
		var units = new Dictionary<TileController, BattleUnitController>();
		if (BattleUnitManager.Current != null)
			foreach (BattleUnitController unit in BattleUnitManager.Current.battleUnitControllerList)
				if (unit != null && unit.tilePosition is not null && MapController.Current.GetTile(unit.tilePosition) != null) units[MapController.Current.GetTile(unit.tilePosition)] = unit;
		MapRect(s);
		s.AppendLine("map " + size.x + "x" + size.y + " (type, owner colour or -, r road; unit colour:amount, x turn over; cursors S selected m move a attack T target):");
		for (int y = size.y - 1; y >= 0; y--)
		{
			s.Append(y.ToString().PadLeft(2)).Append(y % 2 == 1 ? "      " : " ");
			for (int x = 0; x < size.x; x++)
			{
				TileController tile = MapController.Current.GetTile(x, y);
				string cell = TypeCode(tile);
				if (TileResourceManager.IsBuilding(tile))
				{
					int colour = TileResourceManager.GetBuildingColorIndex(tile);
					cell += colour < 0 ? "-" : colour.ToString();
				}
				if (tile.road) cell += "r";
				if (units.TryGetValue(tile, out BattleUnitController unit))
					cell += " " + unit.GetNationController().colorIdentifier + ":" + unit.amount + (unit.turnOver ? "x" : "");
				if (cursors.TryGetValue(tile, out string marks)) cell += " " + marks;
				s.Append(cell.PadRight(10)).Append(" ");
			}
			s.AppendLine();
		}
	}

	static void MapRect(StringBuilder s)
	{
		var corners = new Vector3[4];
		MapController.Current.rectTransform.GetWorldCorners(corners);
		s.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "map on screen: ({0:0},{1:0})-({2:0},{3:0}) scale {4:0.00}",
			corners[0].x, corners[0].y, corners[2].x, corners[2].y, MapController.Current.rectTransform.localScale.x));
	}
}
