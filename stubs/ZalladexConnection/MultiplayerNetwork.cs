// Stand-in for the client of the mahjong room server (ZalladexConnection), which is not here.
// Minimal (issue 14): the members MjGameControl calls, with no server behind them (nothing answers);
// issue 16 writes the room server stand-in.
using System;
using System.Collections.Generic;
using SimpleJSON;

namespace ZalladexConnection
{
	public class TcpFormPlain
	{
		public Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string name, string value) { fields[name] = value; }
		public void AddField(string name, int value) { fields[name] = value.ToString(); }
	}

	public class MultiplayerNetwork
	{
		public static MultiplayerNetwork instance = new MultiplayerNetwork();

		public static void RegisterEventReceiver(Action<JSONClass> receiver) { }
		public static void RegisterDisconnectCB(Action callback) { }

		public void CreateRoom(Action<JSONClass> callback, int roomType, int timeLimit, int mode, bool type) { }
		public void JoinCustomRoom(Action<JSONClass> callback, int roomID, int port) { }
		public void JoinCreateRoom(Action<JSONClass> callback, int roomType) { }
		public void Query(TcpFormPlain query) { }
		public void Disconnect() { }
	}
}
