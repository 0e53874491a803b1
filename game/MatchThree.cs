using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic; 

/// <summary>
/// Drives the whole board as a state machine: ChangeState queues the next state, WaitChangeState
/// enters it after a delay, and Update runs the per-frame handler for whatever state is current.
/// goBlocks is a flat array laid out column by column, so index = column * iRows + row within
/// that column.
/// </summary>
public class MATCHTHREE : MonoBehaviour
{
	public bool bDebug;
	public static MATCHTHREE M3;
	public RULES_MATCHTHREE RM3;
	public GameBalance_MATCHTHREE GB;
	public Button3D BugAlertButton;
	
	//GAME STATES........................................
	public GameStateM3 GSM3_Current;
	public GameStateM3 GSM3_Wait;
	//..................................................
	
	//CHAINS OF ACTUAL BLOCKS GO HERE....................
	public List<Chain> VerticalChains = new List<Chain>();
	public List<Chain> HorizontalChains = new List<Chain>();
	
	//SELECTED BLOCKS TO SWAPP............................
	public Block SelectedBlock1;
	public Block SelectedBlock2;
//..........................................................
	public int iRows;
	public int iColumns;
	
	public float fPreFallTime; 
	
	public float fPreCheckForChainsTime;
	
	public float fPreReplaceChainsTime;
	
	//ARRAY FOR BLOCKS........................................
	public GameObject[] goBlocks;
	public GameObject[] goSpawnBlocks;
	//.........................................................
	
	//ARRAY FOR GRID PIECES...................................
	public GameObject[] goPlayGrid;
	public GameObject[] goSpawnGrid;
	//.........................................................
	
	//GAMEOBJECT AND SPAWN POINT FOR DEBUG ALERT GAME OBJECT...
	public GameObject goDebugBugAlert;
	
	//GAMEOBJECT TO SPAWN NEW GAME BLOCKS......................
	public GameObject GameBlock;
		
	//GAMEOBJECT FOR GRID AND SPAWN GRID GAMBEOJECTS...........
	public GameObject goGridPosition;
	
	//SPAWN POSITION FOR BLOCKS................................
	public Vector3 v3SpawnPosition;
	
	//EMPTY TRANSFORMS FOR BLOCKS, PLAY AND SPAWN GRID...........
	public Transform trBlocks;
	public Transform trPlayGrid;
	public Transform trSpawnGrid;
	
	//GRID PIECES OFFSET.........................................
	public float fOffset;
	
	//MOVE CROSS.................................................
	public GameObject goSelectionCross;
	
	//CAMERA FOR ZOOMINGIN.......................................
	public Camera cZoomCamera;
	public Camera cMainCamera;
	
	public Vector3 v3InitialCameraPos;
	public Vector3 v3InitialCrossPos;
	
	public int iChainStartVertical_Index;
	public int iChainStartHorizontal_Index;
	
	//IF THERE"S A CHAIN TO CHECK........................................
	public bool bFoundChain;
	
	//TEXT COG FOR CHAIN AMOUNT..........................................
	public GameObject goChainTextHorizontal;
	public GameObject goChainTextVertical;
	//.......score PopUp..................................................
	public GameObject goScorePopUp;
	
	//bool for Times Up...................................................
	public bool bTimesUp;
	public bool bGameOver;
	
	//is it showing hints or not?.........................................
	public bool bShowingHint;
	
	//extra space added..................................................
	public Transform trExtraSpaces;
	public Renderer reExtraSpaces;
	
	//moves..............................................................
	public Renderer reMoveBox;
	
	//minflood...........................................................
	public bool bCauseMiniFlood;

	//ENDLESS AND STORY 
	public int iStoryModeMatches;
	public int iEndlessModeMatches;
	public bool bClearSelection;
	
	//...................................................................
	
	#region Awake&Start
	
	void Awake()
	{
		// Single static instance; other scripts reach the board through M3, so only one board may
		// exist in a scene.
		M3 = this;
	}
	
	void Start()
	{
		RM3 = RULES_MATCHTHREE.RM3;
		GB = GameBalance_MATCHTHREE.GBM3;
		// Subscribed in Start rather than OnEnable because RM3 is only fetched here; nothing
		// unsubscribes, so a destroyed board stays on the delegate.
		RM3.dOnLevelEnd += LevelEnd;
		Sound.S.PlayMusic(Sound.S.acMenuMusic);
	}
	#endregion
	
	#region OnEnable/Disable

	void OnEnable()
	{
		// Removed before it is added, so enabling the object again leaves one handler; OnDestroy
		// takes it off for good.
		RULES_MATCHTHREE.dOnLevelStart -= Reset;
		RULES_MATCHTHREE.dOnLevelStart += Reset;
	}
	
	void OnDestroy()
	{
		RULES_MATCHTHREE.dOnLevelStart -= Reset;
	}
	#endregion
	
	#region StateSwitching
	
	/// <summary>
	/// Only the last requested state survives: GSM3_Wait is overwritten, so if two calls overlap,
	/// both coroutines enter whichever state was requested last.
	/// </summary>
	public void ChangeState(GameStateM3 gsm3, float waittime)
	{
		   	GSM3_Wait = gsm3; //update what next state to go to from current state
			// Started by name so it could be stopped with StopCoroutine("WaitChangeState"); a wait
			// time of 0 still defers the switch by one frame.
			StartCoroutine ("WaitChangeState", waittime);
	}
	
	IEnumerator WaitChangeState(float waittime)
	{
		yield return new WaitForSeconds (waittime);
		// The state is read from GSM3_Wait after the delay, not captured when the call was made.
		GSM3_Current = GSM3_Wait; //set new state
		
		switch(GSM3_Current) //switch current statee
		{
		case GameStateM3.Setup://if new state is setup
			SetUp();
			break;
		case GameStateM3.Play://if new state is play
			Play();
		
			break;
		case GameStateM3.CheckForChains:
			CheckForChains();
			break;
		case GameStateM3.ReplaceChains:
			ReplaceChains();
			break;
		case GameStateM3.Fall:
			Fall();
			break;
		case GameStateM3.Pause:
			Pause();
			break;
		case GameStateM3.GameOver:
			GameOver();
			
			break;
		case GameStateM3.Move:
			Move();
			break;
		}
	}
	#endregion
	
	
	void Update()
	{
		switch(GSM3_Current)//switch selected state
		{
		case GameStateM3.Setup://if current state is setup
			SetUpUpdate();
			break;
		case GameStateM3.Play://if current state is play
			PlayUpdate();
			break;
		case GameStateM3.CheckForChains://if current state is checkforchains
			CheckForChainsUpdate();
			break;
		case GameStateM3.ReplaceChains://if current state is replacechains
			ReplaceChainsUpdate();
			break;
		case GameStateM3.Pause://if current state is paused
			PauseUpdate();
			break;
		case GameStateM3.Move:
			MoveUpdate();
			break;
		case GameStateM3.Fall:
			FallUpdate();
			break;
		}
	}
	
