// The start: runs the stats server stand-in, loads a scene (Splash unless named) and reads commands,
// one a line, until the end of input or Application.Quit. Frames run in real time; while a player types, the game goes on.
using System;
using System.Threading.Tasks;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		using (StatsServer.Server server = new StatsServer.Server())
		{
			Scenes.Register(server.Url);
			Scenes.Start(args.Length > 0 ? args[0] : "Splash");
			Commands.RealTime = true;
			while (!Engine.HasQuit)
			{
				Task<string> line = Task.Run(Console.ReadLine);
				while (!Console.IsInputRedirected && !line.IsCompleted && !Engine.HasQuit) Commands.Frames(1);
				if (Engine.HasQuit || line.Result == null) break;
				Commands.Run(line.Result);
			}
		}
	}
}
