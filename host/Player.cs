// The host: starts the engine stand-in at the Title scene, as the game does, and runs the player's
// commands (README lists them). Tests drive the game through this class too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public class Player
	{
		/// <summary>Lines the host printed (the log and the commands' answers) since the start.</summary>
		public readonly List<string> Output = new List<string>();
		readonly Action<string> m_print;
		readonly string m_dataPath;
		readonly SystemLanguage m_language;

		public Player(string dataPath, SystemLanguage language, Action<string> print = null)
		{
			m_dataPath = dataPath;
			m_language = language;
			m_print = print ?? (s => { });
		}

		public bool Quit { get { return Engine.QuitRequested; } }

		void Print(string line)
		{
			Output.Add(line);
			m_print(line);
		}

		/// <summary>Starts the engine afresh and loads the first scene, "Title".</summary>
		public void Start()
		{
			Engine.Reset(m_dataPath, m_language);
			Engine.Logged += Print;
			Scenes.Register();
			Engine.LoadScene("Title");
			Engine.RunFrames(1);
		}

		public static SystemLanguage ParseLanguage(string lang)
		{
			lang = (lang ?? "").ToLowerInvariant();
			if (lang.StartsWith("ja")) return SystemLanguage.Japanese;
			if (lang.StartsWith("cn") || lang.StartsWith("zh")) return SystemLanguage.ChineseSimplified;
			return SystemLanguage.English;
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Runs one command line; false when the game has quit.</summary>
		public bool Run(string line)
		{
			string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith("#")) return !Quit;
			try
			{
				switch (a[0])
				{
					case "wait": Engine.RunSeconds(F(a[1])); break;
					case "frames": Engine.RunFrames(int.Parse(a[1])); break;
					case "click": Click(a[1]); break;
					case "tap": Tap(new Vector2(F(a[1]), F(a[2]))); break;
					case "tapon": TapOn(a[1]); break;
					case "swipe": Swipe(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4])), a.Length > 5 ? F(a[5]) : 0); break;
					case "answer":
						if (!DialogManager.Press(a[1])) Print("no open dialog takes " + a[1]);
						Engine.RunSeconds(0.2f);
						break;
					case "pause": Engine.Broadcast("OnApplicationPause", a[1] == "on"); Engine.RunFrames(1); break;
					case "focus": Engine.Broadcast("OnApplicationFocus", a[1] == "on"); Engine.RunFrames(1); break;
					case "show": Show(); break;
					case "find": Find(a[1]); break;
					case "prefs":
						foreach (var kv in PlayerPrefs.All())
							Print(kv.Key + " = " + (kv.Value is float ? ((float)kv.Value).ToString(CultureInfo.InvariantCulture) : kv.Value));
						break;
					case "remote": Remote(a.Skip(1).ToArray()); break;
					case "quit": Application.Quit(); break;
					default: Print("unknown command: " + a[0]); break;
				}
			}
			catch (IndexOutOfRangeException) { Print("missing argument: " + line); }
			catch (FormatException) { Print("bad number: " + line); }
			return !Quit;
		}

		/// <summary>Filled in by the multiplayer stand-in: what another player's client sends to the room.</summary>
		public static Func<string[], string> RemoteHandler;

		void Remote(string[] args)
		{
			if (RemoteHandler == null) Print("no room to send to");
			else Print(RemoteHandler(args));
		}

		static GameObject FindAny(string name)
		{
			return Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name)
				?? Engine.Objects.FirstOrDefault(g => g.name == name)
				?? (name.Contains("/") ? GameObject.Find(name) : null);
		}

		static bool CanvasShown(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				Canvas c = t.GetComponent<Canvas>();
				if (c != null && !c.enabled) return false;
			}
			return true;
		}

		void Click(string name)
		{
			GameObject go = GameObject.Find(name);
			Button b = go == null ? null : go.GetComponent<Button>();
			if (b == null) Print("no active button " + name);
			else if (!b.interactable || !b.enabled) Print(name + " is not interactable");
			else if (!CanvasShown(go.transform)) Print(name + " is on a hidden canvas");
			else b.onClick.Invoke();
			Engine.RunSeconds(0.2f);
		}

		void Tap(Vector2 p)
		{
			Input.QueueFinger(TouchPhase.Began, p);
			Input.QueueFinger(TouchPhase.Ended, p);
			Settle();
		}

		void TapOn(string name)
		{
			GameObject go = GameObject.Find(name);
			Camera cam = Camera.main;
			if (go == null || cam == null) { Print("cannot see " + name); return; }
			Vector3 s = cam.WorldToScreenPoint(go.transform.position);
			Print("tap at " + Mathf.RoundToInt(s.x) + " " + Mathf.RoundToInt(s.y));
			Tap(new Vector2(s.x, s.y));
		}

		// The finger moves at most a tenth of the screen width a frame, or spreads over the given seconds.
		void Swipe(Vector2 from, Vector2 to, float seconds)
		{
			float dist = (to - from).magnitude;
			int steps = Math.Max(1, Math.Max(Mathf.CeilToInt(dist / (Screen.width / 10f)), Mathf.RoundToInt(seconds / Engine.FrameTime)));
			Input.QueueFinger(TouchPhase.Began, from);
			for (int i = 1; i <= steps; i++)
				Input.QueueFinger(TouchPhase.Moved, from + (to - from) * ((float)i / steps));
			Input.QueueFinger(TouchPhase.Ended, to);
			Settle();
		}

		void Settle()
		{
			while (Input.FingerPending && !Quit) Engine.Step();
			Engine.RunSeconds(0.2f);
		}

		void Show()
		{
			var b = new StringBuilder();
			Print("scene: " + Engine.SceneName);
			foreach (GameObject go in Engine.Objects)
			{
				if (!go.activeInHierarchy || !CanvasShown(go.transform)) continue;
				Text t = go.GetComponent<Text>();
				if (t != null && t.enabled && go.transform.parent != null) Print("  " + go.name + ": " + t.text);
				Button btn = go.GetComponent<Button>();
				if (btn != null && btn.enabled) Print("  [" + go.name + "]" + (btn.interactable ? "" : " (not interactable)"));
			}
			foreach (var kv in GUI.Drawn)
				Print("  gui button " + (kv.Value == "" ? "" : kv.Value + " ") + "at " + kv.Key);
			DialogManager dialog = UnityEngine.Object.FindObjectOfType<DialogManager>();
			if (dialog != null && dialog.Open != null) Print("  dialog: " + dialog.Open);
			Camera cam = Camera.main;
			if (cam != null) Print("  camera at " + cam.transform.position + " angles " + cam.transform.eulerAngles);
		}

		void Find(string name)
		{
			GameObject go = FindAny(name);
			if (go == null) { Print("no object " + name); return; }
			Transform t = go.transform;
			Print(name + (go.activeInHierarchy ? " active" : " inactive") + " at " + t.position + " angles " + t.eulerAngles
				+ " scale " + t.localScale + (t.parent == null ? "" : " parent " + t.parent.name));
			foreach (Component c in go.GetComponents<Component>())
			{
				string state = c is Text ? " \"" + ((Text)c).text + "\"" : c is Image ? " sprite " + (((Image)c).sprite == null ? "none" : ((Image)c).sprite.name)
					: c is Renderer ? (((Renderer)c).enabled ? " shown" : " hidden") : c is Behaviour && !((Behaviour)c).enabled ? " disabled"
					: c is Collider && !((Collider)c).enabled ? " disabled" : c is Animation && ((Animation)c).playing != null ? " playing " + ((Animation)c).playing : "";
				Print("  " + c.GetType().Name + state);
			}
		}
	}
}