	#region Game States
	
	/// <summary>
	/// resets the whole board, level stuff etc
	/// </summary>
	/// <param name="iLevel">new level to use</param>
	private void Reset(int iLevel)
	{
		// Setup is entered next frame at the earliest, so iBlocksMoving is already zero by the
		// time SetUp runs.
		ChangeState(GameStateM3.Setup,0);
		iBlocksMoving = 0;
	}
	
	
	private void LevelEnd()
	{
		print ("LevelEnd");
	}
	
	
	void SetUp()
	{
		if(bDebug)
		{
			print("Setup()");
		}
	
		//resets bool....................
		bGameOver = false;
		
		//clears blocks.................
		E.e.EventCheck("RemoveBlocksEvent");
		
		//grid size......................
		iRows = GameBalance_MATCHTHREE.GBM3.iRows[RM3.iLevel];
		iColumns = GameBalance_MATCHTHREE.GBM3.iColumns[RM3.iLevel];
		
		//sets array size for each grid....
		goBlocks = new GameObject[iRows * iColumns];
		goSpawnBlocks = new GameObject[iRows * iColumns];
		goPlayGrid = new GameObject[iRows * iColumns];
		goSpawnGrid = new GameObject[iRows * iColumns];
		// Every board array is sized to the full cell count; SpawnBlocks and ReOrderColumns index
		// all of them with the same cell numbers.
		goTempColumn = new GameObject[iRows * iColumns];
		
		//get initial cross position..............
		v3InitialCrossPos = goSelectionCross.transform.position;
		
		//makes sure cam is turned off if for any reason it's on in the editor
		cZoomCamera.enabled = false;
		
		//sets up grid
		GenerateGrid();
		
		//Instantiate Blocks from grid..........
		SpawnBlocks();
		// A fresh board drops in, and Fall leads to CheckForChains, so a starting board that has
		// matches clears itself before play.
		ChangeState(GameStateM3.Fall, fPreFallTime);
	}
	
	private void SetUpUpdate()
	{
		
	}
	
	void Play()
	{
		// A move is charged only once a player swap has resolved back into Play, and not while
		// moves are being added.
		if(bChainStartedByPlayer && Gather.G.bAddingMoves == false)
		{
			bChainStartedByPlayer = false;
			RM3.UseMove(1);
		}
		if(bDebug)
		{
			print ("Play()");
		}
		// Play always starts with nothing selected, even if an earlier state left a selection
		// behind.
		SelectedBlock1 = null;//sometimes this bugs out.. so make sure in play state we dont have any blocks selected
		SelectedBlock2 = null;
		
		ClearChainArrays();	
	}
	
	private	void PlayUpdate()
	{
		if(bGameOver)
		{
			bTimesUp = true;
			print("PlayUpdate()");
			ChangeState(GameStateM3.GameOver, 0);//go to gameover
		}
	}
	
	void Move()
	{
		if(bDebug)
		{
			print ("Move()");
		}
		// With no moves left, the swap, including the swap back after a failed match, is skipped
		// and the state stays Move.
		if(RM3.iMovesLeft > 0)
		{
			MoveSelectedBlocks(bClearSelection);
		}
 
	}
	
	void MoveUpdate()
	{
		
	}
	#endregion
	
	#region Hints
	
	public void ShowHints()
	{
		if(bDebug)
		{	
			print("ShowHints()");
		}
		// Hints are gathered once per idle period; bShowingHint stays true until WaitToShowHints
		// or SpawnBlocks clears it.
		if(GSM3_Current == GameStateM3.Play && bShowingHint == false)
		{		
			if(bDebug)
			{				
				print("bShowintHint = " + bShowingHint);
			}
			for(int j = 0; j < goBlocks.Length; j++)
			{
				HintChecking(j);//check every block
			}
				PickHintToShow();
				bShowingHint = true;
		}
	}
	#endregion
	
	#region Checking & Chains -EACH UPDATE ~checkforchains`checkforchainsupdate.........
	
	void CheckForChains()//filled empty blocks
	{
		if(bDebug)
		{
			print("CheckForChains()");
		}
		// Chain lists and the spawn list are emptied before a full scan; Checking appends into
		// them using the running indices.
		ClearChainArrays();//clear chains
		ClearSpawnBlocks();
		
		for(int i = 0; i < goBlocks.Length; i++)
		{
			Checking(i);//checks if it's a chain or not
		}
		
		if(bDebug)
		{
			print("Done Checking");
		}
		
		switch(bFoundChain)//check to see if we found chains
		{
		     case false:	
			     // A pending mini flood takes priority over the no-match handling, and the state
			     // is left unchanged here.
			     if(bCauseMiniFlood)
			     {
			     	RM3.ActivateMiniFlood();
			     	bCauseMiniFlood = false;
			     	return;
			     }
			
				     switch(bGameOver)
				      {
				         case false:
							     // A selection with no match means the player's swap failed: Move
							     // runs again with bClearSelection set, which swaps the two blocks
							     // back and then clears the selection.
							     if(SelectedBlock1 != null)
							     {	
								     Sound.S.Play(Sound.S.acNoMatch);
							     	bChainStartedByPlayer = false;
								     bClearSelection = true;
							     	ChangeState(GameStateM3.Move, 0);//chain wasnt found so swap the blocks back
							     }
							     // Checked after the branch above, so after a failed swap this
							     // runs only once ChangeState has fired; here the selection is
							     // still set, so only the cascade or idle path returns to Play.
							     if(SelectedBlock1 == null)
							     {
								     ChangeState(GameStateM3.Play, 0);//chain wasnt found so go back to play
								     WaitToShowHints();
							     }
							    break;
								 case true:
								   ChangeState(GameStateM3.GameOver, 0);//game is over
								 break;
							 	}
							 
		     break;
		     
		     case true://chain was foundd
				     // Reset here because Checking only ever sets this flag, never clears it.
				     bFoundChain = false;
				     ClearSelection();
				     // Invoke with 0 delays ShowChains until later this frame, after the chain
				     // lists are complete.
				     Invoke("ShowChains", 0);
				     ChangeState(GameStateM3.ReplaceChains,fPreReplaceChainsTime);//replace block with actual chain
		     break;
		 }
	}
	
	public void WaitToShowHints()
	{
		bShowingHint = false;
		// The whole seconds from the balance table set the idle delay; MoveSelectedBlocks and
		// StopHintCheck cancel it.
		Invoke ("ShowHints", GameBalance_MATCHTHREE.GBM3.iHintTime);
	}
	
	void CheckForChainsUpdate()
	{

	}
	
	#endregion
	
	#region ReplaceChains ~replacechains`replacechainsupdate.........
	
