/*
 * Central rules for the match-three game. It holds the level, phase, move count and score, and
 * switches between story and endless mode. Menu buttons lead to StartStoryGame, StartEndlessGame
 * or StartNextLevel, which go through StartGame and InitializeGame and then fire the static
 * dOnLevelStart event. During play, UseMove counts moves down until EndOfLevel runs. The timer's
 * callback triggers a periodic mini flood. Pausing works through Time.timeScale and the board
 * state.
 */
using UnityEngine;

public class RULES_MATCHTHREE : MonoBehaviour 
{
	public static RULES_MATCHTHREE RM3;
	
    public 	GameBalance_MATCHTHREE 	GB;
    public 	MATCHTHREE 				M3;

	public delegate void DOnLevelStart(int iLevel);
	/// <summary>
	/// This is the only static event; the other delegates are instance fields on the RM3 singleton.
	/// </summary>
	public static event DOnLevelStart dOnLevelStart;
	public delegate void DOnNextLevel();
	public        DOnNextLevel dOnNextLevel;
	public delegate void DOnLevelEnd();
	public        DOnLevelEnd dOnLevelEnd;
	public delegate void DOnLevelWin();
	public        DOnLevelWin dOnLevelWin;
	public delegate void DTutorialCheck(int iLevel);
	public        DTutorialCheck dTutorialCheck;
	public 		  DEndlessMoveEvent dEndlessMoveEvent;
	
	public delegate void DEndlessMoveEvent(int percent);
	
    public int 		iMovesTotal;
    public int 		iMovesLeft;
	public int		iPhase;
    public int 		iLevel;
	public int 		iScore;
	public TextMesh	tmLevel;
    public TextMesh tmMoveLimit;
    public TextMesh tmMoveLimit_Shadow;
	public TextMesh tmScore;
	public TextMesh tmScore_Shadow;
	
	public bool 	bSetLevelManually;
	public int 		iManualLevel;
	public bool 	bShowedTutorial;
	
	public bool 	bPaused;    
	public bool 	bStartNewPhase;

	public bool		bEndlessMode;

	public GameObject 						goOutOfMoves;
	public GameObject						goLevelStart;
	public HealthBar						MoveMeter;

	public Timer							timer;


	public bool 							bWin;
	public bool								bGameOver;
	
	
	public GameObject						goEndlessPhaseBG;
	
		
	//GATHER STUFF
	public TextMesh							tmFinalScore;
	public TextMesh							tmHiScore;
	public TextMesh							tmBerriesGathered;
	public TextMesh							tmTarGathered;
	public TextMesh							tmRopeGathered;
	public TextMesh							tmStoneGathered;
	
	public Button3D							NewStoryGameButton;
	public Button3D							StoryGameButton;
	public Button3D							EndlessGameButton;
	public Button3D							NextLevelButton;
	public Button3D							RetryStoryButton;
	public Button3D							ReplayEndlessButton;
    
	void Awake()
	{
		RM3 = this;
		
		if( bSetLevelManually == true)
		{
			GLOBAL.ILevel = iManualLevel;
			ResetPlayerPrefs();
		}
		if( GLOBAL.IPhase == 0)
		{
			GLOBAL.ILevel = GLOBAL.ILevel;
		}
		
		print ("Global.iLevel = " + GLOBAL.ILevel);
		print ("Global.iPhase = " + GLOBAL.IPhase);

		
		// The fields are copied from GLOBAL, which keeps progress between scene loads.
		iLevel = GLOBAL.ILevel;
		iPhase = GLOBAL.IPhase;
		
		// Both volumes are reset to full each time this object wakes.
		GLOBAL.FMusicVolume = 1;
		GLOBAL.FSoundVolume = 1;
	}
	
