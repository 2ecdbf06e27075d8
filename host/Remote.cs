// The host's `remote` commands: what another player's game client does in this process's room, through
// the Photon stand-in's PhotonRemote. A joining client sets the properties the game sets on joining
// (record, the first free colour, progress, clear time) and tells the room it came, as the game does.
//   remote join NAME [key=value ...]          remote leave NAME
//   remote props NAME key=value ...           remote rpc NAME VIEWID METHOD [ARGS...]
//   remote move NAME Z [ANGLEX ANGLEY ANGLEZ]  (its block's state, as its view streams it)
//   remote fail                               (the next connection finds the server unreachable)
// RPC arguments are read by the method's parameter types: a player by name, numbers, x,y,z for a
// Vector3, a,b,c... for an int[].
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Multiplayer;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Host
{
	public static class Remote
	{
		public static string Handle(string[] a)
		{
			if (a.Length == 0) return "remote join|leave|props|rpc|move|fail ...";
			if (a[0] == "fail")
			{
				PhotonRemote.FailNextConnect();
				return "the next connection will fail";
			}
			if (a.Length < 2) return "remote " + a[0] + ": which player?";
			PhotonPlayer player = PhotonRemote.Find(a[1]);
			if (a[0] != "join" && player == null) return "no other player " + a[1];
			string answer;
			try
			{
				switch (a[0])
				{
					case "join": answer = Join(a[1], Properties(a, 2)); break;
					case "leave": PhotonRemote.Leave(player); answer = a[1] + " left"; break;
					case "props": PhotonRemote.SetProperties(player, Properties(a, 2)); answer = a[1] + " set its properties"; break;
					case "rpc": answer = Rpc(player, int.Parse(a[2]), a[3], a.Skip(4).ToArray()); break;
					case "move": answer = Move(player, a.Skip(2).Select(F).ToArray()); break;
					default: return "unknown remote command: " + a[0];
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				return "remote " + a[0] + ": " + e.Message;
			}
			Engine.RunSeconds(0.2f);
			return answer;
		}

		static string Join(string name, Hashtable given)
		{
			bool[] taken = new bool[5];
			foreach (PhotonPlayer p in PhotonRemote.OpenRoomPlayers())
				if (p.customProperties[NetworkController.key_playerColor] is int) taken[(int)p.customProperties[NetworkController.key_playerColor]] = true;
			Hashtable props = new Hashtable();
			props[NetworkController.key_playerRecord] = 10;
			props[NetworkController.key_playerProgress] = 0f;
			props[NetworkController.key_playerClearTime] = -1f;
			props[NetworkController.key_playerColor] = Math.Max(0, Array.IndexOf(taken, false));
			foreach (var kv in given) props[kv.Key] = kv.Value;
			PhotonPlayer player = PhotonRemote.Join(name, props);
			bool heard = PhotonRemote.Rpc(player, Scenes.SyncViewId, "RPC_NotifyOthersAddNewPlayer", player);
			return name + " joined as player " + player.ID + ", colour " + props[NetworkController.key_playerColor] + (heard ? "" : " (not in your room)");
		}

		static string Rpc(PhotonPlayer sender, int viewID, string method, string[] args)
		{
			PhotonView view = PhotonView.Find(viewID);
			MethodInfo m = view == null ? null : view.gameObject.GetComponents<MonoBehaviour>().Select(c => PhotonView.RpcMethod(c.GetType(), method)).FirstOrDefault(x => x != null);
			if (m == null) return "no rpc " + method + " on view " + viewID;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length != args.Length) return method + " takes " + ps.Length + " arguments";
			object[] values = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++) values[i] = Value(args[i], ps[i].ParameterType);
			return PhotonRemote.Rpc(sender, viewID, method, values) ? sender.name + " sent " + method : sender.name + " is not in your room";
		}

		static string Move(PhotonPlayer sender, float[] v)
		{
			PhotonView block = Engine.Objects.Select(g => g.GetComponent<PhotonView>())
				.Where(p => p != null && p.viewID / 1000 == sender.ID && p.observed is CubeSyncView)
				.OrderBy(p => p.viewID).LastOrDefault();
			if (block == null) return sender.name + " has no block here";
			Quaternion turn = v.Length >= 4 ? Quaternion.Euler(v[1], v[2], v[3]) : block.transform.rotation;
			PhotonRemote.Serialize(sender, block.viewID, v[0], turn);
			return sender.name + "'s block sent at z " + v[0];
		}

		static Hashtable Properties(string[] a, int from)
		{
			Hashtable table = new Hashtable();
			foreach (string pair in a.Skip(from))
			{
				string[] kv = pair.Split(new[] { '=' }, 2);
				if (kv.Length < 2) throw new FormatException("key=value expected: " + pair);
				int i;
				table[kv[0]] = int.TryParse(kv[1], out i) ? (object)i : kv[1].Contains(".") ? (object)F(kv[1]) : kv[1];
			}
			return table;
		}

		static object Value(string s, Type type)
		{
			if (type == typeof(PhotonPlayer))
			{
				PhotonPlayer p = PhotonRemote.Find(s) ?? (PhotonNetwork.player.name == s ? PhotonNetwork.player : null);
				if (p == null) throw new FormatException("no player " + s);
				return p;
			}
			if (type == typeof(int[])) return s.Split(',').Select(int.Parse).ToArray();
			if (type == typeof(Vector3))
			{
				float[] v = s.Split(',').Select(F).ToArray();
				return new Vector3(v[0], v[1], v[2]);
			}
			return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	}
}