	void ReplaceChains()
	{
		if(bDebug)
		{
			print("ReplaceChains()");
		}
		
		// Matched blocks are destroyed through the event first; ReOrderColumns then fills the null
		// slots they leave behind.
		E.e.EventCheck("DestroyBlocks");
	
		SpawnChainPoints();//shows how good of a chain

		// Deferred by Invoke(0), so the columns are compacted later this frame, after the chain
		// points have been read.
		Invoke("ReOrderColumns", 0);//remove white gaps and set blocks in proper order
		
		ChangeState(GameStateM3.Fall, fPreFallTime);//check for more chains
	}
	
	void ReplaceChainsUpdate()
	{
		
	}
	#endregion
	
	float fFallTimer;
	
	#region Fall~falling`fallingupdate GameStateM3.Fall
	void Fall()
	{
		// Restarted on each fall; FallUpdate uses it as a timeout.
		fFallTimer = 0;
		
		if(bDebug)
		{
			print("Fall()");
		}		
		E.e.EventCheck("Fall");
	}
	
	void FallUpdate()
	{
		fFallTimer += Time.deltaTime;
		//check for gameover
		if(RULES_MATCHTHREE.RM3.bGameOver == true)
		{
			fFallTimer = 0;
			BlocksDoneMoving();
		}
		//bugalert
		if(fFallTimer >= 1.1f)
		{
			print("Bug Alert!!!!");
			fFallTimer = 0;
			BlocksDoneMoving();
		}
	}
	#endregion
	
	#region Pause~pausing`pausingupdate GameStateM3.Pause
	void Pause()
	{
		
	}
	
	void PauseUpdate()
	{
		
	}
	#endregion
	
	#region GameOver~gameovering`gameoverupdate GameStateM3.GameOver..........
	
	void GameOver()
	{
		if(bDebug)
		{
			print("GameOver()");
		}
		print ("GameOver");
		
		SelectionCrossToggle(false, v3InitialCrossPos);
		
		print ("bTimesUp =  " +  bTimesUp);
		
		// With time up, results are left to other code; otherwise the lose screen shows after one
		// second.
		switch(bTimesUp)
		{
		case true:
			break;
		
		case false:
			Invoke("ShowResults", 1);
			break;
		}
	}
	
	void ShowResults()
	{
		bGameOver = false;
		// Ends as a loss only when the rules have neither a win nor a game over recorded.
		if(RM3.bWin == false && RM3.bGameOver == false)
		{
			CancelInvoke("ShowResults");
			print("ShowResults()");
			RM3.EndOfLevel("Lose");
		}
	}
	#endregion 
	
	#region Methods...
	
	void GenerateGrid()
	{
		if(bDebug)
		{
			print("GenerateGrid()");
		}
		int count = 0;
		
		// Play cells are laid out column by column: each inner pass steps down by fOffset, and
		// then x moves over one column. With fOffset 1 and iRows 3, cells 0..2 sit at x 0, y
		// 0/-1/-2.
		for(int ii = 0; ii < iColumns; ii++)//columns 
		{
			
			for(int jj = 0; jj < iRows; jj++)//row
			{
				GameObject newGridPosition = Instantiate(goGridPosition, v3SpawnPosition, goGridPosition.transform.rotation) as GameObject;
				newGridPosition.transform.parent = trPlayGrid;
				goPlayGrid[count] = newGridPosition;
				count++;
					v3SpawnPosition.y -= fOffset;
		
			}
			v3SpawnPosition.y = 0;
			v3SpawnPosition.x += fOffset;
		}
		
		// The spawn grid is the same layout lifted up by one column height, so new blocks drop in
		// from above their column.
		v3SpawnPosition = new Vector3(0, fOffset * iRows, 0);
		count = 0;
		//spawain grid
		for(int ii = 0; ii < iColumns; ii++)
		{
			for(int jj = iRows; jj > 0; jj--)
			{
				GameObject newSpawnPosition = Instantiate(goGridPosition, v3SpawnPosition, goGridPosition.transform.rotation) as GameObject;
				newSpawnPosition.transform.parent = trSpawnGrid;
				goSpawnGrid[count] = newSpawnPosition;
				count++;
				v3SpawnPosition.y -= fOffset;
				
			}
			v3SpawnPosition.y = (fOffset * iRows);
			v3SpawnPosition.x += fOffset;
		}
		
		// Reset so that a later SetUp builds the grid from the origin again.
		v3SpawnPosition = new Vector3(0, 0, 0);//each array number has it's own grid position and the grid position has a vector3
	}
	
	public void ReOrderColumns()
	{
		if(bDebug)
		{
			print("ReOrderColumns()");
		}
		//threeboard
		int destroyed = iRows -1;
		int last = 0;
		while(last < goBlocks.Length)
		{
			for(int i = (iRows -1); i > -1; i--)
			{
				// Walks the column from its top index down; destroyed is the next free slot
				// counted from the top, so the surviving blocks keep their order.
				if(goBlocks[last+i] != null)
				{
					goTempColumn[destroyed + last] = goBlocks[last + i];
					goBlocks[last + i] = null;
					goTempColumn[destroyed + last].GetComponent<Block>().SetArrayNumber(destroyed + last);
					destroyed --;
				}
				
			}
			// Moves the packed blocks back into the null slots; this pass runs over the whole
			// array but only touches the current column, because goTempColumn holds nothing else.
			for(int j = 0; j < goBlocks.Length; j++)
			{
				if(goBlocks[j] == null)
				{
					goBlocks[j] = goTempColumn[j];
					goTempColumn[j] = null;
				}
			}
			destroyed = iRows -1;
			last += iRows;
		}
		//endthreeboard
		SpawnBlocks();	
	}
	
	public void SpawnBlocks()
	{
		if(bDebug)
		{
			print("SpawnBlocks()");
		}
		// Cleared before the game-over check, so it is reset even when nothing spawns.
		bShowingHint = false;//if we're spawning then it's been a match so no hints
		//check for gameover
		if(RM3.bGameOver == true)
		{
			return;
		}
		for(int i = 0; i < goBlocks.Length; i++)//over the blocks array
		{
			if(goBlocks[i] == null)//if its empty
			{
				int j = GetSpawnPos(i);//position to spawn
				
				GameObject spawnBlock = Instantiate(GameBlock, goSpawnGrid[j].transform.position, GameBlock.transform.rotation) as GameObject;//instantiate
				spawnBlock.transform.parent = trBlocks;
				spawnBlock.GetComponent<Block>().SetArrayNumber(i);
				// goSpawnBlocks collects only this round's new blocks, in order, so indices
				// 0..iDestroyed-1 are valid below.
				goSpawnBlocks[iDestroyed] = spawnBlock;
				iDestroyed++;
				
				goBlocks[i] = spawnBlock;//set the array to hold this object
			}
		}
		//^generates new blocks --and sets the blocks array to hold the new blocks
	
		
		if(iDestroyed > 0)
		{
			// iChains is assumed to hold 36 entries; each non -1 entry is a matched gem type that
			// becomes a power-up on a random new block.
			for(int chainindex = 0; chainindex < 36; chainindex++)
			{
				if(iChains[chainindex] != -1)
				{
					int i = UnityEngine.Random.Range(0, iDestroyed);
					// Retries until it finds a block without a power-up; if there are more chains
					// than new blocks, this never ends.
					while(goSpawnBlocks[i].GetComponent<Block>().bPowerUp == true)
					{
						i = UnityEngine.Random.Range(0, iDestroyed);
					}
					goSpawnBlocks[i].GetComponent<Block>().PowerUp(iChains[chainindex]);
				}
			}
			iChainIndex = 0;
			iDestroyed = 0;
			// Resets every slot to -1 so the next round starts with no pending power-ups.
			for(int chainindex = 0; chainindex < 36; chainindex++)
			{
				iChains[chainindex] = -1;
			}
		}
	}

