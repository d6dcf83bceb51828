// Stand-in for the client of the mahjong room server (ZalladexConnection: MultiplayerNetwork, TcpFormPlain); the
// server is not here and is not rebuilt: it runs in-process. Its rooms are kept in rooms.json beside the game
// server's file (the folder of the setting GAME_SERVER, else the data folder), so players who share a game server
// share rooms. A room is created (CreateRoom), found or made (JoinCreateRoom, the quick match), listed by type, time
// limit and mode (ListRoom) and joined (JoinCustomRoom); it is full at four. While the client waits in a room that is
// not full, a stand-in player takes an empty seat every FillDelay seconds; at four the match starts (Table.cs plays
// it). A player is in one room at a time: a new room leaves the old one. Replies and events reach the client on the
// frame loop, in the order they were made, through the object "MultiplayerNetwork" that the first call makes; only
// the room of the connected client runs. Disconnect() leaves a room that waits or whose hand is over and keeps a hand
// in play for a resume; Drop() (a test's call, or `send MultiplayerNetwork Drop` from the start) loses the connection
// as a network failure would, then tells the client through its disconnect callback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using SimpleJSON;
using UnityEngine;

namespace ZalladexConnection
{
	/// <summary>A message to the room server: its fields.</summary>
	public class TcpFormPlain
	{
		public JSONClass fields = new JSONClass();
		public void AddField(string name, string value) { fields[name] = value; }
		public void AddField(string name, int value) { fields[name].AsInt = value; }
	}

	/// <summary>Pumps the client's messages on the frame loop.</summary>
	public class NetworkLink : MonoBehaviour
	{
		void Update() { MultiplayerNetwork.instance.Pump(); }
		public void Drop() { MultiplayerNetwork.instance.Drop(); }
	}

	public partial class MultiplayerNetwork
	{
		public static MultiplayerNetwork instance = new MultiplayerNetwork();
		static Action<JSONClass> receiver;
		static Action disconnected;
		static JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };
		const float FillDelay = 2f;

		State state;
		int me;     // this client's player id (the game server's pid)
		int room;   // the room it is connected to, 0 when none
		List<Action> inbox = new List<Action>();
		NetworkLink link;

		public static void RegisterEventReceiver(Action<JSONClass> callback) { receiver = callback; }
		public static void RegisterDisconnectCB(Action callback) { disconnected = callback; }

		/// <summary>Replies {rooms:[{host, roomType, timeLimit, n1..n4, mode, roomID, port}]}: the custom rooms of these kinds (comma-separated lists).</summary>
		public void ListRoom(string roomTypes, string timeLimits, string modes, Action<JSONClass> callback)
		{
			Load();
			Func<string, int, bool> has = (list, n) => list.Split(',').Contains(n.ToString());
			Reply(callback, new
			{
				rooms = state.rooms.Where(r => has(roomTypes, r.type) && has(timeLimits, r.time) && has(modes, r.mode)).Select(r =>
				{
					Dictionary<string, object> item = new Dictionary<string, object> { { "host", r.host }, { "roomType", r.type }, { "timeLimit", r.time }, { "mode", r.mode }, { "roomID", r.id }, { "port", r.port } };
					for (int i = 0; i < r.seats.Count; i++) item["n" + (i + 1)] = r.seats[i].nick;
					return item;
				})
			});
		}

		/// <summary>A custom room (host 1 when public, else the creator's id); replies {room}: bit 1 the plus rule.</summary>
		public void CreateRoom(Action<JSONClass> callback, int roomType, int timeLimit, int mode, bool isPrivate)
		{
			Load();
			LeaveOld();
			state.next++;
			Room r = new Room { id = state.next, port = 7000 + state.next, type = roomType, time = timeLimit, mode = mode, host = isPrivate ? me : 1 };
			state.rooms.Add(r);
			Sit(r);
			Reply(callback, new { room = 1 | mode & 2 });
		}

		/// <summary>Joins a listed room that still waits; replies {room}: 0 when there is no such room or it is full.</summary>
		public void JoinCustomRoom(Action<JSONClass> callback, int roomID, int port)
		{
			Load();
			LeaveOld();
			Room r = state.rooms.Find(x => x.id == roomID && x.port == port && x.table == null && x.seats.Count < 4);
			if (r != null) Sit(r);
			Reply(callback, new { room = r == null ? 0 : 1 | r.mode & 2 });
		}

		/// <summary>The quick match: back to the player's hand in play (resume), else a waiting room of this type, else a new one.</summary>
		public void JoinCreateRoom(Action<JSONClass> callback, int roomType)
		{
			Load();
			Room r = Mine();
			if (r != null && r.table != null && r.table.phase != Over)
			{
				room = r.id;
				Reply(callback, new { resume = 1, roomType = r.type, mode = r.mode });
				Resume(r);
				Save();
				return;
			}
			LeaveOld();
			r = state.rooms.Find(x => x.type == roomType && x.table == null && x.seats.Count < 4);
			if (r == null)
			{
				state.next++;
				r = new Room { id = state.next, port = 7000 + state.next, type = roomType, time = 8, mode = roomType == 9 ? 3 : 2, host = 1 };
				state.rooms.Add(r);
			}
			Sit(r);
			Reply(callback, new { roomType = r.type, mode = r.mode });
		}

