// Part of the stand-in for the Unity engine's API: renderers, materials, sprites, textures, animators, immediate-mode GUI,
// canvases, particles, 2D bodies, the Android bridge, device info and the inspector attributes. They keep the values set on them.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material materialValue;

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		bool materialIsOwn;

		/// <summary>The renderer's own material: a default one is made on first read, and a material set from outside is
		/// copied on the first read after, so changes made through this property reach this renderer only.</summary>
		public Material material
		{
			get
			{
				if (materialValue == null) { materialValue = new Material(Shader.Find("Sprites/Default")); materialIsOwn = true; }
				else if (!materialIsOwn) { materialValue = new Material(materialValue) { name = materialValue.name + " (Instance)" }; materialIsOwn = true; }
				return materialValue;
			}
			set { materialValue = value; materialIsOwn = false; }
		}

		/// <summary>World-space bounds: what the renderer computes from what it draws.</summary>
		public Bounds bounds { get { return ComputeBounds(); } }

		internal virtual Bounds ComputeBounds()
		{
			return new Bounds(owner != null ? transform.position : Vector3.zero, Vector3.zero);
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		/// <summary>The sprite's local bounds put through the object's position, rotation and scale (axis-aligned box around the result).</summary>
		internal override Bounds ComputeBounds()
		{
			if (sprite == null) return base.ComputeBounds();
			Bounds local = sprite.bounds;
			if (owner == null) return local;
			Transform t = transform;
			Vector3 pos = t.position, scale = t.lossyScale;
			Quaternion rot = t.rotation;
			Vector3 min = Vector3.zero, max = Vector3.zero;
			for (int i = 0; i < 8; i++)
			{
				Vector3 e = local.extents;
				Vector3 corner = local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
				Vector3 p = pos + rot * Vector3.Scale(corner, scale);
				min = i == 0 ? p : Vector3.Min(min, p);
				max = i == 0 ? p : Vector3.Max(max, p);
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public class LineRenderer : Renderer
	{
		/// <summary>Points set with SetPosition, in world space; the list grows to fit the highest index set.</summary>
		public List<Vector3> positions = new List<Vector3>();
		public Color startColor = Color.white;
		public Color endColor = Color.white;
		public float startWidth = 1f;
		public float endWidth = 1f;

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0) throw new ArgumentOutOfRangeException("index");
			while (positions.Count <= index) positions.Add(Vector3.zero);
			positions[index] = position;
		}

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }

		internal override Bounds ComputeBounds()
		{
			if (positions.Count == 0) return base.ComputeBounds();
			Vector3 min = positions[0], max = positions[0];
			foreach (Vector3 p in positions) { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		/// <summary>The shader of that name; every name is known here, and the same name gives the same shader.</summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material(Shader shader) { this.shader = shader; }

		/// <summary>A copy of source: its shader, name, colours and floats.</summary>
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
		}

		public Shader shader { get; set; }

		public Color GetColor(string name) { Color c; return name != null && colors.TryGetValue(name, out c) ? c : default(Color); }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public float GetFloat(string name) { float f; return name != null && floats.TryGetValue(name, out f) ? f : 0f; }
		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; set; }
		/// <summary>The sprite's area of its texture, in pixels.</summary>
		public Rect textureRect { get; set; }
		public float pixelsPerUnit { get; set; } = 100f;
		public bool packed { get; set; }

		/// <summary>Local bounds in world units around a centre pivot: textureRect size / pixelsPerUnit (depth 0.2).</summary>
		public Bounds bounds
		{
			get { return new Bounds(Vector3.zero, new Vector3(textureRect.width / pixelsPerUnit, textureRect.height / pixelsPerUnit, 0.2f)); }
		}

		/// <summary>A blank named placeholder sprite covering a whole new width x height texture.</summary>
		public static Sprite Create(string name, int width, int height, float pixelsPerUnit = 100f)
		{
			var texture = new Texture2D(width, height) { name = name };
			return new Sprite { name = name, texture = texture, textureRect = new Rect(0f, 0f, width, height), pixelsPerUnit = pixelsPerUnit };
		}
	}

	public class Font : Object { }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
		public float length;

		public AnimatorStateInfo(float normalizedTime, float length) { this.normalizedTime = normalizedTime; this.length = length; }
	}

	public class AnimationClip : Object { }

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public class Animator : Behaviour
	{
		/// <summary>What GetCurrentAnimatorStateInfo returns (for any layer); set by the host, nothing plays here.</summary>
		public AnimatorStateInfo currentStateInfo;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return currentStateInfo; }
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic { get; set; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }

		public void Play() { isPlaying = true; isPaused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
	}

	public static class GUI
	{
		/// <summary>One DrawTexture call: the rectangle, texture, GUI.color and GUI.matrix in force, and the rectangle's
		/// corners after the matrix (top-left, top-right, bottom-right, bottom-left, in GUI coordinates, y down).</summary>
		public class DrawnTexture
		{
			public Rect position;
			public Texture texture;
			public Color color;
			public Matrix4x4 matrix;
			public Vector2[] corners;
		}

		/// <summary>Every DrawTexture call so far, oldest first; a test or host may clear it.</summary>
		public static readonly List<DrawnTexture> drawnTextures = new List<DrawnTexture>();

		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identityMatrix;

		public static void DrawTexture(Rect position, Texture image)
		{
			Matrix4x4 m = matrix;
			drawnTextures.Add(new DrawnTexture
			{
				position = position, texture = image, color = color, matrix = m,
				corners = new Vector2[]
				{
					m.MultiplyPoint(new Vector3(position.xMin, position.yMin, 0f)), m.MultiplyPoint(new Vector3(position.xMax, position.yMin, 0f)),
					m.MultiplyPoint(new Vector3(position.xMax, position.yMax, 0f)), m.MultiplyPoint(new Vector3(position.xMin, position.yMax, 0f))
				}
			});
		}
	}

	public static class GUIUtility
	{
		/// <summary>Turns GUI.matrix by angle degrees (clockwise on screen, as GUI y points down) around pivotPoint.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
			Matrix4x4 turn = Matrix4x4.Multiply(Matrix4x4.Translate(pivot),
				Matrix4x4.Multiply(Matrix4x4.Rotate(Quaternion.Euler(0f, 0f, angle)), Matrix4x4.Translate(-pivot)));
			GUI.matrix = Matrix4x4.Multiply(turn, GUI.matrix);
		}
	}

	public class Canvas : Behaviour
	{
		/// <summary>The whole screen (a screen-space canvas).</summary>
		public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool blocksRaycasts { get; set; } = true;
		public bool interactable { get; set; } = true;
	}

	public class CanvasRenderer : Component { }

	/// <summary>The Java bridge; there is no Android here, so calls do nothing and return default values.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public struct NetworkPlayer
	{
		public string ipAddress { get { return "127.0.0.1"; } }
	}

	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Environment.OSVersion.Platform + (Environment.Is64BitOperatingSystem ? " (64-bit)" : " (32-bit)"); } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.VersionString; } }

		/// <summary>A stable 40-digit hex id made from the machine and user names.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}

namespace UnityEngine.SocialPlatforms
{
	public struct Range
	{
		public int from;
		public int count;

		public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
	}
}