	/// <summary>
	/// Returns a spawn grid slot for cell i. It finds the column of i from its multiple of
	/// iRows, counts the null cells in that column, and places the block at empties-1 below the
	/// column top. With iRows 5 and i = 7, the column is 1; with 2 empties, the slot is 5 + 4 -
	/// 1 = 8.
	/// </summary>
	public int GetSpawnPos(int i)
	{
		int iwhichcolumn = 0;
		int iemptyBlocks = 0;
		int j = 0;
		while(j < goSpawnBlocks.Length)
		{
			if(i >= j)
			{
				iwhichcolumn = j / iRows;
			}
			j += iRows;
		}
		for(int k = 0; k < iRows; k++)
		{
			if(goBlocks[iwhichcolumn * iRows + k] == null)
			{
				iemptyBlocks++;
			}
		}
		return iwhichcolumn * iRows + (iRows -1) - (iemptyBlocks - 1);
	}
	
	public void ClearSpawnBlocks()
	{
		if(bDebug)
		{
			print ("ClearSpawnBlocks()");
		}
		for(int i = 0; i < goSpawnBlocks.Length; i++)
		{
			goSpawnBlocks[i] = null;
		}
	}
						
	#endregion
	
	#region Chain Methods......................

	
	/// <summary>
	/// Looks only toward lower indices from block i, down its column and back across its row, and
	/// records a chain that ends at i.
	/// </summary>
	public void Checking(int i)
	{
		if(goBlocks[i] == null)
		{
			return;
		}
		Block block = goBlocks[i].GetComponent<Block>();
		
		int iGemType = block.iGemNumber;
		
		//horiztonal
		int HorizontalMatches = 0;
		int VerticalMatches = 0;
		int iAddPower = 0;
		
		int VerticalPower = 0;
		
		int iNextGem = -1;
		int iNextGemH = -1;
		
		//VERTICAL CHECK
		for (int j = 1; j < iRows; j++)
		{
			// A lower index can still lie in the previous column, so the grid x is compared too.
			if (i - j >= 0) //this gets it so you dont check the BlocksInColumn
			{
				Block block_BlocksInColumn = goBlocks[i - j].GetComponent<Block>();
				if (block_BlocksInColumn.v2GridPos.x == block.v2GridPos.x)
				{
					iNextGem = block_BlocksInColumn.iGemNumber;
					if (iNextGem == iGemType)
					{
						VerticalMatches++; //if part of a match, add to total p match count

						if(block_BlocksInColumn.bPowerUp == true)
						{
							VerticalPower++;
						}
					}
					else
					{
						iNextGem = -1;
						// Setting j past the limit ends the scan at the first different gem, so
						// only an unbroken run counts.
						j = 100;
					}
				}
			}
		}
		
		//HORIZONTAL CHECK
		for (int j = 1; j < iColumns; j++)
		{
			int next = i - (iRows * j);
			if (next > -1)
			{
				Block block_BlocksInRow = goBlocks[next].GetComponent<Block>();
				if (block_BlocksInRow.v2GridPos.y == block.v2GridPos.y)
				{
					iNextGemH = block_BlocksInRow.iGemNumber;
					if (iNextGemH == iGemType)
					{
						HorizontalMatches++;

						if(block_BlocksInRow.bPowerUp == true)
						{
							iAddPower++;
						}
					}
					else
					{
						iNextGemH = -1;
						j = 100;
					}
				}
			}
		}
		//chains vertical second part
		if(VerticalMatches >= 2)
		{
			int iNextCol = (int)goBlocks[i].GetComponent<Block>().v2GridPos.x;
			// The same run is found again from each longer end, e.g. a run of 4 is first recorded
			// as 3 ending at i-1. When the last recorded chain is that shorter prefix in the same
			// column, it is reset and replaced by this longer one, and its queued power-up goes.
			if(iChainStartVertical_Index -1 >= 0)
			{
				int lastvIndex = VerticalChains[iChainStartVertical_Index-1].Index;
				if(lastvIndex != 0)
				{
					int lastvLength = VerticalChains[iChainStartVertical_Index-1].Length;
					int lastvColumn = VerticalChains[iChainStartVertical_Index-1].Column;
					if(i - lastvIndex == (VerticalMatches + 1) - lastvLength && lastvColumn == iNextCol)
					{
						VerticalChains[iChainStartVertical_Index-1].Reset(VerticalChains[iChainStartVertical_Index-1]);
						iChainStartVertical_Index--;
						iChains[System.Array.IndexOf(iChains, iGemType)] = -1;
					}
				}
			}
				// Each chain queues one power-up of its gem type for the next SpawnBlocks.
				// iChainIndex must stay under the iChains length.
				iChains[iChainIndex] = iGemType;
			if(block.bPowerUp)
			{
				VerticalPower++;
			}
			iChainIndex++;
				VerticalChains[iChainStartVertical_Index].SetAll(VerticalChains[iChainStartVertical_Index],i, VerticalMatches + 1, iNextCol, VerticalPower, iGemType);
				
					iChainStartVertical_Index++;
					
				bFoundChain = true;
		}
		//chains horizontal
		if(HorizontalMatches >= 2)
		{
			
			int iNextRow = (int)goBlocks[i].GetComponent<Block>().v2GridPos.y;
			//chaining 1+
			// Other rows' chains may have been recorded since, so every recorded chain is checked.
			for(int k = iChainStartHorizontal_Index - 1; k >= 0; k--)
			{
				int lasthIndex = HorizontalChains[k].Index;
				if(lasthIndex != 0)
				{
					int lasthLength = HorizontalChains[k].Length;
					int lasthColumn = HorizontalChains[k].Column;
					// The same replacement for rows: the shorter chain ended one column back, in
					// the same row, and was one block shorter. An emptied slot that isn't the last
					// is skipped by ShowChains.
					if(i - lasthIndex == iRows && HorizontalMatches + 1 - lasthLength == 1 && lasthColumn == iNextRow)
					{
						HorizontalChains[k].Reset(HorizontalChains[k]);
						if(k == iChainStartHorizontal_Index - 1)
						{
							iChainStartHorizontal_Index--;
						}
						iChains[System.Array.IndexOf(iChains, iGemType)] = -1;
					}
				}
			}
				iChains[iChainIndex] = iGemType;
			if(block.bPowerUp)
			{
				iAddPower++;
			}
			iChainIndex++;
				HorizontalChains[iChainStartHorizontal_Index].SetAll(HorizontalChains[iChainStartHorizontal_Index],i, HorizontalMatches + 1, iNextRow, iAddPower, iGemType);
					iChainStartHorizontal_Index ++;
					
				bFoundChain = true;
		}
	}	