    void Start () 
    {   
        GB = GameBalance_MATCHTHREE.GBM3;
        M3 = MATCHTHREE.M3;
		
		bWin = false;
		bGameOver = false;
		
		timer.dTimeEvent += MiniFlood;
		StoryGameButton.dButtonUp += StartStoryGame;
		EndlessGameButton.dButtonUp += StartEndlessGame;	
		NextLevelButton.dButtonUp += StartNextLevel;
		RetryStoryButton.dButtonUp += StartStoryGame;
		ReplayEndlessButton.dButtonUp += StartEndlessGame;
		NewStoryGameButton.dButtonUp += StartNewStoryGame;
		
    }

	public void StartNewStoryGame()
	{
		GLOBAL.ILevel = 1;
		GLOBAL.IPhase = 1;
		iLevel = 1;
		iPhase = 1; 
		// Clears the stored movie flags, so NewPhaseCheck can report each phase again.
		ResetPlayerPrefs();
		iScore = 0;
		
		BackgroundFX.BGFX.TreesBackOn();
		
		BackgroundFX.BGFX.PhaseLayersTurnOff(100);
		ArtFocus.AF.bPlayedFinalMovie = false;
		
		StartStoryGame();
	}
	
	void StartStoryGame()
	{
		print ("StartStoryGame()");
	
		Sound.S.StopMusic();
		Sound.S.Play(Sound.S.acButton);

		bEndlessMode = false;
								
		// At level 1 the phase movie plays, and MOVIE calls ArtFocus.Focused when it finishes.
		// Other levels call Focused directly.
		if(iLevel == 1)
		{
			bStartNewPhase = true;
			
			StartNewPhase();
		}
		if(iLevel != 1)
		{
			ArtFocus.AF.Focused();
		}
					
		// InitializeGame only resets flags and opens the Game state. Moves, phase and timer
		// interval are set by StartGame, which this method does not call.
		InitializeGame ();
		
		
		PlayHaven.PH.StoryStart();
		
	}
	
	void StartEndlessGame()
	{
		print ("StartEndlessGame()");
		
		if(ArtFocus.AF.FS_Current == FocusState.Wait)
		{
			ArtFocus.AF.UnFocus();
		}
		Sound.S.StopMusic();
		Sound.S.PlayMusic(Sound.S.acEndlessMusic);
		Sound.S.Play(Sound.S.acButton);
		
		bEndlessMode = true;

		StartGame();
		
		PlayHaven.PH.EndlessStart();
	}
	
	void StartNextLevel()
    {
		print ("StartNextLevel()");
		
		// Nothing happens beyond level 25. When NewPhaseCheck has set bStartNewPhase, the phase
		// movie plays instead of the next level starting.
		if(iLevel <= 25)
		{
			if(bStartNewPhase == false)
			{
				Sound.S.Play(Sound.S.acButton);
				
				if(dOnNextLevel != null)
				{
					dOnNextLevel();
				}
				
				StartGame();
			}
			else if(bStartNewPhase == true)
			{
				StartNewPhase();
			}
		}
    }
	
	public void StartNewPhase()
	{
		print ("StartNewPhase()");
		
		// Cleared first, so the next StartNextLevel call starts the game rather than replaying the
		// movie.
		bStartNewPhase = false;
		MOVIE.M.PlayMovie(GLOBAL.IPhase);
		
	}
	
	public void InitializeGame()
	{		
		print ("InitializeGame()");
		
		// PauseGame sets the time scale to 0, so every new game restores it.
		Time.timeScale = 1.0f;
		
		// Reloaded from GLOBAL, which EndOfLevel increments after a win.
		iLevel = GLOBAL.ILevel;

		bShowedTutorial = false;
		bGameOver = false;
		bWin = false;

		Windows.W.OpenState("Game");
	}
	
