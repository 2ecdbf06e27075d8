// Stand-in for the native dialog plug-in (DialogManager): no phone dialog here. The open dialog is
// printed with [dialog] and stays open until the host's `answer yes|no|ok` presses one of its buttons.
using System;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
	static DialogManager s_instance;
	string m_decide = "Yes", m_cancel = "No", m_close = "OK";
	int m_lastId;
	Action<bool> m_pending;
	bool m_submit;

	public static DialogManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<DialogManager>();
				if (s_instance == null) s_instance = new GameObject("DialogManager").AddComponent<DialogManager>();
				DontDestroyOnLoad(s_instance.gameObject);
			}
			return s_instance;
		}
	}

	/// <summary>The text of the open dialog, or null (for the host's `show`).</summary>
	public string Open { get; private set; }

	public void SetLabel(string decide, string cancel, string close)
	{
		m_decide = decide;
		m_cancel = cancel;
		m_close = close;
	}

	public int ShowSelectDialog(string msg, Action<bool> del)
	{
		return Show(msg + " [" + m_decide + "/" + m_cancel + "]", del, false);
	}

	public int ShowSubmitDialog(string title, string msg, Action<bool> del)
	{
		return Show(title + ": " + msg + " [" + m_close + "]", del, true);
	}

	int Show(string text, Action<bool> del, bool submit)
	{
		Open = text;
		m_pending = del;
		m_submit = submit;
		Debug.Log("[dialog] " + text);
		return ++m_lastId;
	}

	/// <summary>Presses a button of the open dialog: yes (decide), no (cancel) or ok (close).</summary>
	public static bool Press(string button)
	{
		if (s_instance == null || s_instance.Open == null) return false;
		Action<bool> del = s_instance.m_pending;
		bool result = s_instance.m_submit ? button == "ok" : button == "yes";
		if (!s_instance.m_submit && button == "ok") return false;
		Debug.Log("[dialog] pressed " + button);
		s_instance.Open = null;
		s_instance.m_pending = null;
		if (del != null) del(result);
		return true;
	}
}