	public void ShowChains()//turn on find and replace  destroy things.
	{
		if(bDebug)
		{
			print("ShowChains()");
		}
		
		#region CHAIN COUNTER--FOR GAMESTATE AND FOR STATES ON SWITCH

		bool bTrash = false;
		int TrashCount = 0;
		
		bool bCloud = false;
		int CloudCount = 0;
		
		for(int i = 0; i < VerticalChains.Count; i++)
		{
			
			if(VerticalChains[i].Index != 0)
			{
				for(int j = 0; j < VerticalChains[i].Length; j++)
				{
					// Chain cells are counted back from the end index: with Index 12 and Length 3,
					// they are 10, 11, 12.
					int iVerticalRow = VerticalChains[i].Index - VerticalChains[i].Length + (j+1);
					
					if(goBlocks[iVerticalRow] != null)
					{
						Block b = goBlocks[iVerticalRow].GetComponent<Block>();
						
						// Gem types 4 and 0 are counted separately; a match of 3-5 type-4 gems
						// costs extra moves below.
						if(b.iGemNumber == 4)
						{
							bCloud= true;
							CloudCount++;
						}
						if(b.iGemNumber == 0)
						{
							bTrash = true;
							TrashCount++;
						}
						
						b.PartOfAChain(j,false);
						
					}
				}
			}
			// Horizontal chains are indexed with the vertical loop's i, so there must be at least
			// as many HorizontalChains as VerticalChains.
			if(HorizontalChains[i].Index != 0)
			{
				for(int j = 0; j < HorizontalChains[i].Length; j++)
				{
					// Row cells step by iRows: with Index 14, Length 3 and iRows 5, they are
					// 4, 9, 14.
					int iHorizontalRow = HorizontalChains[i].Index - ((HorizontalChains[i].Length - 1) * iRows) + (iRows * j);
					
					if(goBlocks[iHorizontalRow] != null)
					{
						Block b = goBlocks[iHorizontalRow].GetComponent<Block>();
						
						if(b.iGemNumber == 4)
						{
							bCloud= true;
							CloudCount++;
						}
						
						if(b.iGemNumber == 0)
						{
							bTrash = true;
							TrashCount++;
						}
						
						b.PartOfAChain(j,false);
					}
				}
			}
		}
		
		//endless
			switch(RM3.bEndlessMode)
			{
				case false:
							iStoryModeMatches++;
						//increases bombchance
							if(iStoryModeMatches >= 10)
							{
								iStoryModeMatches = 0;
							}
							
							if(bCloud)
							{
								switch(CloudCount)
								{
									case 3:
										RM3.UseMove(2);
										break;
									case 4:
										RM3.UseMove(3);
										break;
									case 5:
										RM3.UseMove(4);
										break;
								}
							}
				
				break;
				
				case true:
						iEndlessModeMatches ++;//same as above but increases stone  chance
						if(iEndlessModeMatches >= 10)
						{
							iEndlessModeMatches = 0;
						}
				
						if(bCloud)
						{
							switch(CloudCount)
							{
								case 3:
									RM3.UseMove(2);
									break;
								case 4:
									RM3.UseMove(3);
									break;
								case 5:
									RM3.UseMove(4);
									break;
							}
						}
						// Endless mode charges a move for every match shown, cascades included.
						RM3.UseMove(1);//using move activated
				
				break;
			}
		//endendless
		#endregion	
	}
	
	public void DestroyWholeColumn(int colnum)
	{
		if(bDebug)
		{
			print("DestroyWholeColumn()");
		}
		
		print("colnum " + colnum);
		
		for(int i = 0; i < iColumns * iRows; i++)
		{
			// Unlike DestroyWholeRow, this assumes every cell is filled; a null slot would throw
			// here.
			Block b = goBlocks[i].GetComponent<Block>();
			
			
			if((int)b.v2GridPos.x == colnum)
			{
				goBlocks[i].GetComponent<Block>().PartOfAChain(i, true);
			}
		}
	}
	
	public void DestroyWholeRow(int rownum)
	{
		if(bDebug)
		{
			print("DestroyWholeRow()");
		}
		
		for(int i = 0; i < iColumns * iRows; i++)
		{
			if(goBlocks[i] != null)
			{
				Block b = goBlocks[i].GetComponent<Block>();
				
				if((int)b.v2GridPos.y == rownum)
				{
					b.PartOfAChain(i, true);
				}
			}
		}
	}
	
	/// <summary>
	/// spawns the actual points and sets up the text to show how much score you get
	/// spawns how many points you got for a chain
	/// </summary>
	public void SpawnChainPoints()
	{
		if(bDebug)
		{
			print("SpawnChainPoints()");
		}
		
		
		for(int i = 0; i < VerticalChains.Count; i++)
		{
			if(VerticalChains[i].Index != 0)
			{
				int iGem = VerticalChains[i].GemNumber;
				int iPOW = VerticalChains[i].iPowerUpCount;
				var iMatches = VerticalChains[i].Length;
				// With a whole-column clear, no points are awarded for vertical chains. Type-4
				// chains never score.
				switch(bWholeColumn)
				{
					case false:
					
						if(VerticalChains[i].GemNumber != 4)
						{
							// The text position is computed but nothing uses it; only the points
							// are added.
							Vector3 v3TextPos = goPlayGrid[VerticalChains[i].Index].transform.position + new Vector3(0f, (VerticalChains[i].Length * fOffset) / 2 - fOffset/2, -4);
					
							RM3.AddPoints(iMatches, iPOW, iGem);							
						}
					break;
					case true:
						break;
				}
			}
			
			if(HorizontalChains[i].Index != 0)
			{
				int iGem = HorizontalChains[i].GemNumber;
				int iPOW = HorizontalChains[i].iPowerUpCount;
				var iMatches = HorizontalChains[i].Length;
				switch(bWholeRow)
				{
					case false:
					
						if(HorizontalChains[i].GemNumber != 4)
						{
							Vector3 v3TextPos = goPlayGrid[HorizontalChains[i].Index].transform.position - new Vector3((HorizontalChains[i].Length * fOffset) / 2 - fOffset/2, 0, 4);
					
							RM3.AddPoints(iMatches, iPOW, iGem);
						
						}
					break;
					case true:
						break;
				}
			}
		}
	}


	#endregion 
	
	#region Hint Methods
	
