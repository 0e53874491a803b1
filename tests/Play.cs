// Test helper: starts the start program's scene as the program does and plays it through the
// same pointer, on a fixed random seed and fresh PlayerPrefs.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>
	/// A fresh start of the program on the scene, with the saved level given.
	/// </summary>
	public static void Start(int iSavedLevel = 0, string scene = Scenes.sMatchThree)
	{
		Console.SetOut(TextWriter.Null);
		// A scene loaded at the end of the last test starts first, so the handlers it left on
		// static events are whole.
		Engine.Frame();
		PlayerPrefs.DeleteAll();
		if (iSavedLevel > 0) PlayerPrefs.SetInt("ILevel", iSavedLevel);
		GLOBAL.IPhase = 0;
		Block.iBlocksMoving = 0;
		Time.timeScale = 1;
		Input.bMouseHeld = false;
		Upsight.calls.Clear();
		Engine.errors.Clear();
		UnityEngine.Random.seed = 7;
		Scenes.Register();
		Engine.Load(scene);
		Engine.Frame();
	}

	/// <summary>
	/// Continues the saved level up to a settled board in play, its tutorial page closed.
	/// </summary>
	public static void Level(int iLevel)
	{
		Start(iLevel);
		Click(iLevel == 1 ? "OpenNewStoryChoiceButton" : "StoryGameButton");
		Until(() => Window == "NextLevelMenu");
		Click("NextLevelButton");
		Ready();
		if (Window != null && Window.StartsWith("Tutorial")) Click(Window + "Close");
	}

	/// <summary>
	/// Waits for the level's first settle with the tutorial check done and the board in play.
	/// </summary>
	public static void Ready()
	{
		Until(() => RULES_MATCHTHREE.RM3.bShowedTutorial && M3.GSM3_Current == GameStateM3.Play);
		Settle();
	}

	public static MATCHTHREE M3 { get { return MATCHTHREE.M3; } }

	/// <summary>
	/// The open window's name, or null.
	/// </summary>
	public static string Window
	{
		get
		{
			GameObject go = Windows.W.goCurrentWindow;
			return go != null && go.activeSelf ? go.name : null;
		}
	}

	public static void Click(string name) { Assert.True(Pointer.Click(name), name); }

	public static void Tap(int column, int row) { Assert.True(Pointer.Tap(column, row)); }

	public static void Wait(float seconds) { Engine.Run(seconds); }

	/// <summary>
	/// Runs frames until the condition holds, failing after the given game seconds.
	/// </summary>
	public static void Until(Func<bool> condition, float seconds = 20)
	{
		for (float t = 0; !condition(); t += Engine.fStep)
		{
			Assert.True(t < seconds, "timed out");
			Engine.Frame();
		}
	}

	/// <summary>
	/// Waits for the board to settle back into play.
	/// </summary>
	public static void Settle()
	{
		Wait(.1f);
		Until(() => M3.GSM3_Current == GameStateM3.Play && Block.iBlocksMoving == 0);
	}

	public static Block Gem(int column, int row)
	{
		return M3.goBlocks[column * M3.iRows + row].GetComponent<Block>();
	}

	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<TextMesh>().text;
	}

	/// <summary>
	/// Lays the gem numbers out by rows as the screen shows them, top row first.
	/// </summary>
	public static void Board(params string[] rows)
	{
		for (int row = 0; row < rows.Length; row++)
		{
			for (int column = 0; column < rows[row].Length; column++) Gem(column, row).iGemNumber = rows[row][column] - '0';
		}
	}
}
