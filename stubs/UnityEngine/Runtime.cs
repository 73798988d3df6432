// Stand-in for the Unity engine's runtime services: Time, Input, Screen, Application, Debug,
// Resources, WWW, SceneManager and Camera. Values that a device would give are set by the player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The fixed game time of one frame (the player's frame step).</summary>
		public static float frameStep = 1f / 30f;
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime { get; } = 0.02f;
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance()
		{
			deltaTime = frameStep * timeScale;
			time += deltaTime;
			realtimeSinceStartup += frameStep;
		}

		internal static void Reset() { deltaTime = 0; time = 0; realtimeSinceStartup = 0; timeScale = 1; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		static Touch[] touches = new Touch[0];
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

		/// <summary>Player entry: the touches of the next frame.</summary>
		public static void SetTouches(params Touch[] frameTouches) { touches = frameTouches; }
		/// <summary>Player entry: a key pressed in the next frame.</summary>
		public static void SetKeyDown(KeyCode key) { keysDown.Add(key); }
		/// <summary>Player entry: the mouse of the next frame (left button).</summary>
		public static void SetMouse(Vector3 position, bool down, bool held, bool up)
		{
			mousePosition = position; mouseDown[0] = down; mouseHeld[0] = held; mouseUp[0] = up;
		}

		internal static void Clear()
		{
			touches = new Touch[0];
			keysDown.Clear();
			Array.Clear(mouseDown, 0, 3); Array.Clear(mouseUp, 0, 3); Array.Clear(mouseHeld, 0, 3);
		}
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		public static int width { get; private set; } = 720;
		public static int height { get; private set; } = 1280;
		public static float dpi { get; } = 320;
		public static int sleepTimeout { get; set; }
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public enum SystemLanguage { English }

	public static class Application
	{
		public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
		public static string persistentDataPath { get; set; } = Path.GetTempPath();
		public static string streamingAssetsPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static void OpenURL(string url) { EngineLoop.LogHandler("Application.OpenURL: " + url, false); }
		/// <summary>Ends the loop after the current frame, sending OnApplicationQuit to every object first.</summary>
		public static void Quit() { EngineLoop.quitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineLoop.LogHandler(message == null ? "Null" : message.ToString(), false); }
		public static void LogError(object message) { EngineLoop.LogHandler("Error: " + message, true); }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public byte[] bytes { get; private set; }
		public TextAsset(byte[] data) { bytes = data; text = System.Text.Encoding.UTF8.GetString(data); }
	}

	public static class Resources
	{
		/// <summary>Reads a file under dataPath/Resources whose name without extension is path, as a TextAsset.</summary>
		public static Object Load(string path)
		{
			string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(folder)) return null;
			string file = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
			if (file == null) return null;
			return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
		}

		/// <summary>As Load; a Sprite is asked of a PNG file and covers the whole image (its size read from the PNG header).</summary>
		public static T Load<T>(string path) where T : Object
		{
			Object asset = Load(path);
			byte[] b = (asset as TextAsset)?.bytes;
			if (typeof(T) != typeof(Sprite) || b == null) return asset as T;
			if (b.Length < 24 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G') return null;
			return Sprite.Create(asset.name, b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) as T;
		}
	}

	/// <summary>Reads a local path or file:// URL at once, an http(s) URL over the network in the background.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] data;
		long received, total;

		public WWW(string url)
		{
			if (url.StartsWith("http://") || url.StartsWith("https://")) { task = Task.Run(() => Download(url)); return; }
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			try { data = File.ReadAllBytes(path); received = total = data.Length; }
			catch (Exception e) { error = "Couldn't open file " + path + ": " + e.Message; data = new byte[0]; }
		}

		async Task Download(string url)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
				{
					if (!response.IsSuccessStatusCode) { error = ((int)response.StatusCode) + " " + response.ReasonPhrase; data = new byte[0]; return; }
					total = response.Content.Headers.ContentLength ?? 0;
					var buffer = new MemoryStream();
					using (Stream stream = await response.Content.ReadAsStreamAsync())
					{
						var chunk = new byte[8192];
						int n;
						while ((n = await stream.ReadAsync(chunk, 0, chunk.Length)) > 0) { buffer.Write(chunk, 0, n); received += n; }
					}
					data = buffer.ToArray();
				}
			}
			catch (Exception e) { error = e.Message; data = new byte[0]; }
		}

		public bool isDone { get { return task == null || task.IsCompleted; } }
		public byte[] bytes { get { return isDone ? data : new byte[0]; } }
		public string error { get; private set; }
		public int bytesDownloaded { get { return (int)received; } }
		public int size { get { return isDone ? data.Length : 0; } }
		public float progress { get { return isDone ? 1f : total > 0 ? (float)received / total : 0f; } }
	}

	public class Camera : Behaviour
	{
		/// <summary>The camera tagged MainCamera. The stand-in's camera maps one world unit to one screen pixel.</summary>
		public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }

		Vector3 Offset { get { return transform.position - new Vector3(Screen.width / 2f, Screen.height / 2f, 0); } }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x + Offset.x, p.y + Offset.y, p.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x - Offset.x, p.y - Offset.y, p.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>Takes effect at the end of the frame: the old scene's objects go, the new one's builder runs.</summary>
		public static void LoadScene(string sceneName) { EngineLoop.pendingScene = sceneName; }
		public static Scene GetActiveScene() { return new Scene { name = EngineLoop.activeScene }; }
	}
}

namespace UnityEngine.Assertions
{
	/// <summary>The namespace is imported by the game; no member of it is called.</summary>
	public static class Assert
	{
	}
}