	public void StopHintCheck()
	{
		if(bDebug)
		{
			print("StopHintCheck()");
		}
		CancelInvoke("ShowHints");
	}
	
	/// <summary>
	/// Collects swap hints for block i into v3Hints as (i, partner, block to move). Only
	/// lower-index neighbours are scanned, so each pattern is found from its top-index gem.
	/// </summary>
	public void HintChecking(int i)
	{
		if(goBlocks[i] != null)
		{
			Block block = goBlocks[i].GetComponent<Block>();
			
			int iGemType = block.iGemNumber;
			// Type-4 gems are never used as hints.
			if(iGemType == 4)
			{
				return;
			}

			bool bMatchVertical = false;
			int iNextGem = -1;
			bool bHintVertical = false;
			
			bool bMatchHorizontal = false;
			int iNextGemH = -1;
			bool bHintHorizontal = false;
			
			int iWhichRow = -1;
			int iWhichColumn = -1;
			
			//vertical find
			for(int j = 1; j < 4; j++)
			{
					if(i - j >= 0)
					{
						Block block_BlocksInColumn = goBlocks[i - j].GetComponent<Block>();
			
						if(block_BlocksInColumn.v2GridPos.x == block.v2GridPos.x)
						{
							iNextGem = goBlocks[i-j].GetComponent<Block>().iGemNumber;
							if(iNextGem == iGemType)
							{
								switch(bMatchVertical)
								{
									case false:
										bMatchVertical = true;
										iWhichRow = j;
									break;
									// A second match within three cells means a gap pattern, such
									// as the x x _ x case.
									case true:
										bHintVertical = true;
									break;
								}
							}
						}
					}
			}
			
			
			if(bHintVertical)
			{
				switch(iWhichRow)
				{
					case 1:
						// Gem at i-1 and i-3 with a gap at i-2: moving i-3 would complete the
						// line.
						v3Hints[iHintIndex] = new Vector3(i, i -1, i - 3);
						iHintIndex++;
						break;
					case 2:
						v3Hints[iHintIndex] = new Vector3(i, i -2, i - 3);
						iHintIndex++;
						break;
				}
			}
			
			if(bMatchVertical)
			{
				switch(iWhichRow)
				{
					case 1:	
						//hint corners
						bool bFound2 = false;
						
						
						for(int j = 0; j < 4; j++)
						{
							
							int iBlock = GetCornerVertical(i, j);//check top/bottom 
							// Corner candidates that fall outside the array are skipped; the
							// grid-x check then rejects ones that wrap into the wrong column.
							if(iBlock >= 0 && iBlock < iColumns * iRows)
							{
								Block block_BlocksInColumn = goBlocks[iBlock].GetComponent<Block>();
								int iBlockX = (int)block_BlocksInColumn.v2GridPos.x; 
							
							
								if(j == 0 ||  j == 2)
								{
									if(iBlockX == block.v2GridPos.x - 1)
									{
										bFound2 = true;
									}
									else
									{
										bFound2 = false;
									}
								}
								if(j == 1 || j == 3)
								{
									if(iBlockX == block.v2GridPos.x + 1)
									{
										bFound2 = true;
									}
									else
									{
										bFound2 = false;
									}
								}
								if(iBlockX == block.v2GridPos.x)
								{
									bFound2 = false;
								}
								
								if(iGemType == block_BlocksInColumn.iGemNumber && bFound2)
								{
									v3Hints[iHintIndex] = new Vector3(i, i - 1, iBlock);
									iHintIndex ++;
								}
							}
						}
						
						break;
					case 2:
						
						
						bool bFound3 = false;
						
						
						for(int j = 0; j < 2; j++)
						{
							
							int iBlock = GetMiddleVertical(i, j);//check top/bottom 
							if(iBlock >= 0 && iBlock < iColumns * iRows)
							{
								Block block_BlocksInColumn = goBlocks[iBlock].GetComponent<Block>();
								int iBlockX = (int)block_BlocksInColumn.v2GridPos.x; 
							
							
								if(j == 0)
								{
									if(iBlockX == block.v2GridPos.x - 1)
									{
										bFound3 = true;
									}
									else
									{
										bFound3 = false;
									}
								}
								if(j == 1)
								{
									if(iBlockX == block.v2GridPos.x + 1)
									{
										bFound3 = true;
									}
									else
									{
										bFound3 = false;
									}
								}
								if(iBlockX == block.v2GridPos.x)
								{
									bFound3 = false;
								}
								
								if(iGemType == block_BlocksInColumn.iGemNumber && bFound3)
								{
									v3Hints[iHintIndex] = new Vector3(i, i - 2, iBlock);
									iHintIndex ++;
								}
							}
						}
						break;
				}
			}
			//horizontal find
			for(int j = 1; j < 4; j++)
			{
				int next = i - (iRows * j);
				if(next > -1) 
				{
					if(goBlocks[next].GetComponent<Block>().v2GridPos.y == block.v2GridPos.y)
					{
						iNextGemH = goBlocks[next].GetComponent<Block>().iGemNumber;
						if(iNextGemH == iGemType)
						{
							switch(bMatchHorizontal)
							{
								case false:
									bMatchHorizontal = true;
									iWhichColumn = j;
								break;
								case true:
										bHintHorizontal = true;
									break;
							}
						}
					}
				}
			}
			
			if(bHintHorizontal)
			{
				switch(iWhichColumn)
				{
					case 1:
						v3Hints[iHintIndex] = new Vector3(i, i - iRows, i - (iRows * 3) );
						iHintIndex++;
						break;
					case 2:
						v3Hints[iHintIndex] = new Vector3(i, i - (iRows * 2), i - (iRows * 3) );
						iHintIndex++;
						break;
				}
			}
			
			if(bMatchHorizontal)
			{
				switch(iWhichColumn)
				{
					case 1:	
						//hint corners
						bool bFound5 = false;
						
						for(int j = 0; j < 4; j++)//corners
						{
							int iBlock = GetCornerHorizontal(i, j);
							if(iBlock >= 0 && iBlock < iColumns * iRows)
							{
								Block block_BlocksInRow = goBlocks[iBlock].GetComponent<Block>();
								int iBlockY = (int)block_BlocksInRow.v2GridPos.y; 
							
							
								if(j == 0 ||  j == 2)
								{
									if(iBlockY == block.v2GridPos.y - 1)
									{
										bFound5 = true;
									}
									else
									{
										bFound5 = false;
									}
								}
								if(j == 1 || j == 3)
								{
									if(iBlockY == block.v2GridPos.y + 1)
									{
										bFound5 = true;
									}
									else
									{
										bFound5 = false;
									}
								}
								// A corner in the block's own row is never a hint.
								if(iBlockY == block.v2GridPos.y)
								{
									bFound5 = false;
								}
								
								if(iGemType == block_BlocksInRow.iGemNumber && bFound5)
								{
									v3Hints[iHintIndex] = new Vector3(i, i - iRows, iBlock);
									iHintIndex ++;
								}
							}
						}
						
						break;
					case 2:
							//checks for hints
							bool bFound4 = false;
							
							for(int j = 0; j < 2; j++)//corners
							{
								int iBlock = GetMiddleHorizontal(i, j);
								if(iBlock >= 0 && iBlock < iColumns * iRows)
								{
									Block block_BlocksInRow = goBlocks[iBlock].GetComponent<Block>();
									int iBlockY = (int)block_BlocksInRow.v2GridPos.y; 
							
							
									if(j == 0)
									{
										if(iBlockY == block.v2GridPos.y - 1)
										{
											bFound4 = true;
										}
										else
										{
											bFound4 = false;
										}
									}
									if(j == 1)
									{
										if(iBlockY == block.v2GridPos.y + 1)
										{
											bFound4 = true;
										}
										else
										{
											bFound4 = false;
										}
									}
									if(iBlockY == block.v2GridPos.y)
									{
										bFound4 = false;
									}
									
									if(iGemType == block_BlocksInRow.iGemNumber && bFound4)
									{
										v3Hints[iHintIndex] = new Vector3(i, i - (iRows*2), iBlock);
										iHintIndex ++;
									}
								}
							}
						break;
				}
			}
			//for both single matches in each direction
			if(!bMatchVertical && !bHintVertical && !bMatchHorizontal && !bHintHorizontal)
			{
				{

					for(int j = 0; j < 4; j++)//corners
					{
						int iCorner = GetCornerSingle(i, j);
						if(iCorner >= 0 && iCorner < iColumns * iRows)
						{
							Block blockCorner = goBlocks[iCorner].GetComponent<Block>();
							int iCornerX = (int)blockCorner.v2GridPos.x; 
							int iNeighbor = -1;
							if(iGemType == blockCorner.iGemNumber)
							{
								switch(j)
								{
									case 0:
										if(iCornerX == block.v2GridPos.x - 1)
										{
											iNeighbor = CheckNeighbor(blockCorner, 1, -1);
												if(iNeighbor > -1)
												{
													v3Hints[iHintIndex] = new Vector3(i, iCorner, iNeighbor);
													iHintIndex++;
												}
										}
										break;
									case 1:
										if(iCornerX == block.v2GridPos.x + 1)
										{
											iNeighbor = CheckNeighbor(blockCorner, 1, 1);
											if( iNeighbor > -1)
											{
													v3Hints[iHintIndex] = new Vector3(i, iCorner, iNeighbor);
													iHintIndex++;
											}
										}
										
										break;
									case 2:
										if(iCornerX == block.v2GridPos.x - 1)
										{
											iNeighbor = CheckNeighbor(blockCorner, -1, -1);
											if(iNeighbor > -1)
											{
													v3Hints[iHintIndex] = new Vector3(i, iCorner, iNeighbor);
													iHintIndex++;
											}
										}
										break;
									case 3:
										if(iCornerX == block.v2GridPos.x + 1)
										{
											iNeighbor = CheckNeighbor(blockCorner, -1, 1);
											if(iNeighbor > -1)
											{
													v3Hints[iHintIndex] = new Vector3(i, iCorner, iNeighbor);
													iHintIndex++;
											}
										}
										break;
								}
							}

						}
					}
				}
			}
		}
	}
	
