// Stand-in for the Unity engine's player loop, driven by the host: scene loading through the host's
// scene builders, the life cycle of each object (Awake, OnEnable, Start, Update, coroutines,
// LateUpdate, OnGUI, OnDisable, OnDestroy), deferred Destroy, simulated time and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances time by exactly 1/60 s here, so Time.time and frame counts follow
		/// one another exactly; Unity instead measures each frame's real duration, so its frame
		/// time varies.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		static List<GameObject> s_objects = new List<GameObject>();
		static List<MonoBehaviour> s_monos = new List<MonoBehaviour>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<Object> s_destroyQueue = new List<Object>();
		static List<KeyValuePair<float, Object>> s_timedDestroy = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static int s_prefabDepth;
		static List<GameObject> s_loading;
		static string s_pendingScene;
		static bool s_endOfFrame;

		/// <summary>Frames run since the engine started.</summary>
		public static int Frame { get; private set; }
		public static string SceneName { get; private set; }
		public static string DataPath { get; private set; }
		public static SystemLanguage Language { get; private set; }
		public static bool QuitRequested { get; internal set; }
		/// <summary>The host's scene builders, by scene name: each makes the objects of its scene.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Prefabs and other assets the host registers for Resources.Load, by path.</summary>
		public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		/// <summary>Every line logged since the engine started.</summary>
		public static readonly List<string> Log = new List<string>();
		public static event Action<string> Logged;

		/// <summary>Starts the engine afresh: no objects, time 0, PlayerPrefs read from dataPath.</summary>
		public static void Reset(string dataPath, SystemLanguage language)
		{
			foreach (GameObject go in s_objects) MarkDestroyed(go);
			s_objects = new List<GameObject>();
			s_monos = new List<MonoBehaviour>();
			s_coroutines = new List<Coroutine>();
			s_destroyQueue = new List<Object>();
			s_timedDestroy = new List<KeyValuePair<float, Object>>();
			s_prefabDepth = 0;
			s_loading = null;
			s_pendingScene = null;
			Frame = 0;
			SceneName = null;
			QuitRequested = false;
			Scenes.Clear();
			Assets.Clear();
			Log.Clear();
			Logged = null;
			DataPath = System.IO.Path.GetFullPath(dataPath);
			System.IO.Directory.CreateDirectory(DataPath);
			Language = language;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Resources.Reset();
			// Random is seeded with 1 on each Reset, so a run repeats the same random sequence.
			// Unity seeds its Random differently at each start.
			Random.s_random = new System.Random(1);
			PlayerPrefs.Load();
		}

		public static void Write(string line)
		{
			Log.Add(line);
			if (Logged != null) Logged(line);
		}

		/// <summary>Builds a prefab: the objects made inside build are templates, outside every scene.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			s_prefabDepth++;
			try { return build(); }
			finally { s_prefabDepth--; }
		}

		public static IEnumerable<GameObject> Objects { get { return LiveObjects(); } }

		internal static List<GameObject> LiveObjects()
		{
			var list = new List<GameObject>(s_objects.Count);
			foreach (GameObject go in s_objects) if (!go.m_destroyed) list.Add(go);
			return list;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		// ---- registration and life cycle ----

		internal static void Register(GameObject go)
		{
			if (s_prefabDepth > 0) { go.m_isPrefab = true; return; }
			go.m_live = true;
			s_objects.Add(go);
			if (s_loading != null) s_loading.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			GameObject go = c.gameObject;
			if (!go.m_live) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			s_monos.Add(mb);
			if (s_loading == null && go.activeInHierarchy) AwakeAndEnable(mb);
		}

		internal static void Instantiated(GameObject root)
		{
			var tree = new List<GameObject>();
			Collect(root, tree);
			foreach (GameObject go in tree)
			{
				if (s_prefabDepth > 0) { go.m_isPrefab = true; continue; }
				go.m_live = true;
				s_objects.Add(go);
				if (s_loading != null) s_loading.Add(go);
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour) s_monos.Add((MonoBehaviour)c);
			}
			if (s_prefabDepth > 0 || s_loading != null) return;
			foreach (GameObject go in tree)
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components.ToList())
						if (c is MonoBehaviour) AwakeAndEnable((MonoBehaviour)c);
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform t in go.transform.m_children) Collect(t.gameObject, into);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (!go.m_live || s_loading != null) return;
			var tree = new List<GameObject>();
			CollectActive(go, tree, true);
			foreach (GameObject g in tree)
				foreach (Component c in g.m_components.ToList())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_destroyed) continue;
					if (active) AwakeAndEnable(mb);
					else
					{
						Disable(mb);
						StopCoroutines(mb, co => true);
					}
				}
		}

		static void CollectActive(GameObject go, List<GameObject> into, bool root)
		{
			if (!root && !go.m_activeSelf) return;
			into.Add(go);
			foreach (Transform t in go.transform.m_children.ToList()) CollectActive(t.gameObject, into, false);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_awoken || !mb.gameObject.m_live || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) Enable(mb); else Disable(mb);
		}

		static void AwakeAndEnable(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
		}

		static void Enable(MonoBehaviour mb)
		{
			if (mb.m_onEnabled) return;
			mb.m_onEnabled = true;
			Call(mb, "OnEnable");
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_onEnabled) return;
			mb.m_onEnabled = false;
			Call(mb, "OnDisable");
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethod) { found = m; break; }
				if (found != null) break;
			}
			s_methods[key] = found;
			return found;
		}

		static bool Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return false;
			Invoke(mb, m, null, name);
			return true;
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args, string name)
		{
			object r;
			try { r = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); return; }
			catch (ArgumentException e) { LogException(e); return; }
			if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, name);
		}

		internal static void LogException(Exception e)
		{
			string trace = string.Join(" | ", (e.StackTrace ?? "").Split('\n').Take(4).Select(s => s.Trim()));
			Write("[exception] " + e.GetType().Name + ": " + e.Message + " at " + trace);
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
		{
			if (!go.m_live || go.m_destroyed || !go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.m_components.ToList())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed) continue;
				MethodInfo m = hasValue ? FindMethod(mb.GetType(), name, 1) : null;
				if (m != null && (value == null || IsArgument(m, value)))
				{
					Invoke(mb, m, new object[] { value }, name);
					received = true;
					continue;
				}
				m = FindMethod(mb.GetType(), name, 0);
				if (m != null)
				{
					Invoke(mb, m, null, name);
					received = true;
				}
			}
			if (!received) Write("[error] SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		static bool IsArgument(MethodInfo m, object value)
		{
			Type p = m.GetParameters()[0].ParameterType;
			return p.IsInstanceOfType(value) || (p.IsPrimitive && value.GetType().IsPrimitive);
		}

		/// <summary>Sends a message to every active script, as Unity does for application events and service callbacks.</summary>
		public static void Broadcast(string name, object value) { Broadcast(name, new[] { value }); }
		public static void Broadcast(string name) { Broadcast(name, (object[])null); }

		static void Broadcast(string name, object[] args)
		{
			foreach (MonoBehaviour mb in s_monos.ToList())
			{
				if (mb.m_destroyed || !mb.gameObject.activeInHierarchy || !mb.m_awoken) continue;
				MethodInfo m = FindMethod(mb.GetType(), name, args == null ? 0 : 1);
				if (m != null) Invoke(mb, m, args, name);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { m_owner = mb, m_name = name, m_root = routine };
			if (routine == null) { co.m_done = true; return co; }
			if (!mb.gameObject.activeInHierarchy)
			{
				Write("[error] Coroutine '" + (name ?? routine.GetType().Name) + "' couldn't be started because the game object '" + mb.name + "' is inactive!");
				co.m_done = true;
				return co;
			}
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static Coroutine StartCoroutineByName(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, hasValue ? 1 : 0) ?? FindMethod(mb.GetType(), name, hasValue ? 0 : 1);
			if (m == null)
			{
				Write("[error] Coroutine '" + name + "' couldn't be started! (" + mb.name + ")");
				return new Coroutine { m_done = true };
			}
			Type p = m.GetParameters().Length == 1 ? m.GetParameters()[0].ParameterType : null;
			object[] args = p == null ? null : new object[] { p.IsPrimitive && value != null && value.GetType().IsPrimitive ? Convert.ChangeType(value, p) : value };
			object r;
			try { r = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); return new Coroutine { m_done = true }; }
			if (r is IEnumerator) return StartCoroutine(mb, (IEnumerator)r, name);
			return new Coroutine { m_done = true, m_name = name };
		}

		internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in s_coroutines)
				if (co.m_owner == (object)mb && !co.m_done && which(co)) co.m_done = true;
		}

		static void Resume(Coroutine co)
		{
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					LogException(e);
					co.m_done = true;
					return;
				}
				if (co.m_done) return;
				if (!moved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) co.m_done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.m_stack.Push((IEnumerator)y); continue; }
				co.m_wait = y;
				co.m_waitFrame = s_endOfFrame && y is WaitForEndOfFrame ? Frame + 1 : Frame;
				if (y is WaitForSeconds) co.m_resumeTime = Time.time + ((WaitForSeconds)y).m_seconds;
				return;
			}
		}

		static bool Alive(Coroutine co)
		{
			if (co.m_done) return false;
			MonoBehaviour mb = co.m_owner;
			if (mb.m_destroyed || !mb.gameObject.activeInHierarchy) { co.m_done = true; return false; }
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToList())
			{
				if (!Alive(co)) continue;
				object w = co.m_wait;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame && Frame >= co.m_waitFrame;
				else if (endOfFrame) ready = false;
				else if (w is WaitForSeconds) ready = Frame > co.m_waitFrame && Time.time >= co.m_resumeTime;
				else if (w is Coroutine) ready = ((Coroutine)w).m_done && Frame > co.m_waitFrame;
				else ready = Frame > co.m_waitFrame;
				if (ready) Resume(co);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t > 0) s_timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
			else if (!s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj);
		}

		static void ProcessDestroys()
		{
			foreach (var due in s_timedDestroy.Where(p => Time.time >= p.Key).ToList())
			{
				s_timedDestroy.Remove(due);
				ScheduleDestroy(due.Value, 0);
			}
			while (s_destroyQueue.Count > 0)
			{
				Object obj = s_destroyQueue[0];
				s_destroyQueue.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy && go.m_live)
				{
					var tree = new List<GameObject>();
					CollectActive(go, tree, true);
					foreach (GameObject g in tree)
						foreach (Component c in g.m_components.ToList())
							if (c is MonoBehaviour) Disable((MonoBehaviour)c);
				}
				var all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.m_components.ToList())
						if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken && !c.m_destroyed) Call((MonoBehaviour)c, "OnDestroy");
				go.transform.SetParentLocal(null);
				MarkDestroyed(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null && !(comp is Transform))
			{
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					Disable(mb);
					if (mb.m_awoken) Call(mb, "OnDestroy");
				}
				comp.gameObject.m_components.Remove(comp);
			}
			obj.m_destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_destroyed = true;
			foreach (Component c in go.m_components) c.m_destroyed = true;
			foreach (Transform t in go.transform.m_children) MarkDestroyed(t.gameObject);
		}

		// ---- scenes ----

		internal static void RequestScene(string name) { s_pendingScene = name; }

		/// <summary>Loads a scene at once: every object not kept with DontDestroyOnLoad goes, then the builder runs.</summary>
		public static void LoadScene(string name)
		{
			s_pendingScene = null;
			foreach (GameObject go in LiveObjects())
				if (go.transform.m_parent == null && !go.m_dontDestroy) DestroyNow(go);
			s_objects.RemoveAll(g => g.m_destroyed);
			s_monos.RemoveAll(m => m.m_destroyed);
			SceneName = name;
			Action build;
			if (!Scenes.TryGetValue(name, out build))
			{
				Write("[scene] " + name + " has no builder yet: the scene is empty");
				return;
			}
			Write("[scene] " + name);
			s_loading = new List<GameObject>();
			List<GameObject> loaded = s_loading;
			try { build(); }
			finally { s_loading = null; }
			foreach (GameObject go in loaded)
				if (go.m_live && !go.m_destroyed && go.activeInHierarchy)
					foreach (Component c in go.m_components.ToList())
						if (c is MonoBehaviour && !c.m_destroyed) AwakeAndEnable((MonoBehaviour)c);
			ProcessDestroys();
		}

		// ---- the frame ----

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Step()
		{
			// What was destroyed between frames (by a host command such as a click) goes before this frame,
			// as if at the end of the frame it was asked in.
			ProcessDestroys();
			Frame++;
			Time.Advance(FrameTime);
			Input.NextFrame();
			Physics.Step(LiveObjects());
			foreach (MonoBehaviour mb in s_monos.ToList())
				if (Runs(mb) && !mb.m_started)
				{
					mb.m_started = true;
					Call(mb, "Start");
				}
			foreach (MonoBehaviour mb in s_monos.ToList())
				if (Runs(mb) && mb.m_started) Call(mb, "Update");
			RunCoroutines(false);
			foreach (MonoBehaviour mb in s_monos.ToList())
				if (Runs(mb) && mb.m_started) Call(mb, "LateUpdate");
			GUI.BeginFrame();
			// OnGUI is called once per frame here. Unity calls it several times a frame, once for
			// each GUI event such as layout and repaint, so code there that counts or changes
			// state runs once a frame in this stub.
			foreach (MonoBehaviour mb in s_monos.ToList())
				if (Runs(mb) && mb.m_started) Call(mb, "OnGUI");
			s_endOfFrame = true;
			RunCoroutines(true);
			s_endOfFrame = false;
			ProcessDestroys();
			s_objects.RemoveAll(g => g.m_destroyed);
			s_monos.RemoveAll(m => m.m_destroyed);
			if (s_pendingScene != null) LoadScene(s_pendingScene);
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.enabled && mb.m_awoken && mb.gameObject.activeInHierarchy;
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !QuitRequested; i++) Step();
		}

		/// <summary>Runs frames for the given seconds (frames of 1/60 s, whatever the time scale).</summary>
		public static void RunSeconds(float seconds)
		{
			RunFrames((int)Math.Round(seconds / FrameTime));
		}
	}
}
