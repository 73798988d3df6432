// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour with its messages and coroutines, Transform, and the frame loop (EngineLoop) that
// the player drives one frame at a time. Written from the engine's documented behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool isDestroyed;
		private string objectName = "";

		public string name
		{
			get { return GetObjectName(); }
			set { SetObjectName(value); }
		}

		internal virtual string GetObjectName() { return objectName; }
		internal virtual void SetObjectName(string value) { objectName = value; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && isDestroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { if (!IsNull(obj)) EngineLoop.destroyQueue.Add(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			// DontDestroyOnLoad here marks the root of whatever object is passed, so a child or a
			// component on a child keeps its whole root alive. Unity honours it only for root
			// GameObjects and components on them, and for a child it logs a warning instead.
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.Root().gameObject.dontDestroyOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return EngineLoop.Clone(original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = EngineLoop.Clone(original);
			Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in EngineLoop.LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t) return t;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		internal override string GetObjectName() { return owner != null ? owner.name : base.GetObjectName(); }
		internal override void SetObjectName(string value) { if (owner != null) owner.name = value; else base.SetObjectName(value); }

		/// <summary>UI components need a RectTransform on their object (Unity's RequireComponent).</summary>
		internal virtual bool NeedsRectTransform { get { return false; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// In this stub this is a plain flag: changing it sends no OnEnable or OnDisable, which
		/// Unity sends when a behaviour on an active object is switched on or off.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal Coroutine waitFor;
		internal WWW waitWWW;
		internal int resumeFrame;
		internal List<Coroutine> waiters = new List<Coroutine>();
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { routine = routine, owner = this };
			EngineLoop.coroutines.Add(co);
			EngineLoop.Step(co);
			return co;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool dontDestroyOnLoad;
		internal bool isPrefab;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			var t = new Transform();
			t.owner = this;
			components.Add(t);
			if (EngineLoop.buildingPrefab) isPrefab = true;
			else EngineLoop.Register(this);
		}

		/// <summary>
		/// Any string is accepted as a tag in this stub. Unity throws when a tag that isn't defined
		/// in the project's tag list is assigned or searched for.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				if (isDestroyed || !active) return false;
				Transform p = transform.parent;
				return p == null ? !isPrefab : p.gameObject.activeInHierarchy;
			}
		}

		internal bool InPrefab { get { return transform.Root().gameObject.isPrefab; } }

		/// <summary>
		/// Here activation only runs Awake for components that haven't had it yet. Unity also sends
		/// OnEnable or OnDisable to enabled behaviours when the object becomes active or inactive
		/// in the hierarchy, and this stub never sends them.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (activeInHierarchy) EngineLoop.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c;
			if (type == typeof(Transform)) return transform;
			if (typeof(RectTransform).IsAssignableFrom(type)) { c = transform as RectTransform ?? ReplaceTransform(); return c; }
			c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			if (c.NeedsRectTransform && !(transform is RectTransform)) ReplaceTransform();
			components.Add(c);
			if (activeInHierarchy) EngineLoop.Awake(c);
			return c;
		}

		RectTransform ReplaceTransform()
		{
			Transform old = transform;
			var rt = new RectTransform();
			rt.owner = this;
			rt.CopyFrom(old);
			components[0] = rt;
			return rt;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.isDestroyed && c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => !c.isDestroyed).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list)
		{
			if (!go.activeInHierarchy && !go.InPrefab) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		/// <summary>
		/// The stub compares the whole name only. Unity's GameObject.Find treats a name containing
		/// '/' as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return EngineLoop.LiveObjects().FirstOrDefault(go => go.activeInHierarchy && go.name == name);
		}

		/// <summary>
		/// An undefined tag simply finds nothing here, while Unity throws for it.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			return EngineLoop.LiveObjects().FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 localPositionValue = Vector3.zero;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3 localScaleValue = Vector3.one;

		internal virtual void CopyFrom(Transform old)
		{
			parentTransform = old.parentTransform;
			children = old.children;
			foreach (Transform c in children) c.parentTransform = this;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
			localRotationValue = old.localRotationValue;
			localScaleValue = old.localScaleValue;
			localPosition = old.localPosition;
		}

		internal Transform Root() { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; }

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public virtual Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Mul(parentTransform.lossyScale, localScale); }
		}

		static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }

		internal Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Mul(localScale, point);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			return Div(Inverse(localRotation) * (p - localPosition), localScale);
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 worldPos = position, scale = lossyScale;
			Quaternion worldRot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				rotation = worldRot;
				localScale = newParent == null ? scale : Div(scale, newParent.lossyScale);
				position = worldPos;
			}
			if (!wasActive && gameObject.activeInHierarchy) EngineLoop.AwakeTree(gameObject);
		}

		public Transform FindChild(string childName)
		{
			Transform t = this;
			foreach (string part in childName.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void SetAsLastSibling()
		{
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Add(this);
		}

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray()) child.SetParent(null);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	/// <summary>
	/// The stand-in's frame loop and the entry points through which the player drives it.
	/// </summary>
	public static class EngineLoop
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool buildingPrefab;
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static string pendingScene;
		internal static string activeScene = "";
		internal static bool quitRequested;
		static float fixedTimeAccumulator;

		internal static int FrameCount { get; private set; }
		public static bool Quit { get; private set; }

		/// <summary>Receives every Debug.Log line and error; the player prints them.</summary>
		public static Action<string, bool> LogHandler = (message, error) => Console.WriteLine(message);

		public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }

		/// <summary>Objects made inside build are prefabs: kept out of the scene, never awake, copied with Instantiate.</summary>
		public static GameObject BuildPrefab(Func<GameObject> build)
		{
			buildingPrefab = true;
			try { return build(); } finally { buildingPrefab = false; }
		}

		/// <summary>Drops every object and coroutine without messages, and clears time, input and scene.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) { go.isDestroyed = true; foreach (Component c in go.components) c.isDestroyed = true; }
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear();
			pendingScene = null; activeScene = ""; quitRequested = false; Quit = false; FrameCount = 0; fixedTimeAccumulator = 0;
			Time.Reset();
			Input.Clear();
		}

		/// <summary>Loads a scene at once, as the player does at its start.</summary>
		public static void LoadScene(string name)
		{
			pendingScene = name;
			ApplySceneLoad();
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static IEnumerable<GameObject> LiveObjects()
		{
			return objects.Where(go => !go.isDestroyed).ToList();
		}

		internal static void Invoke(Component c, string message, params object[] args)
		{
			MethodInfo m = FindMessage(c.GetType(), message);
			if (m == null) return;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		internal static void LogException(Exception e) { LogHandler(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, true); }

		static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo FindMessage(Type type, string name)
		{
			if (messageCache.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && !mi.IsGenericMethod);
				if (found != null) break;
			}
			messageCache[(type, name)] = found;
			return found;
		}

		internal static void Awake(Component c)
		{
			if (c.awoken || c.isDestroyed) return;
			c.awoken = true;
			if (c is MonoBehaviour) Invoke(c, "Awake");
		}

		internal static void AwakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Awake(c);
			foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && mb.enabled && !mb.isDestroyed) list.Add(mb);
			return list;
		}

		static bool Alive(MonoBehaviour mb) { return !mb.isDestroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		/// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, then destroys, scene load and quit.</summary>
		public static void RunFrame()
		{
			if (Quit) return;
			FrameCount++;
			Time.Advance();
			List<MonoBehaviour> pending;
			while ((pending = Behaviours().Where(mb => !mb.started).ToList()).Count > 0)
				foreach (MonoBehaviour mb in pending)
					if (!mb.started && Alive(mb)) { mb.started = true; Invoke(mb, "Start"); }
			fixedTimeAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0 && fixedTimeAccumulator >= Time.fixedDeltaTime)
			{
				fixedTimeAccumulator -= Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in Behaviours())
				{
					// A script made in an earlier step of this frame gets its Start before its first FixedUpdate.
					if (!mb.started && Alive(mb)) { mb.started = true; Invoke(mb, "Start"); }
					if (Alive(mb)) Invoke(mb, "FixedUpdate");
				}
			}
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Alive(mb)) Invoke(mb, "Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.resumeFrame <= FrameCount && co.waitFor == null && (co.waitWWW == null || co.waitWWW.isDone)) Step(co);
			coroutines.RemoveAll(co => co.done);
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Alive(mb)) Invoke(mb, "LateUpdate");
			EndOfFrame();
			Input.Clear();
		}

		internal static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			if (pendingScene != null) ApplySceneLoad();
			if (quitRequested && !Quit)
			{
				foreach (MonoBehaviour mb in Behaviours()) Invoke(mb, "OnApplicationQuit");
				Quit = true;
			}
		}

		static void ApplySceneLoad()
		{
			string name = pendingScene;
			pendingScene = null;
			// The stub destroys the current scene's objects before it looks up the builder, so a
			// name with no builder leaves an empty scene. Unity, given a scene it can't load, logs
			// an error and keeps the current scene.
			foreach (GameObject go in LiveObjects())
				if (go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
			activeScene = name;
			if (!sceneBuilders.TryGetValue(name, out Action builder))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered for it.");
				return;
			}
			try { builder(); } catch (Exception e) { LogException(e); }
		}

		internal static void DestroyNow(Object o)
		{
			if (o.isDestroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && c.awoken && !c.isDestroyed) Invoke(c, "OnDestroy");
				foreach (Component c in go.components) c.isDestroyed = true;
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				go.isDestroyed = true;
				objects.Remove(go);
				foreach (Coroutine co in coroutines) if (co.owner.gameObject == go) co.done = true;
			}
			else if (o is Component c)
			{
				// Destroying a Transform takes its whole GameObject down in this stub. Unity
				// refuses to destroy a Transform component and logs an error saying to destroy the
				// GameObject instead.
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is MonoBehaviour && c.awoken) Invoke(c, "OnDestroy");
				c.isDestroyed = true;
				c.gameObject.components.Remove(c);
				foreach (Coroutine co in coroutines) if (co.owner == c) co.done = true;
			}
			else o.isDestroyed = true;
		}

		internal static void Step(Coroutine co)
		{
			if (co.done) return;
			if (co.owner.isDestroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); return; }
			co.waitFor = null;
			co.waitWWW = null;
			while (true)
			{
				bool more;
				try { more = co.routine.MoveNext(); }
				catch (Exception e) { LogException(e); more = false; }
				if (!more) { Finish(co); return; }
				object current = co.routine.Current;
				if (current is IEnumerator nested) current = co.owner.StartCoroutine(nested);
				if (current is Coroutine inner)
				{
					if (inner.done) continue;
					co.waitFor = inner;
					inner.waiters.Add(co);
					return;
				}
				if (current is WWW www && !www.isDone) co.waitWWW = www;
				co.resumeFrame = FrameCount + 1;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			foreach (Coroutine waiter in co.waiters.ToArray()) if (waiter.waitFor == co) Step(waiter);
			co.waiters.Clear();
		}

		internal static T Clone<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) throw new ArgumentException("Instantiate needs a GameObject or a Component");
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = buildingPrefab;
			buildingPrefab = false;
			GameObject copy;
			try { copy = CloneTree(source, null, map); }
			finally { buildingPrefab = wasBuilding; }
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			// The copied local values stand; a plain root keeps the original's world position.
			if (!(copy.transform is RectTransform)) copy.transform.position = source.transform.position;
			AwakeTree(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.active = source.active;
			go.tag = source.tag;
			map[source] = go;
			if (source.transform is RectTransform) go.AddComponent<RectTransform>();
			map[source.transform] = go.transform;
			if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
			foreach (Component c in source.components.Skip(1))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.owner = go;
				go.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "children" || f.Name == "parentTransform") continue;
					bool serialized = engineType || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly);
					if (serialized) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || depth > 8) return value;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			// Delegate fields that pass the serialized test are copied here, and any invocation
			// whose target is a cloned object is rebound to the clone. Unity's serializer skips
			// plain delegate fields, so Unity's Instantiate doesn't carry them over to the copy.
			if (value is Delegate d)
			{
				Delegate result = null;
				foreach (Delegate part in d.GetInvocationList())
				{
					object target = part.Target is Object to && map.TryGetValue(to, out Object m) ? m : part.Target;
					result = Delegate.Combine(result, target == part.Target ? part : Delegate.CreateDelegate(part.GetType(), target, part.Method));
				}
				return result;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (value is IList list && t.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (t.IsValueType) return value;
			if (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly)
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
				return copy;
			}
			return value;
		}
	}
}