	public void PickHintToShow()//show
	{
		if(bDebug)
		{
			print("PickHintToShow()");
		}
		
		// With no move left anywhere, the board is rebuilt through SetUp unless the game is over.
		if(iHintIndex == 0)
		{
			print("NO HINTS BLINK BUTTON");
			for(int i = 0; i < v3Hints.Length; i++)
			{
				v3Hints[i] = new Vector3(0,0,0);
			}
			switch(RULES_MATCHTHREE.RM3.bGameOver)
			{
			case false:
				SetUp();
				break;
			}
			return;
		}
		
		if(iHintIndex > 0)
		{
			int iHint = UnityEngine.Random.Range(0, iHintIndex);
			// The hinted block's index doubles as the argument to each HintBlock call.
			int iHintBlockRoot = (int)v3Hints[iHint].x;
			
			goBlocks[(int)v3Hints[iHint].x].GetComponent<Block>().HintBlock(iHintBlockRoot); 
			goBlocks[(int)v3Hints[iHint].y].GetComponent<Block>().HintBlock(iHintBlockRoot); 
			goBlocks[(int)v3Hints[iHint].z].GetComponent<Block>().HintBlock(iHintBlockRoot);
			
			// v3Hints and iHintIndex are cleared after each pick, so the next HintChecking pass
			// starts from zero.
			for(int i = 0; i < v3Hints.Length; i++)
			{
				v3Hints[i] = new Vector3(0,0,0);
			}
			iHintIndex = 0;
		}
	}
	
	/// <summary>
	/// Returns the index of a same-gem block next to the corner block, checked up/down first and
	/// then left/right, or -1 if none is found. In the array, up/down means ±1 within the column,
	/// with grid x to guard column wraps, and left/right means ±iRows.
	/// </summary>
	public  int CheckNeighbor(Block cornerBlock, int upDown, int leftRight)
	{
		int iArrayPos = cornerBlock.iArrayNumber;
		int x = (int)cornerBlock.v2GridPos.x;
		int y = (int)cornerBlock.v2GridPos.y;
		int iNeighborType = cornerBlock.iGemNumber;
		//up = 1 down = -1 left = 1 right = -1
		
		switch(upDown)
		{
			case 1:
				
				if(iArrayPos + 1 >= 0 && iArrayPos + 1 < iColumns * iRows)
				if(goBlocks[iArrayPos + 1].GetComponent<Block>().iGemNumber == iNeighborType && goBlocks[iArrayPos + 1].GetComponent<Block>().v2GridPos.x == x)
					{
						return iArrayPos + 1;
					}
				break;
			case -1:
				if(iArrayPos - 1 >= 0 && iArrayPos - 1 < iColumns * iRows)
				if(goBlocks[iArrayPos - 1].GetComponent<Block>().iGemNumber == iNeighborType && goBlocks[iArrayPos - 1].GetComponent<Block>().v2GridPos.x == x)
					{
						
						return iArrayPos - 1;
					}
						break;
		}
		
		switch(leftRight)
		{
			case 1:
				if(iArrayPos + iRows >= 0 && iArrayPos + iRows < iColumns * iRows)
				if(goBlocks[iArrayPos + iRows].GetComponent<Block>().iGemNumber == iNeighborType &&  goBlocks[iArrayPos + iRows].GetComponent<Block>().v2GridPos.y == y)
					{
						return iArrayPos + iRows;
					}
					
						break;
			case -1:
				if(iArrayPos - iRows >= 0 && iArrayPos - iRows < iColumns * iRows)
				if(goBlocks[iArrayPos - iRows].GetComponent<Block>().iGemNumber == iNeighborType &&  goBlocks[iArrayPos - iRows].GetComponent<Block>().v2GridPos.y == y)
					{
						
						return iArrayPos - iRows;
					}
						break;
		}
			
		return -1;
	}
	
