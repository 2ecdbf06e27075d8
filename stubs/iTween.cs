// Stand-in for the iTween tweening library: each call adds a tween to the target object that runs over
// game time (or unscaled time with "ignoretimescale"), after its delay, with its easing, then sends
// "oncomplete". Keys are read case-insensitively: x, y, z, position, rotation, amount, islocal, space,
// alpha/a, from, to, time, delay, easetype, name, ignoretimescale, onupdate(target), oncomplete(target).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only nine curves exist in this stub, while iTween's EaseType also has others such as spring,
	/// bounce and punch. An "easetype" name outside these nine makes Enum.Parse throw in Launch.
	/// </summary>
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeOutExpo, easeInOutBack }

	string m_type;
	Hashtable m_args;
	string m_name;
	float m_time, m_delay, m_elapsed, m_done;
	EaseType m_ease;
	bool m_ignoreTimeScale, m_started;
	Vector3 m_from, m_to;
	Quaternion m_fromRotation, m_toRotation;
	float m_fromValue, m_toValue;
	Space m_space;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "moveto", args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "moveby", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotateto", args); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "rotateby", args); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fadeto", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "valueto", args); }

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			if (t.m_name == name)
			{
				t.enabled = false;
				Destroy(t);
			}
	}

	/// <summary>
	/// Keys such as looptype and onstart are never read here, so each tween plays once and only
	/// oncomplete and onupdate are ever sent. iTween itself supports looping and start callbacks.
	/// </summary>
	static void Launch(GameObject target, string type, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.m_type = type;
		t.m_args = args;
		t.m_name = args.ContainsKey("name") ? (string)args["name"] : null;
		t.m_time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.m_delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		t.m_ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		t.m_ease = EaseType.easeOutExpo;
		if (args.ContainsKey("easetype"))
		{
			object e = args["easetype"];
			t.m_ease = e is EaseType ? (EaseType)e : (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true);
		}
		object space = args.ContainsKey("space") ? args["space"] : null;
		t.m_space = space is Space ? (Space)space : space != null && space.ToString().ToLowerInvariant() == "world" ? Space.World
			: type == "rotateby" || type == "moveby" ? Space.Self : Space.World;
	}

	float Arg(string key, float fallback)
	{
		return m_args.ContainsKey(key) ? Convert.ToSingle(m_args[key]) : fallback;
	}

	Vector3 Axes(Vector3 fallback)
	{
		return new Vector3(Arg("x", fallback.x), Arg("y", fallback.y), Arg("z", fallback.z));
	}

	void Begin()
	{
		m_started = true;
		bool local = m_args.ContainsKey("islocal") && (bool)m_args["islocal"];
		switch (m_type)
		{
			case "moveto":
				m_from = local ? transform.localPosition : transform.position;
				m_to = m_args.ContainsKey("position") ? (Vector3)m_args["position"] : Axes(m_from);
				break;
			case "moveby":
				m_from = transform.position;
				Vector3 amount = m_args.ContainsKey("amount") ? (Vector3)m_args["amount"] : Axes(Vector3.zero);
				m_to = m_from + (m_space == Space.Self ? transform.rotation * amount : amount);
				break;
			case "rotateto":
				m_fromRotation = local ? transform.localRotation : transform.rotation;
				m_toRotation = Quaternion.Euler(m_args.ContainsKey("rotation") ? (Vector3)m_args["rotation"] : Axes(m_fromRotation.eulerAngles));
				break;
			case "rotateby":
				m_to = (m_args.ContainsKey("amount") ? (Vector3)m_args["amount"] : Axes(Vector3.zero)) * 360f;
				break;
			case "fadeto":
				m_toValue = Arg("alpha", Arg("a", 0f));
				Renderer r = GetComponentInTree();
				m_fromValue = r != null && r.material != null ? r.material.color.a : 1f;
				break;
			case "valueto":
				m_fromValue = Arg("from", 0f);
				m_toValue = Arg("to", 1f);
				break;
		}
	}

	Renderer GetComponentInTree()
	{
		foreach (Transform t in Tree(transform))
			if (t.GetComponent<Renderer>() != null) return t.GetComponent<Renderer>();
		return null;
	}

	static System.Collections.Generic.IEnumerable<Transform> Tree(Transform root)
	{
		yield return root;
		foreach (Transform child in root)
			foreach (Transform t in Tree(child)) yield return t;
	}

	void Update()
	{
		float dt = m_ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (m_delay > 0)
		{
			m_delay -= dt;
			if (m_delay > 0) return;
			dt = -m_delay;
		}
		if (!m_started) Begin();
		m_elapsed += dt;
		float f = m_time <= 0 ? 1f : Mathf.Clamp01(m_elapsed / m_time);
		Apply(Ease(f));
		if (f >= 1f)
		{
			Destroy(this);
			Send("oncomplete", "oncompletetarget", null);
		}
	}

	void Apply(float e)
	{
		bool local = m_args.ContainsKey("islocal") && (bool)m_args["islocal"];
		switch (m_type)
		{
			case "moveto":
				Vector3 p = m_from + (m_to - m_from) * e;
				if (local) transform.localPosition = p; else transform.position = p;
				break;
			case "moveby":
				transform.position = m_from + (m_to - m_from) * e;
				break;
			case "rotateto":
				Quaternion q = Quaternion.Slerp(m_fromRotation, m_toRotation, e);
				if (e >= 1f) q = m_toRotation;
				if (local) transform.localRotation = q; else transform.rotation = q;
				break;
			case "rotateby":
				transform.Rotate(m_to * (e - m_done), m_space);
				m_done = e;
				break;
			case "fadeto":
				foreach (Transform t in Tree(transform))
				{
					Renderer r = t.GetComponent<Renderer>();
					if (r == null || r.material == null) continue;
					Color c = r.material.color;
					c.a = m_fromValue + (m_toValue - m_fromValue) * e;
					r.material.color = c;
				}
				break;
			case "valueto":
				Send("onupdate", "onupdatetarget", m_fromValue + (m_toValue - m_fromValue) * e);
				break;
		}
	}

	void Send(string key, string targetKey, object value)
	{
		if (!m_args.ContainsKey(key)) return;
		GameObject target = m_args.ContainsKey(targetKey) ? (GameObject)m_args[targetKey] : gameObject;
		if (value == null) target.SendMessage((string)m_args[key]);
		else target.SendMessage((string)m_args[key], value);
	}

	float Ease(float t)
	{
		switch (m_ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return -t * (t - 2);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return (t - 1) * (t - 1) * (t - 1) + 1;
			case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
			case EaseType.easeInOutBack:
				const float s = 1.70158f * 1.525f;
				return t < 0.5f ? 2 * t * t * ((s + 1) * 2 * t - s) : 1 + 2 * (t - 1) * (t - 1) * ((s + 1) * 2 * (t - 1) + s);
			default: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
		}
	}
}
