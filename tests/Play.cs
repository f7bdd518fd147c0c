using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the start does, on its own stats server, from the game's statics as a new process has them.
public sealed class Play : IDisposable
{
	private static Dictionary<FieldInfo, object> initialStatics;
	public readonly StatsServer.Server Server;
	public readonly StringWriter Output = new StringWriter();

	public Play(string scene = "Splash", StatsServer.Server server = null)
	{
		ResetStatics();
		Engine.Reset();
		Engine.Output = Output;
		Server = server ?? new StatsServer.Server();
		Scenes.Register(Server.Url);
		Scenes.Start(scene);
	}

	private static void ResetStatics()
	{
		bool first = initialStatics == null;
		if (first) initialStatics = new Dictionary<FieldInfo, object>();
		foreach (Type type in typeof(PersistentData).Assembly.GetTypes())
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.IsLiteral || field.IsInitOnly) continue;
				if (first) initialStatics[field] = field.GetValue(null);
				else field.SetValue(null, initialStatics[field]);
				if (field.GetValue(null) is IDictionary dictionary) dictionary.Clear();
			}
	}

	public Play Do(params string[] commands)
	{
		foreach (string command in commands) Commands.Run(command);
		return this;
	}

	public string Screen { get { return string.Join("\n", Engine.ScreenLines); } }

	public void Dispose() { Server.Dispose(); }
}