    public void StartGame()
    {
        print ("StartGame()");
		
		InitializeGame();
				

        if(bEndlessMode == false)
		{
			print ("STORY MODE");
			
			iPhase = GetPhase();
			// Balance arrays are indexed directly by level number; for example, level 7 reads
			// iMoves[7].
			iMovesLeft = GB.iMoves[iLevel];
			iMovesTotal = GB.iMoves[iLevel];
			timer.fInterval = GB.fMiniFloodInterval[iLevel];	
		}
		else if(bEndlessMode == true)
		{
			print ("ENDLESS MODE");
			
			iScore = 0;
			// Endless mode starts at the highest cloud level. UseMove later follows
			// GB.ICurrentCloudLevel and updates the flood interval to match.
			iPhase = GB.iCloudLevelMax;
			iMovesLeft = GB.ITotalEndlessMoves;
			iMovesTotal = GB.ITotalEndlessMoves;
			timer.fInterval = GB.iEndlessMiniFloodTime[iPhase];
			
			BackgroundFX.BGFX.EndlessMode();			
		}
			
		tmMoveLimit.text = "" + iMovesLeft;
		tmMoveLimit_Shadow.text = "" + iMovesLeft;
		
		tmScore.text = "" + iScore;
		tmScore_Shadow.text = "" + iScore;
		
		if(dOnLevelStart != null)
        {
            dOnLevelStart(iLevel);
        }
    }
	
    public void TutorialCheck()
    {
        print ("TutorialCheck() " + bShowedTutorial);
		
		
        // Does not set bShowedTutorial itself; the subscribers receive the level number.
        if(bShowedTutorial == false && dTutorialCheck != null)
		{
            dTutorialCheck(iLevel);
		}
    }
	
	public void PauseGame()
	{
		bPaused = true;					
			
		Time.timeScale = 0;
		M3.GSM3_Current = GameStateM3.Pause;       
		timer.PauseTime();
	}
	
	public void UnPauseGame() 
	{ 
		print ("UnPauseGame()");
		bPaused = false;
	
		Time.timeScale = 1.0F;
		M3.GSM3_Current = GameStateM3.Play;        
		Windows.W.CloseWindow();
	
		if(bEndlessMode == false)
		{
			// In story mode the timer resumes only on levels whose mini flood is enabled.
			if(GB.bMiniFlood[iLevel] == true)
			{
				timer.ResumeTime();
			}
		}
		else if(bEndlessMode == true)
		{
			timer.ResumeTime();
		}
	}

    public void UseMove(int i)
    {	
        // Worked example: with 1 move left, UseMove(2) gives -1. The level is lost and the meter
        // is not updated. With 3 left, it gives 1, and the meter shows 1/total.
        iMovesLeft -= i;
		
		
		if(bEndlessMode == true)
		{
			if(iPhase != GB.ICurrentCloudLevel)
			{
				iPhase = GB.ICurrentCloudLevel;
				timer.fInterval = GB.iEndlessMiniFloodTime[iPhase];
			}
		}
		
		// Spending two or more moves at once starts Gather's removal display, unless moves are
		// currently being added.
		if(i >= 2)
		{
			if(Gather.G.bAddingMoves == false)
			{
				Gather.G.StartRemovingMoves(i);
			}
		}
		
		if(iMovesLeft <= 0)
		{
			EndOfLevel("Lose");            
		}
		// At exactly 0 the level ends and the meter still updates to empty.
		if(iMovesLeft > -1)
		{
			SetMoveMeter();
		}
    }
	
	public void SetMoveMeter()
	{
		// Moves are clamped to the total first, so the meter never exceeds full.
		if(iMovesLeft > iMovesTotal)
		{
			iMovesLeft = iMovesTotal;
		}
		
		// The float cast avoids integer division; for example, 12 of 20 gives 0.6 instead of 0.
		MoveMeter.SetHealth((float)iMovesLeft/iMovesTotal);
		
		tmMoveLimit.text = "" + iMovesLeft;
		tmMoveLimit_Shadow.text = "" + iMovesLeft;
	}
	
	public int GetScore(int chainlength,int iPowerUpCount,int igemnum)
	{
		// The reward depends only on chain length; for example, a chain of 4 returns
		// GB.iScoreReward[4].
		return GB.iScoreReward[chainlength];
	}

