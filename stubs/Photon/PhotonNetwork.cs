// Stand-in for Photon PUN's PhotonNetwork: no Photon cloud here, but a plain room service inside this
// process. ConnectUsingSettings connects on the next frame; JoinRandomRoom joins an open room of this
// process, else fails; CreateRoom makes one. Each answer reaches the scripts on a later frame, sent to
// every script by name as PUN sends its callbacks, and only while the message queue runs. The other
// players are PhotonRemote's. time is the game time. Every step is reported with [photon].
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
	// Every static starts at its default value, so that a fresh engine start (which clears them) finds
	// the service as a new process would: not connected, no rooms, the message queue running.
	static bool s_messageQueuePaused;
	static PhotonPlayer s_player;
	static bool s_connected;
	static Room s_room;
	static int s_lastViewId;
	static int s_roomCount;
	static float s_nextSend;
	static List<Room> s_rooms;
	static List<KeyValuePair<int, Action>> s_queue;
	static PhotonHandler s_handler;

	public static bool isMessageQueueRunning
	{
		get { return !s_messageQueuePaused; }
		set
		{
			s_messageQueuePaused = !value;
			Debug.Log("[photon] message queue " + (value ? "running" : "paused"));
		}
	}

	public static bool autoJoinLobby { get; set; }
	public static PhotonPlayer player { get { return s_player ?? (s_player = new PhotonPlayer("")); } }
	public static PhotonPlayer[] playerList { get { return s_room == null ? new[] { player } : s_room.m_players.ToArray(); } }
	public static string playerName { get { return player.name; } set { player.name = value; } }
	public static Room room { get { return s_room; } }
	public static double time { get { return Time.time; } }

	public static bool ConnectUsingSettings(string gameVersion)
	{
		Debug.Log("[photon] connecting, game version " + gameVersion);
		Later(() => {
			if (PhotonRemote.s_unreachable)
			{
				PhotonRemote.s_unreachable = false;
				Debug.Log("[photon] connection failed: the server is not reachable");
				Engine.Broadcast("OnFailedToConnectToPhoton", DisconnectCause.ServerUnreachable);
				return;
			}
			s_connected = true;
			Debug.Log("[photon] connected to master as " + player.name);
			Engine.Broadcast("OnConnectedToMaster");
		});
		return true;
	}

	public static bool JoinRandomRoom()
	{
		if (!s_connected || s_room != null) return false;
		Later(() => {
			Room open = OpenRoom();
			if (open == null)
			{
				Debug.Log("[photon] no open room to join");
				Engine.Broadcast("OnPhotonRandomJoinFailed");
			}
			else Enter(open);
		});
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!s_connected || s_room != null) return false;
		Later(() => {
			Room created = NewRoom(roomName, roomOptions == null ? 0 : roomOptions.maxPlayers);
			Engine.Broadcast("OnCreatedRoom");
			Enter(created);
		});
		return true;
	}

	public static void Disconnect()
	{
		if (!s_connected) return;
		s_connected = false;
		bool inRoom = s_room != null;
		if (inRoom) Leave(s_room, player);
		s_room = null;
		Debug.Log("[photon] disconnected");
		Later(() => {
			if (inRoom) Engine.Broadcast("OnLeftRoom");
			Engine.Broadcast("OnDisconnectedFromPhoton");
		});
	}

	public static int AllocateViewID()
	{
		return player.ID * 1000 + ++s_lastViewId;
	}

	// ---- the room service ----

	internal static List<Room> Rooms { get { return s_rooms ?? (s_rooms = new List<Room>()); } }

	/// <summary>An open room of this process with a free place, or null.</summary>
	internal static Room OpenRoom()
	{
		return Rooms.Find(r => r.open && (r.maxPlayers <= 0 || r.m_players.Count < r.maxPlayers));
	}

	internal static Room NewRoom(string name, int maxPlayers)
	{
		Room r = new Room(name ?? "Room" + ++s_roomCount, maxPlayers);
		Rooms.Add(r);
		Debug.Log("[photon] room " + r.name + " created");
		return r;
	}

	static void Enter(Room r)
	{
		r.Add(player);
		s_room = r;
		Debug.Log("[photon] " + player.name + " joined room " + r.name + " as player " + player.ID + " of " + r.m_players.Count);
		Engine.Broadcast("OnJoinedRoom");
	}

	internal static void Leave(Room r, PhotonPlayer p)
	{
		r.m_players.Remove(p);
		if (r.m_players.Count == 0) Rooms.Remove(r);
	}

	/// <summary>Runs an answer or a message from the others on a later frame, in order, while the queue runs.</summary>
	internal static void Later(Action action)
	{
		if (s_handler == null)
		{
			GameObject go = new GameObject("PhotonHandler");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_handler = go.AddComponent<PhotonHandler>();
		}
		if (s_queue == null) s_queue = new List<KeyValuePair<int, Action>>();
		s_queue.Add(new KeyValuePair<int, Action>(Engine.Frame, action));
	}

	internal static void Dispatch()
	{
		while (!s_messageQueuePaused && s_queue.Count > 0 && s_queue[0].Key < Engine.Frame)
		{
			Action action = s_queue[0].Value;
			s_queue.RemoveAt(0);
			action();
		}
		if (s_room == null || s_room.m_players.Count < 2 || Time.time < s_nextSend) return;
		// The views this player owns send their observed state to the others ten times a second.
		s_nextSend = Time.time + 0.1f;
		foreach (PhotonView view in PhotonView.Live())
			if (view.isMine && view.observed is IPunObservable && view.gameObject.activeInHierarchy)
				((IPunObservable)view.observed).OnPhotonSerializeView(new PhotonStream(true, new List<object>()), new PhotonMessageInfo());
	}

	class PhotonHandler : MonoBehaviour
	{
		void Update() { Dispatch(); }
	}
}

public class Room
{
	internal readonly List<PhotonPlayer> m_players = new List<PhotonPlayer>();
	int m_lastActor;
	bool m_open = true;

	internal Room(string name, int maxPlayers)
	{
		this.name = name;
		this.maxPlayers = maxPlayers;
	}

	public string name { get; private set; }
	public int maxPlayers { get; private set; }
	public bool open
	{
		get { return m_open; }
		set
		{
			m_open = value;
			Debug.Log("[photon] room " + name + (value ? " open" : " closed"));
		}
	}

	internal void Add(PhotonPlayer p)
	{
		p.ID = ++m_lastActor;
		m_players.Add(p);
	}
}

public class RoomOptions
{
	public int maxPlayers;
}

public class TypedLobby { }

public class PhotonPlayer
{
	readonly ExitGames.Client.Photon.Hashtable m_properties = new ExitGames.Client.Photon.Hashtable();

	internal PhotonPlayer(string name)
	{
		this.name = name;
		ID = -1;
	}

	/// <summary>The actor number in the room.</summary>
	public int ID { get; internal set; }
	public string name { get; set; }
	public ExitGames.Client.Photon.Hashtable customProperties { get { return m_properties; } }

	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
	{
		if (propertiesToSet == m_properties) return;
		foreach (var kv in propertiesToSet) m_properties[kv.Key] = kv.Value;
	}

	public override string ToString() { return name; }
}

public enum DisconnectCause { ServerUnreachable }
