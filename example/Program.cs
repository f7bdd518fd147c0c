// The start: runs the stats server stand-in, loads a scene (Splash unless named) and reads commands,
// one a line, until the end of input or Application.Quit.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		using (StatsServer.Server server = new StatsServer.Server())
		{
			Scenes.Register(server.Url);
			Scenes.Start(args.Length > 0 ? args[0] : "Splash");
			string line;
			while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
				Commands.Run(line);
		}
	}
}
