// The player's input, typed: each command sets the input and runs the frames it takes.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Commands
{
	// Frames at the wall clock's pace, 30 a second, as Unity runs them; off, they run as fast as they go.
	public static bool RealTime;
	/// <summary>
	/// Starts on the first paced frame and is never reset, so it and pacedFrames together measure
	/// the whole run rather than one call.
	/// </summary>
	private static readonly Stopwatch clock = new Stopwatch();
	private static long pacedFrames;

	public const string Help = "wait SECONDS | press BUTTON | key KEY | axis NAME VALUE | click TEXT | type TEXT | mouse OBJECT enter|exit|up | message OBJECT METHOD ARG | look";

	public static void Run(string line)
	{
		string[] words = line.Trim().Split(' ');
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "wait":
				// The invariant culture makes a dot the decimal mark; with a FrameTime of 1/30 s,
				// 'wait 1.5' becomes 1.5 / (1/30) = 45 frames.
				Frames((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameTime));
				break;
			case "press":
			case "key":
				Input.Press(rest);
				Frames(2);
				break;
			case "axis":
				// The axis name is all of rest before its last space, so it may hold spaces: 'axis
				// Mouse X 0.5' sets 'Mouse X' to 0.5.
				Input.SetAxis(rest.Substring(0, rest.LastIndexOf(' ')), float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture));
				Frames(1);
				break;
			case "click":
				GUI.Click(rest);
				Frames(1);
				// The check follows a frame, so the GUI code has had its chance to take the click.
				if (!GUI.Clicked) Engine.Print("No button: " + rest);
				Frames(1);
				break;
			case "type":
				GUI.Type(rest);
				Frames(1);
				break;
			case "mouse":
				Send(words[1], words[2] == "enter" ? "OnMouseEnter" : words[2] == "exit" ? "OnMouseExit" : "OnMouseUp", null);
				break;
			case "message":
				Send(words[1], words[2], words.Length > 3 ? words[3] : null);
				break;
			case "look":
				foreach (string screenLine in Engine.ScreenLines) Engine.Print("  " + screenLine);
				foreach (string viewLine in Engine.View()) Engine.Print("  " + viewLine);
				break;
			case "":
				break;
			default:
				Engine.Print("Commands: " + Help);
				break;
		}
	}

	private static void Send(string objectName, string method, string value)
	{
		GameObject target = GameObject.Find(objectName);
		if (target) target.SendMessage(method, value);
		else Engine.Print("No object: " + objectName);
		Frames(1);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.HasQuit; i++)
		{
			Engine.Frame();
			if (!RealTime) continue;
			clock.Start();
			// Frame n is due n frame times after the clock started (the third, at 1/30 s, at 100
			// ms); a late frame does not sleep, so the pace catches up.
			long due = (long)(++pacedFrames * Engine.FrameTime * 1000);
			if (due > clock.ElapsedMilliseconds) Thread.Sleep((int)(due - clock.ElapsedMilliseconds));
		}
	}
}
