/*
 * Boots Host with the folder named by GAME_DATA, or "./data", then prints Host.Execute's output
 * for each console line until input ends or a line reads "quit".
 */
using System;

namespace Start
{
	public static class Program
	{
		public static int Main()
		{
			Host.Boot(Environment.GetEnvironmentVariable("GAME_DATA") ?? "./data");
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
				Console.Write(Host.Execute(line));
			return 0;
		}
	}
}
