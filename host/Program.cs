// The start program: the engine's part. It builds the scene in code, runs the frame loop and takes
// the pointer as typed commands, one a line, printing the screen after each.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// Only the two-word form "--prefs PATH" given as the first two arguments picks the prefs
		// file. Any other arguments fall back to playerprefs.txt in the working directory.
		string sPrefs = args.Length > 1 && args[0] == "--prefs" ? args[1] : "playerprefs.txt";
		// Prefs load before any scene is built. One frame then runs before the first screen is
		// printed.
		PlayerPrefs.Load(sPrefs);
		Scenes.Register();
		Engine.Load(Scenes.sMatchThree);
		Engine.Frame();
		Console.WriteLine(Show());
		string sLine;
		// Input is split on spaces with empty entries removed, so runs of spaces count as one. The
		// loop stops at end of input or on quit, and both paths reach the save below.
		while ((sLine = Console.ReadLine()) != null && Command(sLine.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
		{
		}
		PlayerPrefs.Save(sPrefs);
		return 0;
	}

	/// <summary>
	/// Runs one typed command and prints the screen; false on quit.
	/// </summary>
	static bool Command(string[] w)
	{
		// A blank line yields no words and prints nothing, not even the screen.
		if (w.Length == 0) return true;
		Console.WriteLine("> " + string.Join(" ", w));
		try
		{
			switch (w[0])
			{
				case "click": Pointer.Click(w[1]); break;
				case "tap": Pointer.Tap(int.Parse(w[1]), int.Parse(w[2])); break;
				case "drag":
					// The word count picks the form. "drag 2 3 1.5 -4" has five words and drags
					// from cell column 2, row 3. "drag Gem 1 2" has four words and looks the first
					// word up as an object name.
					if (w.Length > 4) Pointer.Drag(Pointer.Cell(int.Parse(w[1]), int.Parse(w[2])), Number(w[3]), Number(w[4]));
					else Pointer.Drag(Pointer.Find(w[1]), Number(w[2]), Number(w[3]));
					break;
				case "wait": Engine.Run(Number(w[1])); break;
				case "pause": Engine.SendApplicationPause(true); break;
				case "resume": Engine.SendApplicationPause(false); break;
				case "show": break;
				case "quit": return false;
				// An unknown command prints the help and returns before the screen is printed.
				default:
					Console.WriteLine("Commands: click NAME, tap COLUMN ROW, drag NAME X Y, drag COLUMN ROW X Y, wait SECONDS, pause, resume, show, quit");
					return true;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
		{
			Console.WriteLine("Bad command: " + string.Join(" ", w));
			return true;
		}
		Console.WriteLine(Show());
		return true;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// The screen in text: state and window, music, buttons, texts and the board, where each gem
	/// is marked + for a power-up, @ when selected and ! when glowing as a hint.
	/// </summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder("==== screen\n");
		Windows w = Windows.W;
		if (w != null)
		{
			// The window is named only while its object exists and is active.
			bool bWindow = w.goCurrentWindow != null && w.goCurrentWindow.activeSelf;
			sb.Append("State: " + (w.goCurrentState != null && w.goCurrentState.activeSelf ? w.goCurrentState.name : "-"));
			sb.Append("   Window: " + (bWindow ? w.goCurrentWindow.name : "-"));
		}
		else
		{
			sb.Append("Scene: " + Application.loadedLevelName);
		}
		AudioSource music = Sound.S != null ? Sound.S.ASMusic : null;
		if (music != null) sb.Append("   Music: " + (music.isPlaying && music.clip != null ? music.clip.name : "-"));
		sb.Append(Time.timeScale == 0 ? "   (paused)" : "").Append(Camera.main == null ? "   (camera off)" : "").Append("\nButtons:");
		foreach (GameObject go in Engine.Objects)
		{
			Button3D b = go.GetComponent<Button3D>();
			// Gems carry Button3D too, so objects with a Block are left out here and drawn on the
			// board instead.
			if (b != null && go.activeInHierarchy && go.GetComponent<Block>() == null)
			{
				sb.AppendFormat(" {0}({1:F1},{2:F1})", go.name, go.transform.position.x, go.transform.position.y);
			}
		}
		sb.Append("\nTexts:");
		foreach (GameObject go in Engine.Objects)
		{
			TextMesh tm = go.GetComponent<TextMesh>();
			// Hidden renderers and empty texts are skipped, and line breaks print as " / " to keep
			// each text on one line.
			if (tm != null && go.activeInHierarchy && (go.renderer == null || go.renderer.enabled) && tm.text != "")
			{
				sb.Append("\n  " + go.name + ": " + tm.text.Replace("\n", " / "));
			}
		}
		MATCHTHREE m3 = MATCHTHREE.M3;
		// The board prints only while both MATCHTHREE and the Blocks holder are active in the
		// hierarchy. So it is absent while the Game state is closed.
		if (m3 != null && m3.goBlocks != null && m3.gameObject.activeInHierarchy && m3.trBlocks.gameObject.activeInHierarchy)
		{
			sb.Append("\nBoard " + m3.iColumns + "x" + m3.iRows + " (" + m3.GSM3_Current + "):");
			for (int row = 0; row < m3.iRows; row++)
			{
				sb.Append("\n ");
				for (int column = 0; column < m3.iColumns; column++)
				{
					// Column-major, the same layout Pointer.Cell uses for goPlayGrid. With 7 rows,
					// column 2 row 3 is index 2*7+3 = 17.
					GameObject go = m3.goBlocks[column * m3.iRows + row];
					Block b = go == null ? null : go.GetComponent<Block>();
					// Each cell is a space, the gem number and one mark character, or " . " when
					// the slot is empty.
					sb.Append(b == null ? " . " : " " + b.iGemNumber + Mark(b, m3));
				}
			}
		}
		return sb.ToString();
	}

	static string Mark(Block b, MATCHTHREE m3)
	{
		Animation anim = b.goTexture.transform.parent.animation;
		// Only one mark shows. Selection wins over the hint glow, which wins over the power-up
		// mark.
		if (m3.SelectedBlock1 == b) return "@";
		// GemHint counts only while it plays forward. A playing clip with zero or negative speed
		// shows no mark.
		if (anim.IsPlaying("GemHint") && anim["GemHint"].speed > 0) return "!";
		return b.bPowerUp ? "+" : " ";
	}
}