	public int GetCornerSingle(int i, int cornernum)
	{
		
		switch(cornernum)
		{
		case 0:
			return i + 1 - iRows;
		case 1:
			return i + 1 + iRows;
		case 2:
			return i - 1 - iRows;
		case 3:
			return i - 1 + iRows;
		}
		// Unreachable for cornernum 0-3; otherwise it returns cell 0, a real cell.
		return 0;
	}
	
	public int GetCornerVertical(int i, int cornernum)
	{
		
		if(bDebug)
		{
			print("GetCornerVertical()");
		}
		
		//returns corner of verical odd
		switch(cornernum)
		{
		case 0:
			return i + 1 - iRows;
		case 1:
			return i + 1 + iRows;
		case 2:
			return i - 2 - iRows;
		case 3:
			return i - 2 + iRows;		}
		return 0;
	}
	public int GetMiddleVertical(int i, int middlenum)
	{
		
		if(bDebug)
		{
			print("GetMiddleVertical()");
		}
		//returns middle corner of vertical odd
		switch(middlenum)
		{
		case 0:
			return i - 1 - iRows;
		case 1:
			return i - 1 + iRows;
		}
		return 0;
	}
	public int GetCornerHorizontal(int i, int cornernum)
	{
		
		if(bDebug)
		{
			print("GetCornerHorizontal()");
		}
		
		//returns corner of horizontal odd
		switch(cornernum)
		{
		case 0:
			return i + iRows - 1;
		case 1:
			return i + iRows + 1;
		case 2:
			return i - iRows*2 - 1;
		case 3:
			return i - iRows*2 + 1;
		}
		return 0;
	}
	public int GetMiddleHorizontal(int i, int middlenum)
	{
		
		if(bDebug)
		{
			print("GetMiddleHorizontal()");
		}
		
		//returns middle corner of horizontal odd
		switch(middlenum)
		{
		case 0:
			return i - iRows - 1;
		case 1:
			return i - iRows + 1;
		}
		return 0;
	}
	#endregion
	
	#region Selection
	
	public void FirstSelection(Block block)
	{
		if(bDebug)
		{
			print("FirstSelection()");
		}
		//undoes first selection if selected before
		if(SelectedBlock1 != null)
		{
			SelectedBlock1.ChangeState(BlockState.NotSelected, 0);
		}
		SelectedBlock1 = block;
		
		SelectionCrossToggle(true, block._transform.position);
	}
	
	public void SecondSelection(Block block)
	{
		if(bDebug)
		{
			print("SecondSelection()");
		}
		if(SelectedBlock2 == null)
		{
			if(block != SelectedBlock1)//you cant double remove blocks
			{

				SelectionCrossToggle(false, v3InitialCrossPos);
				SelectedBlock2 = block;
				ChangeState(GameStateM3.Move, 0);
				bChainStartedByPlayer = true;
			}
		}
	}
	
	public void MoveSelectedBlocks(bool bClearSelection)
	{
		if(bDebug)
		{
			print("MoveSelectedBlocks()");
		}
		
		CancelInvoke("ShowHints");
		
		// Each block animates to the other's place; array slots, indices and grid positions are
		// swapped right after, so lookups see the new layout before the move finishes.
		SelectedBlock1.MoveStart(SelectedBlock2.v3GridPosition);
		SelectedBlock2.MoveStart(SelectedBlock1.v3GridPosition);
		goBlocks[SelectedBlock1.iArrayNumber] = SelectedBlock2.gameObject;
		goBlocks[SelectedBlock2.iArrayNumber] = SelectedBlock1.gameObject;
		
		int iSelectedBlock1Index = SelectedBlock1.iArrayNumber;
		Vector2 v2SwappingArrayGridPos = SelectedBlock1.v2GridPos;
		SelectedBlock1.iArrayNumber = SelectedBlock2.iArrayNumber;
		SelectedBlock1.v2GridPos = SelectedBlock2.v2GridPos;
		SelectedBlock2.iArrayNumber = iSelectedBlock1Index;
		SelectedBlock2.v2GridPos = v2SwappingArrayGridPos;
		
		// Called with true only when a failed swap is being undone.
		if(bClearSelection)//only when no match was made and the swap is just being undone
		{
			ClearSelection();
		}
	}
	
	public void ClearSelection()
	{
		if(bDebug)
		{
			print("ClearSelection()");
		}
		
		SelectedBlock1 = null;
		SelectedBlock2 = null;
		bClearSelection = false;
		iBlocksMoving = 0;
	}
	
	public void SelectionCrossToggle(bool onoff, Vector3 v3)
	{
		if(bDebug)
		{
			print("SelectionCrossToggle()");
		}
		goSelectionCross.transform.position = v3;
		goSelectionCross.SetActive(onoff);
		if(SelectedBlock1 != null)
		{
			SelectionCross.SC.DisplayCheck(SelectedBlock1.v2GridPos);
		}
	}
	
	public void BlocksDoneMoving()
	{
		print ("BlocksDoneMoving()");
		// Static counter on Block; separate from this board's own iBlocksMoving field.
		Block.iBlocksMoving = 0;
			
		switch(RULES_MATCHTHREE.RM3.bGameOver)
		{
			case false:
			print ("Game Not Over");
				Sound.S.StoneStop();
				switch(GSM3_Current != GameStateM3.GameOver)
				{
					case true:
						ChangeState(GameStateM3.CheckForChains, 0);
						break;
				}
		
				
				break;
			case true:
				print ("GameOver");
				// None has no case in Update or WaitChangeState, so the board goes idle.
				GSM3_Current = GameStateM3.None;
				break;
		}
		
	
	RM3.TutorialCheck();	
	print ("game state = " +GSM3_Current);
	}
	
	public void ClearChainArrays()
	{
		if(bDebug)
		{
			print ("ClearChainArrays()");
		}
		// Runs to HorizontalChains.Count, so VerticalChains must be at least that long.
		for(int i = 0; i < HorizontalChains.Count; i++)
		{
			VerticalChains[i].Reset(VerticalChains[i]);
			HorizontalChains[i].Reset(HorizontalChains[i]);
		}
		iChainStartHorizontal_Index = 0;
		iChainStartVertical_Index = 0;
		
	}
	#endregion 
	
	//threeboard
	
	public GameObject[] goTempColumn;
	
	//threeboard
	public int[] iChains;
	public int iChainIndex;
	public int iDestroyed;

	public bool bWholeColumn;
	public bool bWholeRow;
	public Vector3[] v3Hints;
	public int iHintIndex;
	public bool bChainStartedByPlayer;
	
	//Dragging
	public int iBlocksMoving;
	public float fDragDivider;
	public float fInitialDragDist;
}
