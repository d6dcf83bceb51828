using System;
using System.IO;
using Start;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>A run of the start with its own data folder, driven by typed commands.</summary>
	public class Play
	{
		/// <summary>
		/// Each Play gets its own folder under the temp path, so no test sees another test's saved
		/// data.
		/// </summary>
		public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

		public Play() { Host.Boot(Data); }

		/// <summary>Starts the program again on the same data folder.</summary>
		public void Restart() { Host.Boot(Data); }

		public string Do(string command)
		{
			string output = Host.Execute(command);
			// Any output with "error:" fails the test and shows the output as the message.
			Assert.False(output.Contains("error:"), output);
			return output;
		}

		/// <summary>Gives the player count of an item on the server stand-in (its file), as a reward would.</summary>
		public static void Own(string item, int count)
		{
			string file = Path.Combine(UnityEngine.Application.persistentDataPath, "server.json");
			SimpleJSON.JSONNode server = SimpleJSON.JSON.Parse(File.ReadAllText(file));
			// The account is the one whose key the program keeps in PlayerPrefs under
			// "GameServer.account".
			server["accounts"][UnityEngine.PlayerPrefs.GetInt("GameServer.account").ToString()]["items"][item].AsInt = count;
			File.WriteAllText(file, server.ToString());
		}

		/// <summary>Lets the first scene load the scene "loading".</summary>
		public Play Loaded()
		{
			while (Runtime.ActiveScene != "loading") Runtime.Frame();
			// One more frame after the switch, so the "loading" scene has run a frame before the
			// test acts.
			Runtime.Frame();
			return this;
		}
	}
}
