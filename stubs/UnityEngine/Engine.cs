// Part of the stand-in for the Unity engine (no Unity code copied; written from the callers): the host side (Engine),
// the frame loop, messages, coroutines, Instantiate and Destroy, Time and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<GameObject> assets = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<string> urls = new List<string>();
		static readonly List<string> labels = new List<string>();
		static readonly List<string> guiLabels = new List<string>();
		static bool building, inGui;
		static int running;	// > 0 while the game's code runs (frame, click, level load): objects made then get Awake at once
		internal static int frameCount;
		internal static int pendingLevel = -1;
		internal static bool quit;

		// ---- host API ----

		public static void RegisterLevel(int index, Action build) { levels[index] = build; }

		public static void LoadLevel(int index)
		{
			running++;
			try
			{
				foreach (GameObject go in scene.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.keep) Destroy(go);
				Application.loadedLevel = index;
				building = true;
				try { levels[index](); }
				finally { building = false; }
				Flush();
			}
			finally { running--; }
		}

		public static void Frame(float dt)
		{
			Flush();
			Time.realtime += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.now += Time.deltaTime;
			frameCount++;
			Input.BeginFrame();
			running++;
			try
			{
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.live && !mb.started) { mb.started = true; Send(mb, "Start", null); }
				// FixedUpdate and the physics step run exactly once per frame here, with the
				// frame's scaled delta; Unity runs them zero or more times per frame on a fixed
				// timestep.
				Each("FixedUpdate", null);
				Physics.Step(Time.deltaTime);
				Each("Update", null);
				StepCoroutines();
				Animation.Step(Time.deltaTime);
				inGui = true;
				guiLabels.Clear();
				// OnGUI is sent once per frame here; Unity sends it at least twice per frame, for
				// layout and for repaint, and again for each input event.
				try { Each("OnGUI", null); }
				finally { inGui = false; labels.Clear(); labels.AddRange(guiLabels); }
				if (pendingLevel >= 0)
				{
					int level = pendingLevel;
					pendingLevel = -1;
					LoadLevel(level);
				}
			}
			finally { running--; Input.EndFrame(); }
		}

		public static void SetTouches(params Touch[] touches) { Input.touchList = touches ?? new Touch[0]; }
		public static void PressKey(KeyCode key) { Input.PressKey(key); }

		public static bool Click(GameObject go)
		{
			Flush();
			if (go == null || go.asset || !go.activeFlag) return false;
			GUITexture gt = go.GetComponent<GUITexture>();
			if (gt != null && !gt.enabled) return false;
			running++;
			try { return SendToObject(go, "OnMouseDown", null); }
			finally { running--; }
		}

		public static void MarkAsset(GameObject go)
		{
			if (go.transform.parent == null) assets.Add(go);
			MakeAsset(go);
		}
		static void MakeAsset(GameObject go)
		{
			go.asset = true;
			RemoveRef(scene, go);
			foreach (Component c in go.components)
			{
				if (c.pending) { c.pending = false; RemoveRef(pendingAwake, c); }
				if (c is Behaviour) ((Behaviour)c).live = false;
			}
			foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
		}

		public static string PrefsFile { get { return PlayerPrefs.file; } set { PlayerPrefs.Load(value); } }
		public static bool QuitRequested { get { return quit; } }
		public static List<string> OpenedUrls { get { return urls; } }
		public static List<string> Labels { get { return labels; } }
		public static List<GameObject> SceneObjects { get { return scene; } }

		public static void Reset()
		{
			// scene objects go as when the player ends (OnDisable, OnDestroy); assets just go
			foreach (GameObject go in new List<GameObject>(scene)) Destroy(go);
			foreach (GameObject go in assets) Wipe(go);
			scene.Clear(); assets.Clear(); behaviours.Clear(); pendingAwake.Clear(); coroutines.Clear();
			urls.Clear(); labels.Clear(); guiLabels.Clear();
			PlayerPrefs.Load(null);
			Time.now = Time.realtime = 0.0;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Input.Reset();
			quit = false;
			pendingLevel = -1;
			frameCount = 0;
			Application.platform = RuntimePlatform.Android;
			Application.loadedLevel = 0;
			Physics.Reset();
			Random.Reset();
		}
		static void Wipe(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) Wipe(child.gameObject);
		}

		// ---- objects and components ----

		internal static void Created(GameObject go) { scene.Add(go); }

		// Removes by reference: a destroyed Object equals null, and every other destroyed one.
		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
		}

		static bool Defer { get { return building || running == 0; } }

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			Awaken(new List<Component> { c });
			return c;
		}

		static void Attach(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) behaviours.Add(mb);
		}

		static void Awaken(List<Component> list)
		{
			// Here a component made while a level is built or between frames waits for Flush
			// before it gets Awake and OnEnable; Unity calls Awake at once when AddComponent or
			// Instantiate makes an active object.
			if (Defer)
			{
				foreach (Component c in list) if (!c.go.asset) { c.pending = true; pendingAwake.Add(c); }
			}
			else
				foreach (Component c in list) TryAwake(c);
		}

		// Objects made while a level was built (or by the host between frames) get Awake and OnEnable now, in creation order.
		static void Flush()
		{
			if (pendingAwake.Count == 0) return;
			running++;
			try
			{
				while (pendingAwake.Count > 0)
				{
					Component c = pendingAwake[0];
					pendingAwake.RemoveAt(0);
					c.pending = false;
					TryAwake(c);
				}
			}
			finally { running--; }
		}

		static void TryAwake(Component c)
		{
			if (c.destroyed || c.awakened || c.pending || c.go.asset || c.go.destroyed || !c.go.activeFlag) return;
			c.awakened = true;
			if (c is MonoBehaviour) Call((MonoBehaviour)c, "Awake", null, true);
			if (c is Behaviour) Refresh((Behaviour)c);
		}

		// Sends OnEnable or OnDisable when a behaviour's enabled-and-active state changes.
		internal static void Refresh(Behaviour b)
		{
			if (b.go == null) return;
			bool want = !b.dying && !b.destroyed && b.awakened && b.enabled && b.go.activeFlag && !b.go.asset && !b.go.destroyed;
			if (want == b.live) return;
			b.live = want;
			if (b is MonoBehaviour) Call((MonoBehaviour)b, want ? "OnEnable" : "OnDisable", null, true);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeFlag == value) return;
			go.activeFlag = value;
			if (go.asset) return;
			// Only this object's own components are refreshed. Its children keep their own flags
			// and still get messages and Find results, whereas in Unity deactivating a parent also
			// makes its children inactive in the hierarchy.
			foreach (Component c in go.components.ToArray())
			{
				if (!c.awakened) TryAwake(c);
				else if (c is Behaviour) Refresh((Behaviour)c);
			}
			if (!value)
				foreach (Coroutine co in coroutines) if (co.owner.go == go) co.done = true;
		}

		// At once: OnDisable, then OnDestroy, then the object equals null and leaves the scene.
		internal static void Destroy(Object obj)
		{
			// The object is destroyed during this call here, whereas Unity's Destroy waits until
			// after the current Update loop and only DestroyImmediate acts at once.
			if (obj == null || obj.dying) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> all = new List<GameObject>();
				Tree(go, all);
				List<Component> comps = new List<Component>();
				foreach (GameObject g in all) { g.dying = true; foreach (Component c in g.components) { c.dying = true; comps.Add(c); } }
				Gone(comps);
				foreach (GameObject g in all) { g.destroyed = true; RemoveRef(scene, g); }
				if (go.transform.parentTr != null) RemoveRef(go.transform.parentTr.children, go.transform);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				// Destroying a Transform is ignored without a word here; Unity refuses it too but
				// logs an error.
				if (comp is Transform) return;
				comp.dying = true;
				Gone(new List<Component> { comp });
				RemoveRef(comp.go.components, comp);
				return;
			}
			obj.destroyed = true;
		}
		static void Gone(List<Component> comps)
		{
			foreach (Component c in comps) if (c is Behaviour) Refresh((Behaviour)c);
			foreach (Component c in comps) if (c is MonoBehaviour && c.awakened) Call((MonoBehaviour)c, "OnDestroy", null);
			foreach (Component c in comps)
			{
				c.destroyed = true;
				if (c.pending) { c.pending = false; RemoveRef(pendingAwake, c); }
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				RemoveRef(behaviours, mb);
				foreach (Coroutine co in coroutines) if (co.owner == mb) co.done = true;
			}
		}
		static void Tree(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform t in go.transform.children) Tree(t.gameObject, all);
		}

		internal static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in scene)
			{
				if (!go.activeFlag || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parentTr;
					ok = t != null && t.go.name == parts[i];
				}
				if (ok && (!rooted || t.parentTr == null)) return go;
			}
			return null;
		}

		// ---- messages ----

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		static MethodInfo Method(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
			byName[name] = m;
			return m;
		}

		// Calls a method by name; prints an exception and goes on. startRoutine: an IEnumerator result runs as a coroutine.
		internal static void Call(MonoBehaviour mb, string name, object arg, bool startRoutine = false)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return;
			object result = null;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e) { Console.WriteLine(e); return; }
			if (startRoutine && result is IEnumerator) StartCoroutine(mb, (IEnumerator)result);
		}

		static bool Send(MonoBehaviour mb, string name, object arg)
		{
			if (!mb.live || Method(mb.GetType(), name) == null) return false;
			Call(mb, name, arg, true);
			return true;
		}

		static void Each(string name, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && mb.started) Send(mb, name, arg);
		}

		internal static bool SendToObject(GameObject go, string name, object arg)
		{
			bool any = false;
			if (go.asset) return false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && Send((MonoBehaviour)c, name, arg)) any = true;
			return any;
		}

		internal static void AddLabel(string text) { if (inGui) guiLabels.Add(text); }

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			if (owner.dying || owner.destroyed || !owner.go.activeFlag)
			{
				Console.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.waitFor != null ? !co.waitFor.done : co.waitFrame > frameCount || Time.now < co.waitUntil) continue;
				co.waitFor = null;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; return; }
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Console.WriteLine(ex); co.done = true; return; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = e.Current;
				co.waitUntil = 0.0;
				co.waitFrame = 0;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine) { if (((Coroutine)y).done) continue; co.waitFor = (Coroutine)y; return; }
				if (y is WaitForSeconds) { co.waitUntil = Time.now + ((WaitForSeconds)y).seconds; return; }
				co.waitFrame = frameCount + 1;
				return;
			}
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject root = original as GameObject;
			if (root == null && original is Component) root = ((Component)original).gameObject;
			if (root == null)
			{
				Object o = original.Clone();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneTree(root, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs) { CopyFields(p.Key, p.Value, map); p.Value.AfterCopy(p.Key); }
			copy.name = root.name + "(Clone)";
			copy.transform.localPos = position ?? root.transform.position;
			copy.transform.localRot = rotation ?? root.transform.rotation;
			List<Component> made = new List<Component>();
			foreach (KeyValuePair<Component, Component> p in pairs) made.Add(p.Value);
			Awaken(made);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeFlag = src.activeFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPos = src.transform.localPos;
			go.transform.localRot = src.transform.localRot;
			go.transform.scale = src.transform.scale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in src.transform.children)
			{
				if (child.destroyed) continue;
				GameObject cg = CloneTree(child.gameObject, map, pairs);
				cg.transform.parentTr = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}

		static readonly Assembly engineAssembly = typeof(Engine).Assembly;

		// Fields as Unity serializes them: engine data always; the game's public fields of serializable types.
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType(), typeof(Component)))
				if (Serialized(f, f.DeclaringType.Assembly == engineAssembly))
					f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, 0));
		}

		// The instance fields of a type and its bases below stop.
		static IEnumerable<FieldInfo> Fields(Type type, Type stop)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		// A field Unity serializes: any of the engine's own (engineData), else public of a serializable type.
		static bool Serialized(FieldInfo f, bool engineData)
		{
			// A private field of a game script is never copied by Instantiate here, even one
			// marked SerializeField that Unity would copy.
			if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) return false;
			return engineData || (f.IsPublic && Serializable(f.FieldType));
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.Assembly == engineAssembly) return t.IsValueType;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return IsSerializableData(t);
		}
		static bool IsSerializableData(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType
				&& !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object) { Object c; return map.TryGetValue((Object)v, out c) ? c : v; }
			if (t.IsArray)
			{
				Array a = (Array)v;
				Type et = t.GetElementType();
				Array b = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), et, map, depth), i);
				return b;
			}
			if (v is IList && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = t.GetGenericArguments()[0];
				IList b = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) b.Add(CopyValue(e, et, map, depth));
				return b;
			}
			if (!IsSerializableData(t) || t.Assembly == engineAssembly) return v;
			if (depth >= 7) return null;	// as Unity, serialized data nests 7 deep at most
			object n = t.IsValueType ? v : Activator.CreateInstance(t, true);
			foreach (FieldInfo f in Fields(t, typeof(object)))
				if (Serialized(f, false))
					f.SetValue(n, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
			return n;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal Coroutine waitFor;
		internal double waitUntil;
		internal int waitFrame;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		internal static double now, realtime;	// kept in double, as Unity keeps its clocks

		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)realtime; } }
	}

	public static class Application
	{
		/// <summary>
		/// Here the platform can be set and starts as Android; in Unity it is read-only and reports
		/// the device the player runs on.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static int loadedLevel { get; internal set; }
		// Takes effect at the end of the current frame.
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		/// <summary>
		/// Nothing opens here: the address is printed and kept in OpenedUrls, whereas Unity hands
		/// it to the device's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); Engine.OpenedUrls.Add(url); }
		/// <summary>
		/// This only raises the flag the host reads through QuitRequested, and frames go on; Unity
		/// ends the player.
		/// </summary>
		public static void Quit() { Engine.quit = true; }
	}
}
