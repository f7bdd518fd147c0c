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
	/// <summary>
	/// Taken once, at the first construction in the process; every later Play puts these values
	/// back, so each test starts from that first snapshot whatever ran before it.
	/// </summary>
	private static Dictionary<FieldInfo, object> initialStatics;
	private static readonly Dictionary<IDictionary, Hashtable> initialEntries = new Dictionary<IDictionary, Hashtable>();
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
				// Constants cannot be set, and readonly fields are skipped before their
				// dictionaries are restored, so a readonly dictionary keeps whatever entries the
				// game left in it.
				if (field.IsLiteral || field.IsInitOnly) continue;
				if (first) initialStatics[field] = field.GetValue(null);
				else field.SetValue(null, initialStatics[field]);
				// Putting the reference back is not enough: the game fills the same dictionary
				// object, so its entries are reset as well.
				if (initialStatics[field] is IDictionary dictionary) RestoreEntries(dictionary, first);
			}
	}

	// A dictionary that the game fills keeps its initial entries.
	private static void RestoreEntries(IDictionary dictionary, bool first)
	{
		if (first) initialEntries[dictionary] = new Hashtable(dictionary);
		dictionary.Clear();
		foreach (DictionaryEntry entry in initialEntries[dictionary]) dictionary.Add(entry.Key, entry.Value);
	}

	public Play Do(params string[] commands)
	{
		foreach (string command in commands) Commands.Run(command);
		return this;
	}

	public string Screen { get { return string.Join("\n", Engine.ScreenLines); } }
	public string View { get { return string.Join("\n", Engine.View()); } }

	public static WarriorController Warrior(string name) { return GameObject.Find(name).GetComponent<WarriorController>(); }

	// From the splash through the credits to a new character in the arena's intro.
	public Play Create(string name = "Bjorn", string clan = "Clan of the Bear", string style = "Spearman", string religion = "Pagan")
	{
		if (PersistentData.gameState == GameState.credits) Do("wait 7.5", "click Start");
		return Do("type " + name, "click Choose Perk...", "click " + clan, "click Choose Perk...", "click " + style,
			"click Choose Perk...", "click " + religion, "click Done", "wait 4.5");
	}

	// Two players at the keyboard, the duel started, both standing still.
	public static Play Versus(string clan = "Clan of the Bear")
	{
		Play play = new Play("Menu");
		play.Do("mouse versus up", "click Start").Create("Bjorn", clan).Do("press Continue");
		return play;
	}

	// Puts the warriors this far apart, player one where he stands.
	public Play Place(float distance)
	{
		// Chord of the arena circle: two points an angle a apart on radius r lie 2r·sin(a/2)
		// apart. With arenaSize 10 and distance 10, a = 2·asin(0.5) ≈ 1.047.
		Warrior("PlayerTwo").arenaAngle = Warrior("PlayerOne").arenaAngle + 2 * Math.Asin(distance / 2 / Warrior("PlayerOne").arenaSize);
		return Do("wait 0.07");
	}

	// Starts the duel; player one walks in and attacks (or stands) until a warrior dies.
	public Play Fight(bool attack = true)
	{
		Do("press Continue", "axis Move " + (attack ? 1 : 0));
		// At most 400 rounds, so a duel where nobody dies still ends.
		for (int i = 0; i < 400 && Warrior("PlayerOne").IsAlive() && Warrior("PlayerTwo").IsAlive(); i++)
			Do(attack ? "press Slash" : "wait 0.1", "wait 0.4");
		return Do("axis Move 0", "wait 1.5");
	}

	public void Dispose() { Server.Dispose(); }
}
