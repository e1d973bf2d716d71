using System;
using System.IO;
using UnityEngine;

// Runs the game as the player does: a fresh start (statics as in a new process, engine reset) at
// scene 0, then the player's own commands; returns what the player printed.
static class Play
{
	static StringWriter output;
	public static string Data;

	public static void Start(bool ongui = false, string data = null)
	{
		// The data folder is set first: the static constructors read the saved progress.
		Data = data ?? Directory.CreateTempSubdirectory("boomerang").FullName;
		Host.PersistentDataPath = Data;
		Restart.Statics();
		Host.Reset();
		output = new StringWriter();
		Console.SetOut(output);
		Program.Start(ongui, Data);
	}

	// Runs the commands and returns what they printed.
	public static string Run(params string[] lines)
	{
		output.GetStringBuilder().Clear();
		foreach (string line in lines)
		{
			Program.Run(line);
		}
		return output.ToString();
	}

	public static string Screen()
	{
		return Run("screen");
	}

	// Quits like closing the app and starts again on the same saved progress.
	public static void Relaunch(bool ongui = false)
	{
		Host.Quit();
		Start(ongui, Data);
	}
}