		/// <summary>The client's messages: {nick, pic} after joining, then {evnt: throw, meld, reach, next, auto, swapEnd, drawCheat}.</summary>
		public void Query(TcpFormPlain query)
		{
			Room r = Connected();
			if (r == null) return;
			JSONClass f = query.fields;
			Seat s = r.seats.Find(x => x.pid == me);
			if (f["nick"] != null)
			{
				s.nick = f["nick"];
				s.pic = f["pic"].AsInt;
				foreach (Seat o in r.seats) if (o != s) Send(NickEvent(o));
			}
			else if (r.table != null)
			{
				Table t = r.table;
				switch ((string)f["evnt"])
				{
					case "throw": if (t.phase == Discard && t.offer != null && s.tiles.Contains(f["tile"].AsInt)) Throw(r, t.turn, f["tile"].AsInt); break;
					case "meld": if (t.phase == Claim && t.offer != null) Claimed(r, r.seats.IndexOf(s), f["meld"].AsInt); break;
					case "reach": if (t.phase == Reach && t.offer != null) Reached(r, f["meld"].AsInt, f["face"].AsInt); break;
					case "next": if (t.phase == Over) Next(r); break;
					case "auto":
						s.auto = f["status"].AsInt == 1;
						if (s.auto && t.offer != null) r.due = Now;
						break;
					case "swapEnd": if (t.phase == Swap) EndSwap(r); break;
					case "drawCheat": if ((r.mode & 1) == 1 && f["suit"].AsInt >= 0 && f["suit"].AsInt <= 4) s.suit = f["suit"].AsInt; break;
				}
			}
			Save();
		}

		public void Disconnect() { Close(false); }

		/// <summary>The connection is lost: the client hears of it on the next frame.</summary>
		public void Drop() { Close(true); }

		void Close(bool lost)
		{
			Room r = Connected();
			if (r == null) return;
			if (r.table == null || r.table.phase == Over) Leave(r);
			room = 0;
			Save();
			if (lost) Deliver(() => { if (disconnected != null) disconnected(); });
		}

		internal void Pump()
		{
			Room r = Connected();
			if (r != null && Now >= r.due && Tick(r)) Save();
			List<Action> now = inbox;
			inbox = new List<Action>();
			foreach (Action a in now) a();
		}

		// a waiting room seats a stand-in player; at four the match starts
		bool Tick(Room r)
		{
			if (r.table != null) return Play(r);
			int pid;
			do pid = UnityEngine.Random.Range(1001, 10000); while (r.seats.Any(x => x.pid == pid));
			Seat s = new Seat { pid = pid, nick = "MjPlayer" + pid, standIn = true };
			r.seats.Add(s);
			Send(NickEvent(s));
			r.due = Now + FillDelay;
			if (r.seats.Count == 4) StartMatch(r);
			return true;
		}

		static object NickEvent(Seat s) { return new { evnt = "nick", nick = s.nick, pic = s.pic, pid = s.pid }; }

		void Sit(Room r)
		{
			r.seats.Add(new Seat { pid = me });
			r.due = Now + FillDelay;
			room = r.id;
			Save();
		}

		// a player in a room that waits leaves his seat (a room left to stand-ins closes); a match left is over
		void Leave(Room r)
		{
			r.seats.RemoveAll(s => s.pid == me);
			if (r.table != null || r.seats.All(s => s.standIn)) state.rooms.Remove(r);
		}

		void LeaveOld()
		{
			Room r = Mine();
			if (r != null) Leave(r);
			room = 0;
		}

		Room Mine() { return state.rooms.Find(r => r.seats.Any(s => s.pid == me)); }
		Room Connected() { return state == null || room == 0 ? null : state.rooms.Find(r => r.id == room); }

		// ---- delivery ----
		void Deliver(Action a)
		{
			if (link == null)
			{
				GameObject go = new GameObject("MultiplayerNetwork");
				UnityEngine.Object.DontDestroyOnLoad(go);
				link = go.AddComponent<NetworkLink>();
			}
			inbox.Add(a);
		}

		void Deliver(string text) { Deliver(() => { if (receiver != null) receiver((JSONClass)JSON.Parse(text)); }); }
		void Send(object message) { Deliver(JsonSerializer.Serialize(message, Options)); }

		void Reply(Action<JSONClass> callback, object message)
		{
			string text = JsonSerializer.Serialize(message, Options);
			Deliver(() => callback((JSONClass)JSON.Parse(text)));
		}

		// ---- the rooms file ----
		static string File
		{
			get
			{
				string f = Environment.GetEnvironmentVariable("GAME_SERVER");
				return Path.Combine(string.IsNullOrEmpty(f) ? Application.persistentDataPath : Path.GetDirectoryName(Path.GetFullPath(f)), "rooms.json");
			}
		}

		void Load()
		{
			me = int.Parse(ZallaDexLogin.GameServer.playerInfo.pid.Replace(".", ""));
			state = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<State>(System.IO.File.ReadAllText(File), Options) : new State();
		}

		void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(File));
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(state, Options));
		}
	}

	class State
	{
		public int next;
		public List<Room> rooms = new List<Room>();
	}

	class Room
	{
		public int id, port, type, time, mode, host;
		public List<Seat> seats = new List<Seat>();
		public Table table;
		[JsonIgnore] public float due;
	}

	class Seat
	{
		public int pid, pic, suit = -1;
		public string nick = "";
		public bool standIn, auto, reached;
		public List<int> tiles = new List<int>(), flowers = new List<int>();
		public List<Meld> melds = new List<Meld>();
	}

	class Meld
	{
		public List<int> tiles = new List<int>();
		public bool concealed;
	}

	class Table
	{
		public int dealer, chain, round, game, turn, phase, discard, discarder;
		public List<int> wall = new List<int>();
		public int[] bounty = new int[2];
		public List<string> log = new List<string>();
		public string offer;
	}
}
