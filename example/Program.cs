/*
 * Runs the game without a screen from text commands: it registers the scenes, loads gamestart,
 * then reads standard input a line at a time and turns each command into Host input calls and
 * 30-per-second frames. Engine output goes through Print, which folds identical consecutive lines
 * into a count, and Flush after each command writes that count before the next command's output. A
 * scene change is reported after the frame that caused it. A command with a missing or unparsable
 * argument prints a question-mark line, and the loop goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: loads the game's scenes on the engine stand-in, steps frames at 30 a second,
/// feeds typed input and prints what is drawn. One command a line on standard input; see README.
/// </summary>
public static class Program
{
	const float Frame = 1 / 30f;
	static string lastLine;
	static int repeats;

	// Repeated lines (one per unit per frame, say) are folded into a count.
	static void Print(string line)
	{
		if (line == lastLine) { repeats++; return; }
		Flush();
		Console.WriteLine(line);
		lastLine = line;
	}

	/// <summary>
	/// Writes the pending repeat count, then clears lastLine so that the next line is printed even
	/// if it equals the last one.
	/// </summary>
	static void Flush()
	{
		if (repeats > 0) Console.WriteLine("  (the line above {0} more times)", repeats);
		repeats = 0;
		lastLine = null;
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Host.quit; i++)
		{
			// The scene name is read before and after each step, so a load requested during a
			// frame is reported once, after that frame.
			string scene = Application.loadedLevelName;
			Host.Step(Frame);
			if (Application.loadedLevelName != scene) Print("scene: " + Application.loadedLevelName);
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static int Main(string[] args)
	{
		// If --prefs is the last argument, with no path after it, the default file is used.
		int at = Array.IndexOf(args, "--prefs");
		Host.UsePrefsFile(at >= 0 && at + 1 < args.Length ? args[at + 1] : "playerprefs.txt");
		Host.output = Print;
		Scenes.Register();
		Host.Load("gamestart");
		Print("scene: gamestart (type commands, one a line; see README)");
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # are skipped without running a frame.
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			try
			{
				if (!Run(w)) break;
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				// Too few words raise IndexOutOfRangeException and bad numbers raise
				// FormatException; both are reported here instead of ending the program.
				Print("? " + line);
			}
			// Flushing after every command keeps a fold count from running across two commands.
			Flush();
		}
		Flush();
		return 0;
	}

	static bool Run(string[] w)
	{
		// Looked up before the switch; it is null outside the battle scene, which move and turn
		// check.
		GameObject player = GameObject.FindWithTag("Player");
		switch (w[0])
		{
			case "frames": Frames(int.Parse(w[1])); break;
			// Seconds are converted to a whole number of frames, so 0.5 gives 15 frames.
			case "wait": Frames((int)Math.Round(F(w[1]) / Frame)); break;
			// A button acts during the frame that draws it; a second frame draws the result.
			case "click": Host.Click(F(w[1]), F(w[2])); Frames(2); break;
			case "key": Host.Press(w[1]); Frames(1); break;
			case "hold": Host.Hold(w[1]); break;
			case "release": Host.Release(w[1]); break;
			case "touch": Host.Touch(new Vector2(F(w[1]), F(w[2])), Vector2.zero, TouchPhase.Began); Frames(1); break;
			// A drag is a moved touch at the screen centre whose delta is the two numbers given.
			case "drag": Host.Touch(new Vector2(Screen.width / 2f, Screen.height / 2f), new Vector2(F(w[1]), F(w[2])), TouchPhase.Moved); Frames(1); break;
			case "move":
			case "turn":
				if (!player) { Print("no player in this scene"); break; }
				// Move takes x and z in the player's own frame, turned into world space by
				// TransformDirection before the controller moves.
				if (w[0] == "turn") player.transform.Rotate(0, F(w[1]), 0);
				else player.GetComponent<CharacterController>().Move(player.transform.TransformDirection(new Vector3(F(w[1]), 0, F(w[2]))));
				Frames(1);
				break;
			case "gui":
				// These listings use Console.WriteLine directly, so they bypass the repeat
				// folding.
				foreach (Drawn d in Host.drawn) Console.WriteLine(d);
				break;
			case "objects":
				foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.transform.parent == null))
					Console.WriteLine("{0} [{1}] {2}", go.name, go.tag, go.transform.position);
				break;
			case "prefs":
				foreach (var p in Host.Prefs) Console.WriteLine(p.Key + " = " + p.Value);
				break;
			case "scene": Console.WriteLine(Application.loadedLevelName + " (time " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s)"); break;
			// Returning false ends the input loop in Main.
			case "quit": return false;
			default: Print("? " + string.Join(" ", w)); break;
		}
		return true;
	}
}
