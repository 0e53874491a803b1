/*
 * Runs the match-three story game through the Play harness and checks what the player would see.
 * Each test starts a level, often lays gems on the fixed no-move board B, taps or drags, then
 * waits on simulated time and asserts on window names, label texts, PlayerPrefs, Upsight calls and
 * Engine.errors. Arrange and Chain build known matches on B, FullBoardNoMatch checks that a board
 * has settled, Gems filters the live blocks, and Continue clicks through to NextLevelMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StoryJobsTests
{
	// A board with no possible move: gem (c, r) is 1 + (c + r) % 3.
	static readonly string[] B = { "1231231", "2312312", "3123123", "1231231", "2312312", "3123123", "1231231" };

	/// <summary>
	/// The label text is compared as a string, so assertions use values like "20", not ints.
	/// </summary>
	static string Moves { get { return Play.Text("Moves"); } }

	/// <summary>
	/// Arguments come in triples of column, row and gem number; each call first resets to B, so
	/// earlier changes are lost.
	/// </summary>
	static void Arrange(params int[] cellGem)
	{
		Play.Board(B);
		for (int i = 0; i < cellGem.Length; i += 3) Play.Gem(cellGem[i], cellGem[i + 1]).iGemNumber = cellGem[i + 2];
	}

	// Gem n at (0,0), (1,1), (1,2), then (0,0) swapped with (1,0): column 1 rows 0-2 match.
	static void Chain(int n)
	{
		Arrange(0, 0, n, 1, 1, n, 1, 2, n);
		// The first tap selects (0,0) and the tap on the adjacent (1,0) swaps the two.
		Play.Tap(0, 0);
		Play.Tap(1, 0);
	}

	// Every cell holds a live gem at its place and no three in a line match.
	static bool FullBoardNoMatch()
	{
		for (int c = 0; c < Play.M3.iColumns; c++)
		{
			for (int r = 0; r < Play.M3.iRows; r++)
			{
				Block b = Play.Gem(c, r);
				// Positions are compared exactly, with row r at world y = -r, so a gem still
				// falling makes the check fail.
				if (b == null || b.transform.position != new Vector3(c, -r, 0)) return false;
				int n = b.iGemNumber;
				// Each cell only looks back two cells, so every line of three is tested once, at
				// its last cell.
				if (r > 1 && n == Play.Gem(c, r - 1).iGemNumber && n == Play.Gem(c, r - 2).iGemNumber) return false;
				if (c > 1 && n == Play.Gem(c - 1, r).iGemNumber && n == Play.Gem(c - 2, r).iGemNumber) return false;
			}
		}
		return true;
	}

	static List<Block> Gems(System.Func<Block, bool> which)
	{
		List<Block> l = new List<Block>();
		foreach (GameObject go in Play.M3.goBlocks)
		{
			if (which(go.GetComponent<Block>())) l.Add(go.GetComponent<Block>());
		}
		return l;
	}

	static void Continue(string button = "StoryGameButton")
	{
		Play.Click(button);
		// The default button continues the story; the retry test passes RetryStoryButton instead.
		Play.Until(() => Play.Window == "NextLevelMenu");
	}

	[Fact]
	public void LaunchShowsMainMenuMusicAdCallsAndContinueOnlyPastLevel1()
	{
		Play.Start(1);
		Assert.Equal("MainMenu", Windows.W.goCurrentState.name);
		Assert.True(Windows.W.goCurrentState.activeSelf);
		Assert.Equal("MenuMusic", Sound.S.ASMusic.clip.name);
		Assert.True(Sound.S.ASMusic.isPlaying);
		// Only the first three Upsight calls are checked, and in this order.
		Assert.Equal(new[] { "init", "requestAppOpen", "sendContentRequest game_launch" }, Upsight.calls.GetRange(0, 3));
		Assert.Null(GameObject.Find("StoryGameButton"));
		// Start(1) leaves StoryGameButton absent and Start(3) shows it.
		Play.Start(3);
		Assert.NotNull(GameObject.Find("StoryGameButton"));
	}

	[Fact]
	public void NewStoryAsksFirstThenResetsToLevel1PlaysMovieAndShowsPhase1()
	{
		Play.Start(7);
		// Clearing lastMovie makes the later wait see only a movie started by this click.
		Handheld.lastMovie = null;
		Play.Click("OpenNewStoryChoiceButton");
		Assert.Equal("NewStoryChoice", Play.Window);
		Play.Click("NewStoryGameButton");
		Assert.Equal(1, PlayerPrefs.GetInt("ILevel"));
		Assert.Equal(1, GLOBAL.IPhase);
		Play.Until(() => Handheld.lastMovie != null);
		Assert.Equal("Phase_1.mp4", Handheld.lastMovie);
		// No window is open while the phase movie plays.
		Assert.Null(Play.Window);
		Play.Until(() => Play.Window == "NextLevelMenu");
		Assert.StartsWith("Phase 1:", Play.Text("LevelDescription"));
		Assert.Equal("1 / 5", Play.Text("LevelOrder"));
		Assert.Contains("sendContentRequest story_start", Upsight.calls);
	}

	[Fact]
	public void ContinueShowsLevelInPhaseAndBestScoreOnceAnArkWasBuilt()
	{
		Play.Start(7);
		Continue();
		Assert.Equal("2 / 5", Play.Text("LevelOrder"));
		Assert.False(GameObject.Find("BestScore").renderer.enabled);
		Play.Start(7);
		// The prefs are set after Start and before Continue, so the menu reads them when it opens.
		PlayerPrefs.SetInt("IArksBuilt", 2);
		PlayerPrefs.SetInt("IBestScore_Level7", 1234);
		Continue();
		Assert.Equal("Best Score: 1234", Play.Text("BestScore"));
		Assert.Equal("Arks Built: 2", Play.Text("ArksBuilt"));
		Assert.True(GameObject.Find("BestScore").renderer.enabled);
		Assert.True(GameObject.Find("ArksBuilt").renderer.enabled);
	}

	[Fact]
	public void NextLevelBuildsBoardGoalsMovesAndHealthBarFromTheData()
	{
		// Level 11 has 8 columns and an axe goal, Goal_ZoharStone appears only above level 6, and
		// MoveMeter appears from level 3.
		foreach (int level in new[] { 2, 3, 11 })
		{
			Play.Level(level);
			Assert.Equal(level < 11 ? 7 : 8, Play.M3.iColumns);
			Assert.Equal(7, Play.M3.iRows);
			Assert.True(FullBoardNoMatch());
			Assert.Equal("20", Moves);
			Assert.Equal("0", Play.Text("Score"));
			Assert.Equal(level < 11 ? "3" : "4", Play.Text(level < 11 ? "Goal_Berries_Amount" : "Goal_Axe_Amount"));
			Assert.Equal("2", Play.Text("Goal_Rope_Amount"));
			Assert.Equal(level > 6, GameObject.Find("Goal_ZoharStone") != null);
			Assert.Equal(level >= 3, GameObject.Find("MoveMeter") != null);
		}
	}

	[Fact]
	public void SwapSelectsMatchesScoresRefillsChargesOneMoveOrSwapsBack()
	{
		Play.Level(10);
		Arrange(0, 0, 0, 1, 1, 0, 1, 2, 0);
		Transform cross = SelectionCross.SC.transform;
		Play.Tap(3, 3);
		Assert.Equal(new Vector3(3, -3, 0), cross.position);
		// (0,0) is not next to (3,3), so this tap moves the selection instead of swapping.
		Play.Tap(0, 0);
		Assert.True(cross.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, cross.position);
		Assert.Null(GameObject.Find("ArrowLeft"));
		Assert.Null(GameObject.Find("ArrowUp"));
		Assert.NotNull(GameObject.Find("ArrowRight"));
		Block[] chain = { Play.Gem(0, 0), Play.Gem(1, 1), Play.Gem(1, 2) };
		Play.Tap(1, 0);
		// The matched gems are destroyed before the move is charged; Moves still reads "20" until
		// the board settles.
		Play.Until(() => chain[0] == null && chain[1] == null && chain[2] == null);
		Assert.Equal("20", Moves);
		Play.Settle();
		Assert.Equal("19", Moves);
		Assert.Equal("100", Play.Text("Score"));
		Assert.Equal("1", Play.Text("Goal_MagicSeed_Amount"));
		Assert.True(FullBoardNoMatch());

		Play.Board(B);
		Play.Tap(3, 3);
		Block held = Play.Gem(3, 3), other = Play.Gem(4, 3);
		// The pointer steps x by 0.1 and y by 0.03 up to (3.4, -2.88), but the held gem ends at
		// (3.4, -3), so it follows only along the row.
		for (int i = 0; i <= 4; i++) Pointer.Press(new Vector3(3 + i * .1f, -3 + i * .03f, 0));
		Assert.Equal(new Vector3(3.4f, -3, 0), held.transform.position);
		Pointer.Release();
		// On B this swap makes no match, so the gems swap back and Moves stays at "19".
		Play.Tap(4, 3);
		Play.Until(() => Sound.S.AS.clip.name == "NoMatch");
		Play.Settle();
		Assert.Equal(held, Play.Gem(3, 3));
		Assert.Equal(other, Play.Gem(4, 3));
		Assert.Equal(new Vector3(3, -3, 0), held.transform.position);
		Assert.Equal("19", Moves);
		// held and dragged up off the board, then onto its neighbour: that neighbour is the second pick
		held = Play.Gem(3, 0);
		// Presses go from y 0 up to 0.8, above row 0, before the pointer moves onto the neighbour
		// at (4,0).
		for (int i = 0; i <= 4; i++) Pointer.Press(new Vector3(3, i * .2f, 0));
		Pointer.Press(new Vector3(4, 0, 0));
		Assert.Equal(held, Play.M3.SelectedBlock1);
		Assert.Equal(Play.Gem(4, 0), Play.M3.SelectedBlock2);
		Pointer.Release();
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ChainMakesOnePowerUpFromLevel2WhichCollectsItsBonus()
	{
		Play.Level(1);
		Chain(3);
		Play.Settle();
		Assert.Empty(Gems(b => b.bPowerUp));
		Play.Level(2);
		Chain(3);
		Play.Settle();
		Block p = Assert.Single(Gems(b => b.bPowerUp));
		Assert.Equal(3, p.iGemNumber);
		Assert.Equal("+3", p.goTextPlus.GetComponent<TextMesh>().text);
		Assert.True(p.goTextPlus.activeInHierarchy);
		// The power-up's row is read from its grid position; the asserts below place it in column
		// 1.
		int k = (int)p.v2GridPos.y;
		Assert.Equal(p, Play.Gem(1, k));
		// This overwrites the power-up's own gem with 0, so moving (3,k+1) up to (3,k) lines up
		// columns 1 to 3 of row k.
		Arrange(1, k, 0, 2, k, 0, 3, k + 1, 0);
		Play.Tap(3, k + 1);
		Play.Tap(3, k);
		GatherItem berries = Gather.G.GatherItems[0];
		// Berries start at 3 and the check expects one step straight to 0.
		Play.Until(() => berries.iAmount != 3);
		Assert.Equal(0, berries.iAmount);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CloudChainTakesTwoMovesAtOnceThenMoreOneByOne()
	{
		Play.Level(2);
		Chain(4);
		// A gem-4 chain charges two moves at once, 20 to 18, then more one at a time until 15,
		// with no score.
		Play.Until(() => Moves != "20");
		Assert.Equal("18", Moves);
		Play.Wait(.3f);
		Assert.Equal("18", Moves);
		Play.Until(() => Moves == "17", 1);
		Play.Settle();
		Play.Wait(1);
		Assert.Equal("15", Moves);
		Assert.Equal("0", Play.Text("Score"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void IdleBoardGlowsAPossibleMoveOrIsRebuiltWithoutOne()
	{
		Play.Level(2);
		Block old = Play.Gem(0, 0);
		Play.Board(B);
		// B has no possible move, so after the idle wait the old gems are destroyed and the board
		// is rebuilt.
		Play.Wait(5);
		Play.Until(() => old == null, 1);
		Play.Wait(.5f);
		Play.Settle();
		Assert.True(FullBoardNoMatch());
		Arrange(0, 0, 0, 1, 1, 0, 1, 2, 0);
		Play.Wait(5.5f);
		// A gem counts as glowing only while GemHint plays forward; the list follows the order of
		// goBlocks.
		List<Block> glow = Gems(b => b.goTexture.transform.parent.animation.IsPlaying("GemHint") && b.goTexture.transform.parent.animation["GemHint"].speed > 0);
		Assert.Equal(new[] { Play.Gem(0, 0), Play.Gem(1, 1), Play.Gem(1, 2) }, glow);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FinishedGoalGreysAddsPointsAndMovesOrRefillsInEndless()
	{
		Play.Level(2);
		Chain(3);
		Play.Settle();
		Assert.Equal("19", Moves);
		// With gem 3 cleared first, a gem-0 chain finishes the berries goal, shows a 10,000 popup,
		// greys the goal and adds back one move.
		Chain(0);
		Play.Until(() => GameObject.Find("ScorePopUp(Clone)") != null);
		Assert.Equal("10,000", Play.Text("ScorePopUp(Clone)"));
		Assert.Equal(Color.gray, GameObject.Find("Goal_Berries").renderer.material.color);
		Assert.Equal("19", Moves);
		Play.Until(() => Moves == "20", 2);
		Play.Wait(2);
		Assert.Equal("20", Moves);
		// 10200 = 100 + 10000 + 100 from the two chains and the goal bonus.
		Assert.Equal("10200", Play.Text("Score"));

		Play.Start(2);
		Play.Click("EndlessGameButton");
		Play.Until(() => RULES_MATCHTHREE.RM3.bShowedTutorial);
		Play.Settle();
		// In endless play, clearing gem 1 leaves the rope goal at "3" and the score at 600.
		Chain(1);
		Play.Settle();
		Assert.Equal("3", Play.Text("Goal_Rope_Amount"));
		Assert.Equal("600", Play.Text("Score"));
		Assert.Empty(Engine.errors);
	}

	// Row 4 reads 0 0 1 0 1 1; swapping its middle gems matches berries and rope at once.
	static void WinByDoubleMatch()
	{
		Arrange(0, 4, 0, 1, 4, 0, 2, 4, 1, 3, 4, 0, 4, 4, 1, 5, 4, 1);
		// After the swap row 4 reads 0 0 0 1 1 1.
		Play.Tap(2, 4);
		Play.Tap(3, 4);
	}

	[Fact]
	public void WonLevelFadesShakesSavesProgressAndPlaysPhaseAndFinalMovies()
	{
		Play.Level(2);
		WinByDoubleMatch();
		Play.Wait(1);
		Assert.Null(Play.Window);
		bool shook = false;
		// The |= keeps a shake seen on any poll, even if it has stopped before the menu opens.
		Play.Until(() => (shook |= CameraShake.CS.bShake) && Play.Window == "NextLevelMenu");
		Assert.Equal(3, PlayerPrefs.GetInt("ILevel"));
		Assert.Equal("10700", Play.Text("Score"));
		Assert.Equal(10700, PlayerPrefs.GetInt("IBestScore_Level2"));

		Play.Level(5);
		Handheld.lastMovie = null;
		WinByDoubleMatch();
		Play.Until(() => Play.Window == "NextLevelMenu");
		// Winning level 5 plays Phase_2 and opens the menu at 1 / 5 of phase 2.
		Assert.Equal("Phase_2.mp4", Handheld.lastMovie);
		Assert.StartsWith("Phase 2:", Play.Text("LevelDescription"));
		Assert.Equal("1 / 5", Play.Text("LevelOrder"));

		Play.Level(25);
		// Collected is called once per item until every goal needed this round is done, which wins
		// level 25.
		foreach (GatherItem g in Gather.G.GatherItems)
		{
			while (g.bNeededThisRound && !g.bDone) Gather.G.Collected((int)g.GT, 1);
		}
		Play.Until(() => Play.Window == "GameWin");
		Assert.Equal("Phase_6.mp4", Handheld.lastMovie);
		Assert.Equal(1, PlayerPrefs.GetInt("IArksBuilt"));
		Play.Click("GameWinButton");
		// Clicking GameWinButton resets ILevel to 1 and returns to MainMenu.
		Assert.Equal(1, PlayerPrefs.GetInt("ILevel"));
		Assert.Equal("MainMenu", Windows.W.goCurrentState.name);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void OutOfMovesOpensRetryWhichPlaysTheLevelAgain()
	{
		Play.Level(2);
		// The 40-pass bound ends the loop even if RetryMenu never opens.
		for (int i = 0; i < 40 && Play.Window != "RetryMenu"; i++)
		{
			Chain(3);
			Play.Settle();
		}
		Assert.Equal("RetryMenu", Play.Window);
		Assert.Contains("sendContentRequest story_fail", Upsight.calls);
		Continue("RetryStoryButton");
		Play.Click("NextLevelButton");
		Play.Wait(.5f);
		Play.Settle();
		Assert.Equal("20", Moves);
		Assert.True(FullBoardNoMatch());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MiniFloodClearsBottomRowEachIntervalOrWaitsForTheBoard()
	{
		Play.Level(3);
		List<Block> row = Gems(b => b.v2GridPos.y == 6);
		// Just before 20 seconds the thunder is silent; within the next 1.5 seconds the bottom row
		// is gone and one move is spent.
		Play.Wait(19.5f);
		Assert.False(Sound.S.asThunderUnique.isPlaying);
		Play.Until(() => row.TrueForAll(b => b == null), 1.5f);
		Assert.True(Sound.S.asThunderUnique.isPlaying);
		Play.Settle();
		Assert.Equal("19", Moves);

		row = Gems(b => b.v2GridPos.y == 6);
		// The chain lands just before the flood interval, so the flood waits while the game is not
		// in Play and the row survives until the board is ready.
		Play.Until(() => RULES_MATCHTHREE.RM3.timer.fTimer > 19.6f, 20);
		Chain(3);
		Play.Until(() => Play.M3.bCauseMiniFlood, 1);
		Assert.NotEqual(GameStateM3.Play, Play.M3.GSM3_Current);
		Assert.True(row.TrueForAll(b => b != null));
		Play.Until(() => row.TrueForAll(b => b == null), 3);
		Play.Settle();
		Assert.Equal("17", Moves);
		// a flood that takes the last move ends the level and the timer stays stopped
		RULES_MATCHTHREE.RM3.iMovesLeft = 1;
		Play.Until(() => Play.Window == "RetryMenu", 21);
		Assert.False(RULES_MATCHTHREE.RM3.timer.bKeepTime);
		Assert.Empty(Engine.errors);
	}
}
