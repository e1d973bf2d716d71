using System;
using System.IO;
using UnityEngine;

// Runs the game as the player does: a fresh start (statics as in a new process, engine reset) at
// scene 0, then the player's own commands; returns what the player printed.
static class Play
{
	static StringWriter output;
	public static string Data;

	// From the launch spot: a 50 pixel pull flies the wide loop through the tokens, a 25 pixel pull the
	// narrow loop into the rock.
	public static readonly string[] Standard = { "down 384 870", "move 384 895", "move 384 920", "frames 2", "up" };
	public static readonly string[] Narrow = { "down 384 870", "move 384 895", "frames 2", "up" };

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

	// From the title, through the level select and its loading wait, into the level.
	public static void ToLevel(int level)
	{
		Run("frames 60", "press LEVEL SELECT", "frames 90", "press " + level, "frames 300");
	}

	// Starts on saved progress that save writes, as an earlier run left it.
	public static void StartWithSaved(Action save, bool ongui = false)
	{
		Start(ongui);
		save();
		PreviewLabs.PlayerPrefs.Flush();
		Relaunch(ongui);
	}

	// Quits like closing the app and starts again on the same saved progress.
	public static void Relaunch(bool ongui = false)
	{
		Host.Quit();
		Start(ongui, Data);
	}
}
