// Stand-in for Photon PUN's PhotonNetwork: no Photon cloud here. For now only the message queue
// switch the title sets before it loads the multiplayer scene.
using UnityEngine;

public static class PhotonNetwork
{
	static bool s_isMessageQueueRunning = true;

	public static bool isMessageQueueRunning
	{
		get { return s_isMessageQueueRunning; }
		set
		{
			s_isMessageQueueRunning = value;
			Debug.Log("[photon] message queue " + (value ? "running" : "paused"));
		}
	}
}
