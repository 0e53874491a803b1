/*
 * Rule-level xUnit tests that call the game's classes directly rather than clicking. They cover
 * level-to-phase maps, Chain records, MATCHTHREE's match scan, move charging and column packing,
 * Block's match check and grid coordinates. They also cover cloud levels, UseMove, Gather, Timer,
 * Windows, PlayerPrefs wrappers and the Between and Transform extensions. Most facts first start a
 * scene with Play.Start or Play.Level so the singletons exist, then overwrite gem numbers or
 * fields and read the results. Fill lays a match-free board, Check reruns the scan from cleared
 * records, and Rec flattens a Chain for comparison.
 */
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void LevelSetsPhaseByHalfOpenRangesAndKeepsItOutside()
	{
		// With no saved prefs, ILevel reads 1. Below, levels 1–5 give phase 1, 6–10 phase 2, and
		// so on up to 21–25 phase 5. Level 26 lies outside: the phase stays 5 while ILevel still
		// stores 26.
		PlayerPrefs.DeleteAll();
		Assert.Equal(1, GLOBAL.ILevel);
		int[] levels = { 1, 5, 6, 10, 11, 16, 21, 25 };
		int[] phases = { 1, 1, 2, 2, 3, 4, 5, 5 };
		for (int i = 0; i < levels.Length; i++)
		{
			GLOBAL.ILevel = levels[i];
			Assert.Equal(phases[i], GLOBAL.IPhase);
		}
		GLOBAL.ILevel = 26;
		Assert.Equal(5, GLOBAL.IPhase);
		Assert.Equal(26, GLOBAL.ILevel);
	}

	[Fact]
	public void ChainSetAllAndResetWriteThePassedChain()
	{
		Chain caller = new Chain();
		Chain target = new Chain();
		// SetAll and Reset write the chain passed in, not the one they are called on, so caller
		// keeps Length 0. Reset gives 0 for Index, Length and iPowerUpCount and −1 for Column and
		// GemNumber.
		caller.SetAll(target, 12, 3, 2, 1, 4);
		Assert.Equal(new[] { 12, 3, 2, 1, 4 }, new[] { target.Index, target.Length, target.Column, target.iPowerUpCount, target.GemNumber });
		Assert.Equal(0, caller.Length);
		caller.Reset(target);
		Assert.Equal(new[] { 0, 0, -1, 0, -1 }, new[] { target.Index, target.Length, target.Column, target.iPowerUpCount, target.GemNumber });
	}

	static RULES_MATCHTHREE RM { get { return RULES_MATCHTHREE.RM3; } }

	static void Fill()
	{
		for (int c = 0; c < Play.M3.iColumns; c++)
		{
			// (c + r) % 4 puts one gem along each diagonal, so neighbours in a column or row
			// always differ and no match exists; column 0 reads 0,1,2,3,0,1,2.
			for (int r = 0; r < Play.M3.iRows; r++) Play.Gem(c, r).iGemNumber = (c + r) % 4;
		}
	}

	static void Check()
	{
		MATCHTHREE m3 = Play.M3;
		// Clears the chain records, the chain index and every iChains slot to −1. It then runs
		// Checking on each cell in array order, as a fresh scan would.
		m3.ClearChainArrays();
		m3.iChainIndex = 0;
		System.Array.Fill(m3.iChains, -1);
		for (int i = 0; i < m3.goBlocks.Length; i++) m3.Checking(i);
	}

	static int[] Rec(Chain c)
	{
		return new[] { c.Index, c.Length, c.Column, c.GemNumber };
	}

	[Fact]
	public void CheckingRecordsRunsOfThreeToFiveOnceEach()
	{
		Play.Level(2);
		// Four runs: gem 4 in column 0 rows 0–2, gem 1 in column 6 rows 2–6, gem 2 in row 6
		// columns 0–3, and gem 3 in row 0 columns 3–5.
		Play.Board("4013330", "4101020", "4010101", "0101021", "1030101", "0301031", "2222031");
		Check();
		MATCHTHREE m3 = Play.M3;
		// A record's Index is the cell where its run ends (index = column × 7 + row), and for
		// horizontal chains Column holds the row. For example, the row-6 run of 2s ends at column
		// 3, index 3 × 7 + 6 = 27, and is stored as [27, 4, 6, 2].
		Assert.Equal(new[] { 2, 3, 0, 4 }, Rec(m3.VerticalChains[0]));
		Assert.Equal(new[] { 48, 5, 6, 1 }, Rec(m3.VerticalChains[1]));
		Assert.Equal(new[] { 27, 4, 6, 2 }, Rec(m3.HorizontalChains[0]));
		Assert.Equal(new[] { 35, 3, 0, 3 }, Rec(m3.HorizontalChains[1]));
		// The third slots stay empty, so runs of four and five are not also recorded as shorter
		// runs.
		Assert.Equal(0, m3.VerticalChains[2].Length + m3.HorizontalChains[2].Length);
		// a replaced prefix gives up the power-up it queued, so each chain keeps one
		Assert.Equal(new[] { 4, 2, 3, 1 }, System.Array.FindAll(m3.iChains, g => g != -1));
		Assert.True(m3.bFoundChain);
	}

	static int Cost(bool bEndless, int gem, int length)
	{
		// Each call starts level 2 afresh and lays a run of length gems at the top of column 0 on
		// the match-free board. It returns the moves ShowChains charged for that run.
		Play.Level(2);
		Fill();
		for (int r = 0; r < length; r++) Play.Gem(0, r).iGemNumber = gem;
		RM.bEndlessMode = bEndless;
		Check();
		int moves = RM.iMovesLeft;
		Play.M3.ShowChains();
		return moves - RM.iMovesLeft;
	}

	[Fact]
	public void ShowChainsChargesCloudChainsAndEveryEndlessMatch()
	{
		// In story, a run of gem 4 costs one less than its length (3 → 2, 5 → 4), and gem 1 costs
		// nothing. In endless, each of these runs costs one more: 3 and 1.
		Assert.Equal(new[] { 2, 3, 4, 0 }, new[] { Cost(false, 4, 3), Cost(false, 4, 4), Cost(false, 4, 5), Cost(false, 1, 3) });
		Assert.Equal(new[] { 3, 1 }, new[] { Cost(true, 4, 3), Cost(true, 1, 3) });
	}

	[Fact]
	public void ReOrderColumnsPacksSurvivorsDownAndSpawnsAbove()
	{
		Play.Level(2);
		GameObject[] b = Play.M3.goBlocks;
		GameObject[] old = (GameObject[])b.Clone();
		// Empties column 2's rows 1 and 4; column 2 spans indices 14–20.
		b[15] = b[18] = null;
		Assert.Equal(new[] { 19, 19 }, new[] { Play.M3.GetSpawnPos(14), Play.M3.GetSpawnPos(20) });
		Play.M3.ReOrderColumns();
		// The five survivors keep their order and fill indices 16–20, the bottom of the column.
		// The old block 14 now sits at 16 with grid position (2,2). The two freed top slots get
		// new blocks, and cells 13 and 21 of the neighbouring columns are untouched.
		GameObject[] kept = { old[14], old[16], old[17], old[19], old[20] };
		for (int k = 0; k < 5; k++)
		{
			Block block = b[16 + k].GetComponent<Block>();
			Assert.Same(kept[k], b[16 + k]);
			Assert.Equal(16 + k, block.iArrayNumber);
			Assert.Equal(new Vector2(2, 2 + k), block.v2GridPos);
		}
		Assert.Equal(new Vector3(2, 2, 0), b[14].transform.position);
		Assert.Equal(new Vector3(2, 1, 0), b[15].transform.position);
		Assert.Equal(15, b[15].GetComponent<Block>().iArrayNumber);
		Assert.Same(old[13], b[13]);
		Assert.Same(old[21], b[21]);
	}

	[Fact]
	public void MatchCheckNeedsTwoEqualGemsBeforeInColumnOrRow()
	{
		Play.Level(13);
		Fill();
		// These cells are (0,0) and (0,1), and Fill already gave (0,2) gem 2, so that cell has two
		// equal gems above it.
		Play.Board("2", "2");
		Assert.True(Play.Gem(0, 2).MatchCheck());
		Play.Gem(0, 1).iGemNumber = 1;
		Assert.False(Play.Gem(0, 2).MatchCheck());
		// Sets (0,4) and (1,4) to 2. Fill gave (2,4) (2 + 4) % 4 = 2, so it matches the two to its
		// left.
		Play.Board("", "", "", "", "22");
		Assert.True(Play.Gem(2, 4).MatchCheck());
		// Cells 5 and 6 of column 0 are the array slots just before (1,0), index 7, and both now
		// equal its gem 1. So the false result shows the look-back does not run into the previous
		// column.
		Play.Board("", "", "", "", "", "1", "1");
		Assert.False(Play.Gem(1, 0).MatchCheck());
		Block block = Play.Gem(3, 3);
		// Grid position comes from the array number: 19 = 2 × 7 + 5 gives (2,5), and 55 = 7 × 7 +
		// 6 gives (7,6), with no clamping to the seven columns.
		block.SetArrayNumber(19);
		Assert.Equal(new Vector2(2, 5), block.v2GridPos);
		block.SetArrayNumber(55);
		Assert.Equal(new Vector2(7, 6), block.v2GridPos);
		Assert.Equal(55, block.iArrayNumber);
	}

	[Fact]
	public void GetPhaseAndLevelInPhaseFollowILevel()
	{
		Play.Start();
		int[] levels = { 0, 5, 6, 10, 11, 15, 16, 20, 21, 25 };
		int[] phases = { 1, 1, 2, 2, 3, 3, 4, 4, 5, 5 };
		int[] inPhase = { 0, 5, 1, 5, 1, 5, 1, 5, 1, 5 };
		for (int i = 0; i < levels.Length; i++)
		{
			// Level 0 counts as phase 1 with 0 in phase. Otherwise each block of five levels maps
			// to positions 1–5 within it.
			RM.iLevel = levels[i];
			Assert.Equal(phases[i], RM.GetPhase());
			Assert.Equal(inPhase[i], RM.GetLevelInPhase(levels[i]));
		}
		// Levels outside 0–25 leave iPhase as set, here 3, and the level in phase for 30 is 0.
		RM.iPhase = 3;
		RM.iLevel = -1;
		Assert.Equal(3, RM.GetPhase());
		RM.iLevel = 30;
		Assert.Equal(0, RM.GetLevelInPhase(30));
		Assert.Equal(3, RM.GetPhase());
		// the old scene's Gather stays on dOnLevelStart and reads iLevel: leave it valid
		RM.iLevel = 7;
		Assert.Equal(7, RM.GetLevelInPhase(12));
	}

	[Fact]
	public void CloudLevelUsesRunningSumsWithSharedEndsGoingLower()
	{
		Play.Start();
		GameBalance_MATCHTHREE gb = GameBalance_MATCHTHREE.GBM3;
		// The running sums of these moves are 1, 3, 6, 10, 15 and 21.
		gb.iCloudLevelMoves = new[] { 1, 2, 3, 4, 5, 6 };
		Assert.Equal(21, gb.ITotalEndlessMoves);
		int[] moves = { 0, 1, 2, 3, 5, 6, 9, 10, 14, 15, 20, 21 };
		int[] levels = { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 0 };
		for (int i = 0; i < moves.Length; i++)
		{
			// The cloud level is how many of the sums 1, 3, 6, 10 and 15 are at most the moves
			// left. For example, 5 passes 1 and 3, giving 2, and 6 gives 3. Both 0 and the full 21
			// give 0.
			RM.iMovesLeft = moves[i];
			Assert.Equal(levels[i], gb.ICurrentCloudLevel);
		}
	}

	[Fact]
	public void UseMoveClampsAtTotalUpdatesMeterAndLosesAtZero()
	{
		Play.Level(2);
		// A negative charge cannot raise moves above level 2's total of 20.
		RM.UseMove(-3);
		Assert.Equal(20, RM.iMovesLeft);
		Assert.Equal(1f, RM.MoveMeter.fCurrentHealth);
		RM.iMovesLeft = 6;
		RM.UseMove(1);
		// The meter shows moves left over the total: 5 / 20 = 0.25.
		Assert.Equal(.25f, RM.MoveMeter.fCurrentHealth);
		Assert.Equal("5", Play.Text("Moves"));
		Assert.Null(Play.Window);
		RM.iMovesLeft = 1;
		RM.UseMove(1);
		// Reaching zero in story opens RetryMenu. A further charge keeps the count at 0 and the
		// meter empty.
		Assert.Equal("RetryMenu", Play.Window);
		Assert.Equal("0", Play.Text("Moves"));
		RM.UseMove(1);
		Assert.Equal("0", Play.Text("Moves"));
		Assert.Equal(0f, RM.MoveMeter.fCurrentHealth);
	}

	[Fact]
	public void StoryCollectCountsWhatIsOwedAndWinsOnTheLastGoal()
	{
		Play.Level(2);
		Gather g = Gather.G;
		GatherItem rope = g.GatherItems[5];
		int score = RM.iScore;
		// Only what is owed counts: the rope goal takes 2 of the 3 offered, is marked done and its
		// frame greyed, and the score rises by 500.
		g.Collected(5, 3);
		Assert.Equal(2, g.iCollected);
		Assert.Equal(0, rope.iAmount);
		Assert.True(rope.bDone);
		Assert.Equal(Color.gray, rope.trPosition.parent.renderer.material.color);
		Assert.Equal(500, RM.iScore - score);
		g.Collected(5, 1);
		g.Collected(1, 1);
		g.Collected(0, 2);
		Assert.Equal(4, g.iCollected);
		Assert.Equal("1", g.GatherItems[0].tmAmount.text);
		Assert.False(RM.bWin);
		// Item 0 shows 1 still owed, and this last gem wins the level and moves the saved level
		// from 2 to 3.
		g.Collected(0, 1);
		Assert.True(RM.bWin);
		Assert.Equal(3, GLOBAL.ILevel);
	}

	[Fact]
	public void EndlessCollectCountsEveryPickupAndRefillsGoals()
	{
		Play.Start();
		Play.Click("EndlessGameButton");
		Gather g = Gather.G;
		int score = RM.iScore;
		// In endless, every pickup counts (2 + 4 = 6), even beyond a goal.
		g.Collected(1, 2);
		g.Collected(5, 4);
		Assert.Equal(6, g.iCollected);
		Assert.Equal("3", g.GatherItems[5].tmAmount.text);
		Assert.Equal(1, g.iRopeGathered);
		Assert.Equal(500, RM.iScore - score);
		g.Collected(0, 2);
		Assert.Equal(3, g.GatherItems[0].iAmount);
	}

	[Fact]
	public void TimerFiresPerIntervalWaitsDurationAndPausesOrStops()
	{
		Play.Start();
		Timer t = new GameObject("T").AddComponent<Timer>();
		int events = 0, ends = 0, stops = 0;
		t.dTimeEvent += () => events++;
		t.dTimeEventEnd += () => ends++;
		t.dStopKeepingTime += () => stops++;
		t.fInterval = .09f;
		// The timer runs on engine frames: with a 0.09 s interval, 0.28 s gives two events. The
		// paused second adds no time, so one more event comes within 0.04 s of resuming.
		t.StartKeepingTime();
		Engine.Run(.28f);
		Assert.Equal(2, events);
		t.PauseTime();
		Engine.Run(1);
		t.ResumeTime();
		Engine.Run(.04f);
		Assert.Equal(3, events);
		Engine.Run(.06f);
		// Resume does not restart a stopped timer: no event fires in the next 0.08 s, and the stop
		// handler ran once.
		t.StopKeepingTime();
		t.ResumeTime();
		Engine.Run(.08f);
		Assert.Equal(new[] { 3, 1 }, new[] { events, stops });
		// Once fDuration is set, events run again. The fourth comes within 0.02 s, and the end
		// event fires only at the third 0.02 s step, after the 0.05 s duration.
		t.fDuration = .05f;
		Engine.Run(.02f);
		Assert.Equal(new[] { 4, 0 }, new[] { events, ends });
		Engine.Run(.02f);
		Assert.Equal(0, ends);
		Engine.Run(.02f);
		Assert.Equal(new[] { 4, 1 }, new[] { events, ends });
		// A zero interval stops the timer on the next frame and raises the stop event a second
		// time.
		t.fInterval = 0;
		Engine.Frame();
		Assert.False(t.bKeepTime);
		Assert.Equal(2, stops);
	}

	[Fact]
	public void OpeningAWindowOrStateClosesTheOpenWindow()
	{
		Play.Start(3);
		Windows w = Windows.W;
		// Opening a window removes the one open before from GameObject.Find. Opening a state
		// closes any window and the previous state's object.
		w.OpenNewStoryChoice();
		Assert.Equal("NewStoryChoice", Play.Window);
		w.OpenWindow("PauseMenu");
		Assert.Null(GameObject.Find("NewStoryChoice"));
		Assert.Equal("PauseMenu", Play.Window);
		w.OpenState("Game");
		Assert.Null(Play.Window);
		Assert.Null(GameObject.Find("MainMenu"));
		w.OpenState("MainMenu");
		// At level 1, OpenNewStoryChoice opens no window: it resets the score to 0 and switches to
		// the Game state.
		GLOBAL.ILevel = 1;
		RM.iScore = 50;
		w.OpenNewStoryChoice();
		Assert.Null(Play.Window);
		Assert.Equal(0, RM.iScore);
		Assert.Equal("Game", w.goCurrentState.name);
	}

	[Fact]
	public void GlobalPrefsReadOnlyKnownValues()
	{
		Play.Start();
		GLOBAL.BSoundOn = true;
		// A stored SoundOn other than 0 or 1 is ignored, and the value last set through the
		// property stands: true here, false after it is set to false.
		PlayerPrefs.SetInt("SoundOn", 5);
		Assert.True(GLOBAL.BSoundOn);
		GLOBAL.BSoundOn = false;
		Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
		PlayerPrefs.SetInt("SoundOn", 5);
		Assert.False(GLOBAL.BSoundOn);
		PlayerPrefs.SetInt("SoundOn", 1);
		Assert.True(GLOBAL.BSoundOn);
		// BShowedTutorial reads true only from 1, and its setter stores 1.
		PlayerPrefs.SetInt("BShowedTutorial", 2);
		Assert.False(GLOBAL.BShowedTutorial);
		GLOBAL.BShowedTutorial = true;
		Assert.Equal(1, PlayerPrefs.GetInt("BShowedTutorial"));
		// Best scores are kept per level, with 0 where none is saved. A disabled-video flag of 2
		// reads false and 1 reads true.
		GLOBAL.SetBestScore(3, 900);
		Assert.Equal(new[] { 900, 0 }, new[] { GLOBAL.GetBestScore(3), GLOBAL.GetBestScore(4) });
		GLOBAL.SetDisabledVideo(5, 2);
		Assert.False(GLOBAL.GetDisabledVideo(5));
		GLOBAL.SetDisabledVideo(5, 1);
		Assert.True(GLOBAL.GetDisabledVideo(5));
	}

	[Fact]
	public void NewPhaseCheckIsTrueOnceAtEachPhaseEnd()
	{
		Play.Start();
		string s = "";
		for (int i = 0; i < 50; i++)
		{
			// Levels run from 1 to 25 twice. NewPhaseCheck is true only at 5, 10, 15 and 20 on the
			// first pass and never at 25, and level 20's video ends up disabled.
			RM.iLevel = i % 25 + 1;
			if (RM.NewPhaseCheck()) s += RM.iLevel + " ";
		}
		Assert.Equal("5 10 15 20 ", s);
		Assert.True(GLOBAL.GetDisabledVideo(20));
		Assert.False(RM.bStartNewPhase);
	}

	[Fact]
	public void BetweenBoundsAndTransformSettersByAxis()
	{
		// Between excludes both ends, while BetweenEqual includes the lower end but not the upper:
		// for 5 to 10, 5 gives true and 10 false.
		Assert.Equal(new[] { false, true, false, true, false, false }, new[] { 5.Between(5, 10), 9.Between(5, 10), 10.Between(5, 10), 5.BetweenEqual(5, 10), 10.BetweenEqual(5, 10), 4.BetweenEqual(5, 10) });
		Assert.Equal(new[] { false, true, true, false }, new[] { 5f.Between(5, 10), 9.9f.Between(5, 10), 5f.BetweenEqual(5, 10), 10f.BetweenEqual(5, 10) });
		Play.Start();
		Transform p = new GameObject("P").transform;
		p.position = new Vector3(1, 1, 1);
		Transform t = new GameObject("T").transform;
		Transform u = new GameObject("U").transform;
		t.parent = u.parent = p;
		string[] axes = { "x", "y", "z", "w" };
		// The axis names x, y and z set that component to a + 2. The name w matches none, so its
		// value 5 is dropped, leaving (2, 3, 4).
		for (int a = 0; a < 4; a++)
		{
			t.SetPosition(axes[a], a + 2);
			u.SetLocalPosition(axes[a], a + 2);
			t.SetLocalScale(axes[a], a + 2);
		}
		Vector3 v = new Vector3(2, 3, 4);
		Assert.Equal(v, t.position);
		Assert.Equal(v, u.localPosition);
		Assert.Equal(v, t.localScale);
		t.localRotation = new Quaternion { x = 1 };
		// ResetTransformation returns position to zero, rotation to identity and scale to one.
		t.ResetTransformation();
		Assert.Equal(Vector3.zero, t.position);
		Assert.Equal(Quaternion.identity, t.localRotation);
		Assert.Equal(Vector3.one, t.localScale);
	}
}
