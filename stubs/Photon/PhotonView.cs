// Stand-in for Photon PUN's views: Photon.MonoBehaviour, PhotonView (view ids, owner by id / 1000,
// RPCs to methods marked [RPC] found by name on the view's object, the observed component),
// IPunObservable, PhotonStream, PhotonMessageInfo, PhotonTargets and GetPhotonView. An RPC to
// All or AllBuffered runs here at once; every RPC is reported as sent with [photon].
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public enum PhotonTargets { All = 0, Others = 1, AllBuffered = 3, OthersBuffered = 4 }

public interface IPunObservable
{
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public class PhotonView : Photon.MonoBehaviour
{
	static Dictionary<int, PhotonView> s_views;
	int m_viewID;

	static Dictionary<int, PhotonView> Views { get { return s_views ?? (s_views = new Dictionary<int, PhotonView>()); } }

	/// <summary>The component whose OnPhotonSerializeView sends and receives this view's state.</summary>
	public Component observed;

	public int viewID
	{
		get { return m_viewID; }
		set
		{
			PhotonView old;
			if (Views.TryGetValue(m_viewID, out old) && (object)old == this) Views.Remove(m_viewID);
			m_viewID = value;
			if (value != 0) Views[value] = this;
		}
	}

	public bool isMine { get { return m_viewID / 1000 == PhotonNetwork.player.ID; } }

	public static PhotonView Find(int viewID)
	{
		PhotonView view;
		return Views.TryGetValue(viewID, out view) && view != null ? view : null;
	}

	internal static List<PhotonView> Live()
	{
		return Views.Values.Where(v => v != null).ToList();
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		Debug.Log("[photon] rpc " + methodName + "(" + string.Join(", ", parameters.Select(Show)) + ") to " + target);
		if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered) Execute(methodName, parameters);
	}

	/// <summary>Runs the [RPC] method of that name on this view's object, as a received RPC does.</summary>
	internal void Execute(string methodName, object[] parameters)
	{
		foreach (UnityEngine.MonoBehaviour mb in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo m = RpcMethod(mb.GetType(), methodName);
			if (m == null) continue;
			try { m.Invoke(mb, parameters); }
			catch (TargetInvocationException e) { Engine.LogException(e.InnerException ?? e); }
			return;
		}
		Debug.Log("[photon] rpc " + methodName + " has no method on view " + m_viewID);
	}

	/// <summary>The method marked [RPC] of that name on the type, or null.</summary>
	public static MethodInfo RpcMethod(Type type, string methodName)
	{
		return type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(m => m.Name == methodName && m.IsDefined(typeof(RPC), true));
	}

	static string Show(object o)
	{
		Array a = o as Array;
		return a == null ? Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture) : "[" + string.Join(",", a.Cast<object>()) + "]";
	}
}

public class PhotonStream
{
	readonly List<object> m_data;
	int m_read;

	internal PhotonStream(bool writing, List<object> data)
	{
		isWriting = writing;
		m_data = data;
	}

	public bool isWriting { get; private set; }
	public void SendNext(object obj) { m_data.Add(obj); }
	public object ReceiveNext() { return m_data[m_read++]; }
}

public struct PhotonMessageInfo { }

public static class PhotonExtensions
{
	public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}
