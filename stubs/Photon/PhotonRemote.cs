// Stand-in for the other players' game clients: no other device here. The host's `remote` commands
// and the tests make them join this process's open room (or open one), set their properties, send
// RPCs and their blocks' state, leave, or make the next connection fail. The room changes at once;
// what the local game receives comes through its message queue on the next frame, in the order
// sent, and only when it is in the same room at the time. Each step is reported with [photon].
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonRemote
{
	static List<PhotonPlayer> s_players;
	internal static bool s_unreachable;

	static List<PhotonPlayer> Players { get { return s_players ?? (s_players = new List<PhotonPlayer>()); } }

	/// <summary>The other player of that name who is in a room, or null.</summary>
	public static PhotonPlayer Find(string name)
	{
		return Players.FindLast(p => p.name == name);
	}

	/// <summary>The room the player is in, or null.</summary>
	public static Room RoomOf(PhotonPlayer player)
	{
		return PhotonNetwork.Rooms.Find(r => r.m_players.Contains(player));
	}

	/// <summary>The players of the room the next joiner goes to (the open room), or none.</summary>
	public static PhotonPlayer[] OpenRoomPlayers()
	{
		Room r = PhotonNetwork.OpenRoom();
		return r == null ? new PhotonPlayer[0] : r.m_players.ToArray();
	}

	/// <summary>Another player joins the open room, or opens one, with these properties.</summary>
	public static PhotonPlayer Join(string name, Hashtable properties)
	{
		Room room = PhotonNetwork.OpenRoom() ?? PhotonNetwork.NewRoom(null, 5);
		PhotonPlayer p = new PhotonPlayer(name);
		p.SetCustomProperties(properties);
		room.Add(p);
		Players.Add(p);
		Debug.Log("[photon] " + name + " joined room " + room.name + " as player " + p.ID + " of " + room.m_players.Count);
		if (room == PhotonNetwork.room) PhotonNetwork.Later(() => Engine.Broadcast("OnPhotonPlayerConnected", p));
		return p;
	}

	public static void Leave(PhotonPlayer player)
	{
		Room room = RoomOf(player);
		Players.Remove(player);
		if (room == null) return;
		PhotonNetwork.Leave(room, player);
		Debug.Log("[photon] " + player.name + " left room " + room.name);
		if (room == PhotonNetwork.room) PhotonNetwork.Later(() => Engine.Broadcast("OnPhotonPlayerDisconnected", player));
	}

	public static void SetProperties(PhotonPlayer player, Hashtable properties)
	{
		player.SetCustomProperties(properties);
		Debug.Log("[photon] " + player.name + " set " + string.Join(", ", Pairs(properties)));
	}

	/// <summary>The player sends an RPC through the view of that id; it is true when this game is there to get it.</summary>
	public static bool Rpc(PhotonPlayer sender, int viewID, string method, params object[] parameters)
	{
		if (!Hears(sender)) return false;
		Debug.Log("[photon] " + sender.name + " sends rpc " + method);
		PhotonNetwork.Later(() => {
			PhotonView view = PhotonView.Find(viewID);
			if (view == null) Debug.Log("[photon] rpc " + method + " for unknown view " + viewID + " dropped");
			else view.Execute(method, parameters);
		});
		return true;
	}

	/// <summary>The player's view sends its observed state (what its OnPhotonSerializeView writes).</summary>
	public static bool Serialize(PhotonPlayer sender, int viewID, params object[] values)
	{
		if (!Hears(sender)) return false;
		PhotonNetwork.Later(() => {
			PhotonView view = PhotonView.Find(viewID);
			if (view != null && view.observed is IPunObservable)
				((IPunObservable)view.observed).OnPhotonSerializeView(new PhotonStream(false, new List<object>(values)), new PhotonMessageInfo());
		});
		return true;
	}

	/// <summary>The next connection attempt finds the server unreachable.</summary>
	public static void FailNextConnect()
	{
		s_unreachable = true;
		Debug.Log("[photon] the server will not be reachable");
	}

	static bool Hears(PhotonPlayer sender)
	{
		return PhotonNetwork.room != null && RoomOf(sender) == PhotonNetwork.room;
	}

	static IEnumerable<string> Pairs(Hashtable table)
	{
		foreach (var kv in table) yield return kv.Key + "=" + kv.Value;
	}
}
