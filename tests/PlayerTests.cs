using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void CommandLoopReadsStandardInputAndQuitsAtItsEnd()
	{
		string data = Directory.CreateTempSubdirectory("boomerang").FullName;
		// A fresh process: the game's statics, then the engine (the static constructors read saved progress).
		Host.PersistentDataPath = data;
		Restart.Statics();
		Host.Reset();
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Console.SetIn(new StringReader("frames 60\n# a comment\nfly away\nscreen\n"));

		Program.Main(new[] { "--data", data });

		string shown = output.ToString();
		Assert.Contains("[scene] Intro\n[movie] 768_1024.mp4\n[scene] TitleScreen\n", shown.Replace("\r", ""));
		Assert.Contains("unknown command: fly away", shown);
		Assert.Contains("Button \"LEVEL SELECT\"", shown);
		Assert.DoesNotContain("a comment", shown);
		// The end of input quits like closing the app: the title saves the progress.
		Assert.True(File.Exists(Path.Combine(data, "PlayerPrefs.txt")));
		Assert.Empty(Host.Exceptions);

		// --screen sets the screen size the intro movie is chosen by.
		Restart.Statics();
		Host.Reset();
		output.GetStringBuilder().Clear();
		Console.SetIn(new StringReader("frames 60\n"));
		Program.Main(new[] { "--data", data, "--screen", "640x960" });
		Assert.Contains("[movie] 640_960.mp4", output.ToString());
	}
}