	public void AddPoints(int chainlength,int iPowerUpCount,int igemnum)
	{
		int iAmount = GetScore(chainlength,iPowerUpCount,igemnum);

		iScore += iAmount;
		tmScore.text = "" + iScore;
		tmScore_Shadow.text = "" + iScore;
	}
	
	public void AddPoints(int iAmount)
	{
		iScore += iAmount;
		tmScore.text = "" + iScore;
		tmScore_Shadow.text = "" + iScore;
		
	}

    /// <summary>
    /// Timer callback. If the board is not in Play or moves are being added, the flood is deferred:
    /// M3.bCauseMiniFlood is set and the timer stops. In story mode this happens only on levels
    /// where the flood is enabled.
    /// </summary>
    public void MiniFlood()
    {
		if(bEndlessMode == false)
		{
			if(GB.bMiniFlood[iLevel] == true)
			{
				if(M3.GSM3_Current == GameStateM3.Play && Gather.G.bAddingMoves == false)
				{
					ActivateMiniFlood();
				}
				else
				{
					M3.bCauseMiniFlood = true;
					timer.StopKeepingTime();
				}
			}
		}
		
		if(bEndlessMode == true)
		{
			if(M3.GSM3_Current == GameStateM3.Play && Gather.G.bAddingMoves == false)
			{
				print ("part 1");
				ActivateMiniFlood();
			}
			else
			{
				print ("part 2");
				M3.bCauseMiniFlood = true;
				timer.StopKeepingTime();
			}
		}
    }
	
	
	public void ActivateMiniFlood()
	{
		Sound.S.ThunderUnique();
		
		// Clears row 6 and any selection, then sends the board through CheckForChains to
		// ReplaceChains after fPreReplaceChainsTime.
		M3.DestroyWholeRow(6);
		M3.SelectedBlock1 = null;
		M3.SelectedBlock2 = null;
		M3.SelectionCrossToggle(false, M3.v3InitialCrossPos);
		
		M3.GSM3_Current = GameStateM3.CheckForChains;
		M3.ChangeState(GameStateM3.ReplaceChains, M3.fPreReplaceChainsTime);
		
		// A flood costs one move, so it can end the level; then the timer stays stopped.
		UseMove(1);
		
		if(!bGameOver)
		{
			timer.StartKeepingTime();
		}
	}
	
	public void ShowResults()
	{
		// The high score is updated before the results are shown. PauseGame then freezes time
		// behind the window.
		if(iScore > GLOBAL.IEndlessHighScore)
		{
			GLOBAL.IEndlessHighScore = iScore;
		}
		
		
		Windows.W.OpenWindow("EndlessResults");
		PauseGame();
		
		tmFinalScore.text = "Score: " + iScore;
		tmHiScore.text = "Hi-Score: " + GLOBAL.IEndlessHighScore;
		tmBerriesGathered.text = "" + Gather.G.iBerriesGathered;
		tmTarGathered.text = "" + Gather.G.iTarGathered;
		tmRopeGathered.text = "" + Gather.G.iRopeGathered;
		tmStoneGathered.text = "" + Gather.G.iStoneGathered;
	}
	
	public void EndOfLevel(string sWinLose)
	{
		// Gather animations are cancelled, and bGameOver is set before any handler runs.
		// ActivateMiniFlood checks bGameOver to keep the timer stopped.
		Gather.G.CancelAddMove();
		Gather.G.CancelRemoveMove();
	
		bGameOver = true;
		timer.StopKeepingTime();
		
		if(bEndlessMode == false)
		{
			// In story mode, only "Win" and "Lose" act. In endless mode, any value shows the
			// results. dOnLevelEnd fires in every case.
			switch(sWinLose)
			{
				case "Win":
				{
					bWin = true;
					if(dOnLevelWin != null)
					{
						dOnLevelWin();
					}
		
					if(iLevel != 25)
					{
						PlayHaven.PH.StageComplete();
					}
					// Level 25 is treated as the final story level.
					if(iLevel == 25)
					{
						PlayHaven.PH.StoryWin();
					}
					
					GLOBAL.ILevel = GLOBAL.ILevel +1;
					
				break;
				}
				case "Lose":
				{
					Windows.W.OpenWindow("RetryMenu");
					PlayHaven.PH.StoryFail();
				break;
				}
				
			}
			
		}
		else if(bEndlessMode == true)
		{
			ShowResults();
			
			PlayHaven.PH.EndlessFail();
		}
		
		if(dOnLevelEnd != null)
		{
			dOnLevelEnd();
		}
		
		timer.StopKeepingTime();
	}
	
