/*
 * Runs the game from a text script. Main reads the options and the data folder, starts the game,
 * then passes each line of standard input to Run, and prints a "[scene]" line whenever the loaded
 * level name changes. Each command becomes finger positions set on Host followed by one or more
 * Host.Step frames. Touch y values are given from the top and flipped against Screen.height. A
 * failing command prints "error:" and the loop goes on; "quit" and the end of input both reach
 * Host.Quit.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part of the game: builds the scenes, reads one command a line from standard input
/// (touches in screen pixels with the origin at the top left, as printed), runs frames and prints
/// what the screen shows. The end of input quits like closing the app.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		bool ongui = false;
		// The environment variable gives the data folder, and a later --data argument replaces it.
		string data = Environment.GetEnvironmentVariable("BOOMERANG_DATA");
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--ongui") ongui = true;
			else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else if (args[i] == "--screen" && i + 1 < args.Length)
			{
				// "768x1024" splits into a width of 768 and a height of 1024.
				string[] size = args[++i].Split('x');
				Host.SetScreen(int.Parse(size[0]), int.Parse(size[1]));
			}
		}
		// When neither source names a folder, saves go to the current directory.
		if (string.IsNullOrEmpty(data)) data = Directory.GetCurrentDirectory();
		Start(ongui, data);
		// With null as the last shown name, the starting scene is printed.
		string scene = SceneChanged(null);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "quit") break;
			// Skipped lines run no frame, so the scene check is skipped with them.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
			// This runs after failed commands too, so a scene a command loaded before it threw is
			// still reported.
			scene = SceneChanged(scene);
		}
		Host.Quit();
	}

	/// <summary>Starts the game at scene 0 with its saved progress in the folder data.</summary>
	public static void Start(bool ongui, string data)
	{
		Directory.CreateDirectory(data);
		Host.PersistentDataPath = Path.GetFullPath(data);
		// A fixed seed lets the same script replay the same way.
		UnityEngine.Random.InitState(1);
		Scenes.RegisterAll(ongui);
		Host.LoadScene(0);
	}

	static string SceneChanged(string shown)
	{
		if (Application.loadedLevelName != shown) Console.WriteLine("[scene] " + Application.loadedLevelName);
		return Application.loadedLevelName;
	}

	public static void Run(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "frames":
				Host.Step(int.Parse(w[1]));
				break;
			case "tap":
				// A tap takes two frames: one frame with the finger down, then one with no
				// fingers.
				Touch(w, 1);
				Host.SetFingers();
				Host.Step();
				break;
			// These commands hold the fingers for one frame and leave them set until "up" or
			// "tap".
			case "down":
			case "move":
				Touch(w, 1);
				break;
			case "up":
				Host.SetFingers();
				Host.Step();
				break;
			case "press":
				// Taking the raw line keeps the spaces inside the button text, so "press Start
				// Game" looks for "Start Game".
				Press(line.Substring(5).Trim());
				break;
			case "send":
				Send(w);
				break;
			case "screen":
				PrintScreen();
				break;
			case "gizmos":
				Console.WriteLine("gizmos: " + string.Join(" ", Host.DrawGizmos()));
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>One or two fingers held for one frame; the engine's y counts from the bottom.</summary>
	static void Touch(string[] w, int at)
	{
		// Integer division drops an odd trailing number: "down 100 200 300" gives one finger at
		// (100, Screen.height - 200).
		Vector2[] fingers = new Vector2[(w.Length - at) / 2];
		for (int i = 0; i < fingers.Length; i++)
			fingers[i] = new Vector2(Num(w[at + 2 * i]), Screen.height - Num(w[at + 2 * i + 1]));
		Host.SetFingers(fingers);
		Host.Step();
	}

	static void Press(string text)
	{
		// The first matching drawing of the last frame wins. Its rect counts y from the top, so
		// the centre is flipped before it is touched.
		foreach (GUIDrawing d in GUI.LastFrame)
		{
			// A button drawn without text is pressed by its style's name.
			if ((d.kind == "Button" || d.kind == "Toggle") && (d.text == text || string.IsNullOrEmpty(d.text) && d.style == text))
			{
				Vector2 c = d.rect.center;
				Host.SetFingers(new Vector2(c.x, Screen.height - c.y));
				Host.Step();
				Host.SetFingers();
				Host.Step();
				return;
			}
		}
		Console.WriteLine("no button \"" + text + "\"");
	}

	static void Send(string[] w)
	{
		// The object name is every word between the command and the last word: "send Coin Objects
		// Reset" sends "Reset" to "Coin Objects".
		string name = string.Join(" ", w, 1, w.Length - 2);
		GameObject target = GameObject.Find(name);
		if (target == null)
		{
			Console.WriteLine("no object \"" + name + "\"");
			return;
		}
		target.SendMessage(w[w.Length - 1]);
		Host.Step();
	}

	/// <summary>
	/// Null prints as "" and newlines are escaped, so each entry stays on one output line.
	/// </summary>
	static string Q(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";

	/// <summary>
	/// Prints at most two decimals with trailing zeros dropped: 3.456 prints as "3.46" and 2.0 as
	/// "2".
	/// </summary>
	static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

	static void PrintScreen()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach (GUIDrawing d in GUI.LastFrame)
		{
			string s = "  " + d.kind + " " + Q(d.text);
			if (string.IsNullOrEmpty(d.text) && !string.IsNullOrEmpty(d.style)) s += " style " + d.style;
			if (d.kind == "Toggle" || d.kind == "Slider") s += " value " + F(d.value);
			s += " at " + F(d.rect.x) + "," + F(d.rect.y) + " " + F(d.rect.width) + "x" + F(d.rect.height);
			if (d.alpha < 1f) s += " alpha " + F(d.alpha);
			if (!d.enabled) s += " disabled";
			Console.WriteLine(s);
		}
		foreach (GameObject g in Host.AllObjects())
		{
			// The parent prefix tells apart same-named children, such as the many "Background"
			// sprites.
			string name = g.transform.parent == null ? g.name : g.transform.parent.name + "/" + g.name;
			foreach (UILabel l in g.GetComponents<UILabel>())
				if (l.enabled) Console.WriteLine("  UILabel " + name + " " + Q(l.text) + (l.alpha < 1f ? " alpha " + F(l.alpha) : ""));
			foreach (UISprite s in g.GetComponents<UISprite>())
				if (s.enabled) Console.WriteLine("  UISprite " + name + " " + Q(s.spriteName) + (s.alpha < 1f ? " alpha " + F(s.alpha) : ""));
			foreach (GUIText t in g.GetComponents<GUIText>())
				if (t.enabled) Console.WriteLine("  GUIText " + name + " " + Q(t.text));
		}
	}
}
