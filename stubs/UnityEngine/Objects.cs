// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour. A destroyed
// object compares equal to null; GameObject.Find sees active objects only; Instantiate deep-copies an
// object tree with its components, re-pointing references inside the copied tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal readonly int m_id = ++s_nextId;
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }
		public int GetInstanceID() { return m_id; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null || obj.m_destroyed) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static Object Instantiate(Object original)
		{
			if ((object)original == null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original, position, rotation);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			}
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.m_dontDestroy = true;
		}

		public static implicit operator bool(Object exists) { return (object)exists != null && !exists.m_destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = (object)x == null || x.m_destroyed, yn = (object)y == null || y.m_destroyed;
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && m_destroyed; }
		public override int GetHashCode() { return m_id; }
		/// <summary>
		/// In this stub the type is printed by its short name, such as "Player (GameObject)",
		/// whereas Unity prints the full name, such as "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_dontDestroy;
		internal bool m_isPrefab;
		internal bool m_live;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			base.name = name;
			AddInternal(new Transform());
			if (register) Engine.Register(this);
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// This stub's setter takes any string, whereas Unity throws a UnityException when the tag
		/// is not defined in the project's tag list.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }
		/// <summary>
		/// This stub stores any int, whereas Unity rejects a layer outside 0 to 31 and logs an
		/// error.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_parent)
					if (!t.gameObject.m_activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			bool now = activeInHierarchy;
			if (was != now) Engine.ActiveChanged(this, now);
		}

		internal Component AddInternal(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component
		{
			return m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray();
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				if ((c.GetType().Name == type || c.GetType().FullName == type) && !c.m_destroyed) return c;
			return null;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null)
			{
				Debug.Log("[error] AddComponent: no script named " + className);
				return null;
			}
			return AddComponent(t);
		}
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) || type == typeof(Transform))
				return transform.BecomeRect();
			Component c = (Component)Activator.CreateInstance(type, true);
			AddInternal(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true); }

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.activeInHierarchy && go.MatchesPath(name)) return go;
			return null;
		}
		bool MatchesPath(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			Transform t = transform;
			for (int i = parts.Length - 1; i >= 0; i--, t = t.m_parent)
				if (t == null || t.gameObject.name != parts[i]) return false;
			return !path.StartsWith("/") || t == null;
		}
		/// <summary>
		/// For a tag that is not defined, these lookups give null or an empty array in this stub,
		/// whereas Unity throws a UnityException.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.activeInHierarchy && go.m_tag == tag) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.LiveObjects().Where(go => go.activeInHierarchy && go.m_tag == tag).ToArray();
		}

		// Unity 4 shortcut properties
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		// Unity 4 shortcut properties (removed in Unity 5)
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public Animation animation { get { return m_gameObject.animation; } }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	// Instantiate: a deep copy of the object tree, references inside the tree re-pointed to the copies.
	static class Cloner
	{
		public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null) return CloneAsset(original);
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(srcRoot, null, map);
			root.name = srcRoot.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			Engine.Instantiated(root);
			return map[original];
		}

		static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			foreach (FieldInfo f in AllFields(original.GetType()))
				if (f.Name != "m_id") f.SetValue(copy, f.GetValue(original));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_activeSelf = src.m_activeSelf;
			map[src] = go;
			Transform st = src.transform;
			if (st is RectTransform) go.transform.BecomeRect();
			map[st] = go.transform;
			go.transform.SetParentLocal(parent);
			go.transform.m_localPosition = st.m_localPosition;
			go.transform.m_localRotation = st.m_localRotation;
			go.transform.m_localScale = st.m_localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.AddInternal(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.m_children.ToList())
				if (!child.gameObject.m_destroyed) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		internal static IEnumerable<FieldInfo> AllFields(Type t)
		{
			for (; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Transform) return;
			foreach (FieldInfo f in AllFields(src.GetType()))
			{
				if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || f.DeclaringType == typeof(Component)) continue;
				if (f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour)) { if (f.Name != "m_enabled") continue; }
				else if (!IsEngineType(f.DeclaringType) && !IsSerialized(f)) continue;
				f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized) return false;
			if (f.IsPublic) return true;
			return f.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField");
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || depth > 8) return v;
			Object uo = v as Object;
			if ((object)uo != null) { Object m; return map.TryGetValue(uo, out m) ? m : v; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
			if (v is Array)
			{
				Array a = (Array)v;
				Array b = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList a = (IList)v, b = (IList)Activator.CreateInstance(t);
				foreach (object e in a) b.Add(CopyValue(e, map, depth + 1));
				return b;
			}
			if (t.IsSerializable && !IsEngineType(t) && t.Assembly != typeof(string).Assembly)
			{
				object copy = t.IsValueType ? v : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
				return copy;
			}
			// A value of any other type, such as a Dictionary or a class without [Serializable],
			// ends up shared by reference between the original and the copy in this stub, whereas
			// Unity does not serialize such fields, so its copy keeps whatever the field's
			// initializer or constructor set.
			return v;
		}
	}
}