	/// <summary>
	/// Levels 5, 10, 15 and 20 return true only once: the stored flag is set on the first call. For
	/// example, at level 10 with flag 10 clear, it returns true; a second call returns false. The
	/// result becomes bStartNewPhase, which StartNextLevel reads.
	/// </summary>
	public bool NewPhaseCheck()
	{
		bool b = false;
		print ("NewPhaseCheck() in RM3 + " + GLOBAL.GetDisabledVideo(5));
		if(GLOBAL.GetDisabledVideo(5) == false)
		{
			print ("new phase!!!");
			if(iLevel == 5)
			{
				b = true;
				GLOBAL.SetDisabledVideo(5,1);
			}
		}
		if(GLOBAL.GetDisabledVideo(10) == false)
		{
			if(iLevel == 10)
			{
				b = true;
				GLOBAL.SetDisabledVideo(10,1);
			}
		}
		if(GLOBAL.GetDisabledVideo(15) == false)
		{
			if(iLevel == 15)
			{
				b = true;
				GLOBAL.SetDisabledVideo(15,1);
			}
		}
		if(GLOBAL.GetDisabledVideo(20) == false)
		{
			if(iLevel == 20)
			{
				b = true;
				GLOBAL.SetDisabledVideo(20,1);
			}
		}
		
		bStartNewPhase = b;
		return bStartNewPhase;
	}

	public int GetPhase()
	{		
		// Checks run in order, and a later match overwrites an earlier one. A level on a shared
		// bound, such as 6, gets the higher phase if BetweenEqual includes its ends. When no range
		// matches, iPhase keeps its previous value.
		if(iLevel.BetweenEqual(0,6) == true)
		{
			iPhase = 1;
		}
		if(iLevel.BetweenEqual(6,11) == true)
		{
			iPhase = 2;
		}
		if(iLevel.BetweenEqual(11,16) == true)
		{
			iPhase = 3;
		}
		if(iLevel.BetweenEqual(16,21) == true)
		{
			iPhase = 4;
		}
		if(iLevel.BetweenEqual(21,26) == true)
		{
			iPhase = 5;
		}
		
		return iPhase;
	}
	
	public int GetLevelInPhase(int level)
	{
		// The branch is chosen from the field iLevel, but the offset is subtracted from the
		// argument. The first match returns; for example, iLevel 7 with level 7 returns 2. When
		// nothing matches, the result is 0.
		if(iLevel.Between(0,6) == true)
		{
			print ("Phase 1");
			return level;
		}
		if(iLevel.Between(5,11) == true)
		{
			print ("Phase 2");
			return level - 5;
		}
		if(iLevel.Between(10,16) == true)
		{
			print ("Phase 3");
			return level - 10;
		}
		if(iLevel.Between(15,21) == true)
		{
			print ("Phase 4");
			return level - 15;
		}
		if(iLevel.Between(20,30) == true)
		{
			print ("Phase 5");
			return level - 20;
		}

		return 0;
	}
	
	public void ResetPlayerPrefs()
	{		
		GLOBAL.SetDisabledVideo(1,0);
		GLOBAL.SetDisabledVideo(5,0);
		GLOBAL.SetDisabledVideo(10,0);
		GLOBAL.SetDisabledVideo(15,0);
		GLOBAL.SetDisabledVideo(20,0);
		
		GLOBAL.ITutorialIndex = 0;
	}
	 
}
