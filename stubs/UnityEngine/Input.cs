// Stand-in for the Unity engine's input on a phone: one finger, fed by the host one state a frame, seen
// as touch 0 (Began, Moved, Stationary, Ended), as mouse button 0 with mousePosition, and as IMGUI
// clicks (GUI.Button is true in the frame the finger lifts inside the rect it also went down in).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		internal TouchPhase m_phase;
		internal Vector2 m_position;
		public TouchPhase phase { get { return m_phase; } }
		public Vector2 position { get { return m_position; } }
		public int fingerId { get { return 0; } }
	}

	public static class Input
	{
		static readonly Queue<Touch> s_queue = new Queue<Touch>();
		static bool s_touching;
		static Touch s_touch;
		static Vector2 s_mouse, s_downAt;

		internal static void Reset()
		{
			s_queue.Clear();
			s_touching = false;
			s_mouse = new Vector2(0, 0);
		}

		/// <summary>Queues one frame of the finger: the host feeds a tap or a swipe as a run of these.</summary>
		public static void QueueFinger(TouchPhase phase, Vector2 position)
		{
			s_queue.Enqueue(new Touch { m_phase = phase, m_position = position });
		}
		public static bool FingerPending { get { return s_queue.Count > 0; } }

		internal static void NextFrame()
		{
			s_touching = s_queue.Count > 0;
			if (!s_touching) return;
			s_touch = s_queue.Dequeue();
			s_mouse = s_touch.m_position;
			if (s_touch.m_phase == TouchPhase.Began) s_downAt = s_mouse;
		}

		public static Vector3 mousePosition { get { return new Vector3(s_mouse.x, s_mouse.y, 0); } }
		public static int touchCount { get { return s_touching ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (!s_touching || index != 0) throw new System.ArgumentException("Index out of bounds.");
			return s_touch;
		}
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_touching && s_touch.m_phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_touching && s_touch.m_phase == TouchPhase.Ended; }
		public static bool GetMouseButton(int button) { return button == 0 && s_touching; }
		// There is no keyboard on the phone.
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }

		// IMGUI coordinates: origin at the top left.
		internal static bool ClickedIn(Rect r)
		{
			if (!s_touching || s_touch.m_phase != TouchPhase.Ended) return false;
			return r.Contains(new Vector2(s_mouse.x, Screen.height - s_mouse.y)) && r.Contains(new Vector2(s_downAt.x, Screen.height - s_downAt.y));
		}
	}

	public sealed class GUISkin : Object { }

	public static class GUI
	{
		/// <summary>The IMGUI buttons drawn in the last frame, with their rects and labels (for the host's `show`).</summary>
		public static readonly List<KeyValuePair<Rect, string>> Drawn = new List<KeyValuePair<Rect, string>>();
		internal static void BeginFrame() { Drawn.Clear(); }
		public static Color color { get; set; } = Color.white;
		public static GUISkin skin { get; set; }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, string text)
		{
			Drawn.Add(new KeyValuePair<Rect, string>(position, text));
			return Input.ClickedIn(position);
		}
		public static bool Button(Rect position, Texture image)
		{
			Drawn.Add(new KeyValuePair<Rect, string>(position, image == null ? "" : "[" + image.name + "]"));
			return Input.ClickedIn(position);
		}
	}
}
