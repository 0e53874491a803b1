/*
 * Represents one grid gem. It picks a gem type from the GameBalance percentages, rejecting any
 * type that would already make a line of three. It runs a small state machine: ChangeState queues
 * a state and WaitChangeState applies it after a delay. It slides to a grid cell when blocks fall.
 * When matched, it either flies to its Gather slot and reports the collection or is removed in
 * place. The static iBlocksMoving counts moving blocks across all instances. Move increments it
 * and MovingCheck decrements it, telling MATCHTHREE when the count reaches zero.
 */
using UnityEngine;
using System.Collections;

public class Block : MonoBehaviour 
{
	
	public RULES_MATCHTHREE RM3;
	public GameBalance_MATCHTHREE GB;
	
	public static int iBlocksMoving;
	public BlockState BS_Current;
	public BlockState BS_Wait;
	public BlockContols	BC;
	public GameObject goTexture;
	
	public Vector3	v3MoveBlockInitialPos;
	public Vector3	v3MoveToBlockPos;
	public Vector3  v3GridPosition;
	public Vector2  v2GridPos;
	
	public int  	iGemNumber;
	public int  	iArrayNumber;
	public int		iColumnNumber;
	
	public bool		bMoving;
	public bool		bFirstSelected;
	public bool 	bSelected;
	public float	fDistanceToMove;
	private Color	cInitialColor;
	
	public float 	fMoveTimer;
	public float 	fExponent;
	
	public bool 	bChain;
	
	public Transform 	_transform;
	
	private Vector3	v3InitialScale;
	
	public GameObject		goTextPlus;
	public GameObject		goX;
	public AnimationEvent   AnimEvent;
	public GameObject		goRockParticles;
	public ParticleSystem	psDustSlideParticles;
	
	public bool		bShake;
	
	public float	ID;
	public bool 	bPowerUp;
	
	public float 	fDistToUI;
	
	public int		iHintBlockRoot;
	
	public static void MovingCheck()
	{
		// The call that brings the count to zero tells MATCHTHREE that every block has stopped.
		// The clamp then keeps an extra decrement from leaving the count negative.
		iBlocksMoving --;
		if (iBlocksMoving == 0)
		{
			MATCHTHREE.M3.BlocksDoneMoving();
		}
		
		if (iBlocksMoving <= 0)
		{
			iBlocksMoving = 0;
		}
	}
	
	void Start()
	{
		AnimEvent.dAnimationEvent += MoveToUI;
		
		RM3 = RULES_MATCHTHREE.RM3;
		
		GB	= GameBalance_MATCHTHREE.GBM3;
		
		E.OnFallEvent += FallEvent;
		E.OnRemoveBlocksEvent += Destroy;
		
		_transform = GetComponent<Transform>();
		
		// A power-up block gets its gem from PowerUp, so the random pick is skipped.
		if ( !bPowerUp )
		{
			RandomGem();
		}
		
		goTexture.transform.parent.animation.Play("GemCreated");
		
		ChangeState( BS_Current, 0 );
	}

	void OnEnable()
	{
		// This handler is added on enable, while the fall and remove handlers are added in Start.
		// OnDisable removes all three.
		RULES_MATCHTHREE.RM3.dOnLevelEnd += Destroy;
	}

	void OnDisable()
	{
		E.OnFallEvent -= FallEvent;
		E.OnRemoveBlocksEvent -= Destroy;
		
		RULES_MATCHTHREE.RM3.dOnLevelEnd -= Destroy;		
	}

	public void NumberDebug( int i )
	{
		iGemNumber = i;
	}
	
	public void ChangeState( BlockState bs, float waittime )
	{
		// A block still flagged as moving is settled at once: the counter is decremented and
		// NotSelected runs before the requested state is queued. BS_Wait keeps only the latest
		// request.
		if (bs == BlockState.NotSelected && bMoving)
		{
			bMoving = false;
			MovingCheck();
			BS_Current = BlockState.NotSelected;
			NotSelected();
		}
		
		BS_Wait = bs;
		StartCoroutine("WaitChangeState", waittime );
	}
	
	IEnumerator WaitChangeState(float waittime)
	{
		yield return new WaitForSeconds(waittime);
		
		BS_Current = BS_Wait;
		
		switch ( BS_Current )
		{
			case BlockState.NotSelected:
				NotSelected();
				break;
			case BlockState.Selected:
				Selected();
				break;
			case BlockState.Move:
				Move();
				break;
			case BlockState.Destroy:
				Destroy();
				break;
		}		
	}
	
	void Update() 
	{	
		switch ( BS_Current )
		{
		case BlockState.NotSelected:
			NotSelectedUpdate();
			break;
		case BlockState.Selected:
			SelectedUpdate();
			break;
		case BlockState.Move:
			MoveUpdate();
			break;
		}
		
		// On mouse release an idle block accepts input again, and a block being dragged
		// (BC.bMouseDown) snaps back to its grid position.
		if ( Input.GetMouseButtonUp(0) )
		{
			if ( BS_Current == BlockState.NotSelected )
			{
				GetComponent<Button3D>().bInput = true;
			}
			if ( BC.bMouseDown )
			{
				_transform.position = v3GridPosition;
				BC.bMouseDown = false;
			}
		}
	}
	
	public void NotSelected()
	{
		bFirstSelected 					= false;
		goTexture.transform.parent.animation["GemSelected"].time 	= 0;
		goTexture.transform.parent.animation["GemSelected"].speed 	= 0;
		goTexture.transform.parent.animation["GemHint"].time 		= 0;
		goTexture.transform.parent.animation["GemHint"].speed 		= 0;
		// Undoes the z offset of 1 that Selected gives the collider.
		GetComponent<BoxCollider>().center 	= new Vector3(0,0,0);
		// While a drag is held, input stays off and the block is put back on its grid position.
		if (!BC.bMouseDown)
		{
			GetComponent<Button3D>().bInput = true;
		}
		
		if (BC.bMouseDown)
		{
			_transform.position = v3GridPosition;
		}
	}
	
	public void ShakeOff()
	{
		bShake = false;
		goTexture.transform.localPosition = new Vector3(0, 0, 0);
	}
	
	public void NotSelectedUpdate(){}
	
	public void Selected()
	{
		GetComponent<BoxCollider>().center 	= new Vector3(0, 0, 1);
		goTexture.transform.parent.animation.Play("GemSelected");
		goTexture.transform.parent.animation["GemSelected"].speed = 1;
	}	
	
	public void SelectedUpdate()
	{
	}
	
	public void FallEvent()
	{
		// A chained block is flying to the UI and ignores falling. The target is the play-grid
		// cell at the current iArrayNumber.
		if (!bChain)
		{
			v3MoveBlockInitialPos = transform.position;
			v3MoveToBlockPos 	  = MATCHTHREE.M3.goPlayGrid[iArrayNumber].transform.position;
			fDistanceToMove 	  = Vector3.Distance( v3MoveBlockInitialPos, v3MoveToBlockPos );
			ChangeState( BlockState.Move, 0 );
		}
	}
	
	public void MoveStart( Vector3 v3pos )
	{
		if (!bChain)
		{
			v3MoveBlockInitialPos = transform.position;
			v3MoveToBlockPos = v3pos;
			fDistanceToMove 	  = Vector3.Distance( v3MoveBlockInitialPos, v3MoveToBlockPos );
			ChangeState( BlockState.Move, 0 );
		}
	}
	
	public void Move()
	{
		iBlocksMoving ++;
		
		GetComponent<Button3D>().bInput = false;
		bMoving = true;
		// Dust plays only when the block actually changes position.
		if (v3MoveBlockInitialPos != v3MoveToBlockPos)
		{
			psDustSlideParticles.Play();
		}
	}
	
	public void MoveUpdate()
	{
		if (bMoving && !bChain)
		{
			// The timer step is deltaTime*4/distance plus a growing fExponent, so each move speeds
			// up. Example: distance 1 at 0.02 s per step gives timer 0.1, 0.22, 0.36, 0.52, 0.70,
			// 0.90, then 1.12, so it arrives on the seventh step.
			fExponent 	+= Time.deltaTime/fDistanceToMove;
			fMoveTimer 	+= Time.deltaTime*4/fDistanceToMove + fExponent;
			_transform.position = Vector3.Lerp( v3MoveBlockInitialPos, v3MoveToBlockPos, fMoveTimer );
			if ( fMoveTimer >= 1 ) 
			{
				_transform.position = v3MoveToBlockPos;
				v3GridPosition = v3MoveToBlockPos;
				fExponent	= 0;
				fMoveTimer 	= 0;
				ChangeState( BlockState.NotSelected, 0 );
				// The shake and the dust stop follow only a real change of position.
				if (v3MoveBlockInitialPos != v3MoveToBlockPos)
				{
					bShake = true;
					Invoke("ShakeOff", .25f);
					psDustSlideParticles.Stop();
				}
			}
		}
	}
	
	public void DestroyBlockEvent()
	{
		// bChain is cleared first, so a repeat call collects nothing. Gem 0 goes to Gather slot
		// iPhase-1, or slot 0 in endless mode. Other gems go to slot iGemNumber+4, so gem 2 goes
		// to slot 6. A power-up counts GB.iPoweredUpBonus instead of 1.
		if (bChain) 
		{
			bChain = false;
			if ( !bPowerUp )
			{
				if ( !RM3.bEndlessMode )
				{
					if (iGemNumber == 0) 
					{
						Gather.G.Collected( RM3.iPhase -1, 1 );
					}
					if (iGemNumber != 0) 
					{
						Gather.G.Collected( iGemNumber + 4, 1 );
					}	
				}
				else if ( RM3.bEndlessMode )
				{
					if (iGemNumber == 0) 
					{
						Gather.G.Collected( 0, 1 );
					}
					if (iGemNumber != 0) 
					{
						Gather.G.Collected( iGemNumber + 4, 1 );
					}						
				}
			}
			else if (bPowerUp)
			{
				if ( !RM3.bEndlessMode )
				{
					if (iGemNumber == 0) 
					{
						Gather.G.Collected( RM3.iPhase - 1, GB.iPoweredUpBonus );
					}
					if (iGemNumber != 0) 
					{
						Gather.G.Collected( iGemNumber + 4, GB.iPoweredUpBonus );
					}	
				}
				else if ( RM3.bEndlessMode )
				{
					if (iGemNumber == 0) 
					{
						Gather.G.Collected( 0, GB.iPoweredUpBonus );
					}
					if (iGemNumber != 0) 
					{
						Gather.G.Collected( iGemNumber + 4, GB.iPoweredUpBonus );
					}						
				}
			}
			Destroy( gameObject );	
		}
	}
	
	public void Destroy()
	{
		Destroy( gameObject );
	}
	
	private void RandomGem()
	{
		int iChance = 0;
		int ilevel = RM3.iLevel;
		
		bool itemfound = false;
		
		if ( !RM3.bEndlessMode )
		{
			// Each type is tried in turn with a roll from 0 to 99 against its level percentage.
			// Because the test is <=, a 0% entry still passes on a roll of 0. The first type that
			// MatchCheck accepts ends the loop. If none is accepted, the whole round repeats.
			while (!itemfound)
			{
				iChance = Random.Range(0, 100);
				if (iChance <= GB.iSecondaryItemPercentage_0[ilevel])
				{
					iGemNumber = 1;
					
					itemfound = !MatchCheck();
					if (itemfound)
						break;
				}
				iChance = Random.Range(0, 100);
				if (iChance <= GB.iSecondaryItemPercentage_1[ilevel])
				{
					iGemNumber = 2;

					itemfound = !MatchCheck();
					if (itemfound)
						break;
				}
				iChance = Random.Range(0, 100);
				if (iChance <= GB.iSecondaryItemPercentage_2[ilevel])
				{
					iGemNumber = 3;

					itemfound = !MatchCheck();
					if (itemfound)
						break;
				}
				iChance = Random.Range(0, 100);
				if (iChance <= GB.iMainItemPercentage[ilevel])
				{
					iGemNumber = 0;

					itemfound = !MatchCheck();
					if (itemfound)
						break;
				}
				iChance = Random.Range(0, 100);
				if (iChance <= GB.iCloudPercentage[ilevel])
				{
					iGemNumber = 4;
					
					itemfound = !MatchCheck();
					if (itemfound)
						break;
				}
			}
		}
		else if ( RM3.bEndlessMode )
		{
			while (!itemfound)
			{
				// In endless mode gem 4 is tried first, and its percentage is read by phase
				// instead of by level.
				iChance = Random.Range(0, 100);
				if (iChance <= GB.iCloudPercentageEndless[RM3.iPhase])
				{
					iGemNumber = 4;
					
					itemfound = !MatchCheck();
					if (itemfound)
						break;
				}
				iChance = Random.Range(0, 100);
				if (iChance <= GB.iSecondaryItemPercentage_0[ilevel])
				{
					iGemNumber = 1;
					
					itemfound = !MatchCheck();
					if (itemfound)
						break;
				}
				iChance = Random.Range(0, 100);
				if (iChance <= GB.iSecondaryItemPercentage_1[ilevel])
				{
					iGemNumber = 2;
					
					itemfound = !MatchCheck();
					if (itemfound)
						break;
				}
				iChance = Random.Range(0, 100);
				if (iChance <= GB.iSecondaryItemPercentage_2[ilevel])
				{
					iGemNumber = 3;
					
					itemfound = !MatchCheck();
					if (itemfound)
						break;
				}
				iChance = Random.Range(0, 100);
				if (iChance <= GB.iMainItemPercentage[ilevel])
				{
					iGemNumber = 0;
					
					itemfound = !MatchCheck();
					if (itemfound)
						break;
				}
			}			
		}
		
		// Gem 0 shows the phase icon: txIcons[4] in phase 5, and the first phase icon in endless
		// mode. Gem 4 uses txPhaseIcons[4] in phase 5 outside endless mode. Every other gem uses
		// txIcons at its own number. PowerUp and Match make the same choice.
		goTexture.renderer.enabled = true;
		goTexture.transform.localScale = new Vector3(0.4f,0.4f,0.4f);
		
		if ( !RM3.bEndlessMode )
		{
			if (iGemNumber == 0) 
			{
				if (GLOBAL.IPhase == 5)
				{
					goTexture.renderer.material.mainTexture = GB.txIcons[4];
				}
				else
				{
					goTexture.renderer.material.mainTexture = GB.txPhaseIcons[RM3.iPhase -1];
				}
			}
		}
		else if ( RM3.bEndlessMode )
		{
			if (iGemNumber == 0) 
			{
				goTexture.renderer.material.mainTexture = GB.txPhaseIcons[0];
			}
		}
		
		
		if (iGemNumber != 0) 
		{
			if ( iGemNumber == 4 )
			{
				if ( GLOBAL.IPhase == 5 && !RULES_MATCHTHREE.RM3.bEndlessMode )
				{
					goTexture.renderer.material.mainTexture = GB.txPhaseIcons[4];
				}
				else
				{
					goTexture.renderer.material.mainTexture = GB.txIcons[4];
				}
			}
			else
			{
				goTexture.renderer.material.mainTexture = GB.txIcons[ iGemNumber];
			}
		}
		
	}
	
	public bool MatchCheck()
	{
		// Looks at up to two earlier blocks in the same column and two in the same row. Two equal
		// neighbours in either direction mean this gem would complete a line of three.
		bool		bFound = false;
		MATCHTHREE  M3 = MATCHTHREE.M3;
		int 		ver = 0;
		int 		hor = 0;
		int 		verSearch = -1;
		int 		horSearch = -1;
		
		for (int i=1; i < 3; i++)
		{
			// Earlier indices in the column. The x test stops the count at a column boundary. A
			// mismatch sets i to 100 to end the loop, so only an unbroken run counts: neighbours 1
			// and 1 give ver = 2.
			if (iArrayNumber - i >= 0)
			{
				Block block = M3.goBlocks[iArrayNumber - i].GetComponent<Block>();
				if (block.v2GridPos.x == v2GridPos.x)
				{
					verSearch = block.iGemNumber;
					if (verSearch == iGemNumber)
					{
						ver ++;
					}
					else 
					{
						verSearch = -1;
						i = 100;
					}
				}
			}
		}
	
		// Same test across groups, stepping back by iRows each time. Only earlier indices are
		// read, since later blocks are not created yet when a new gem is placed.
		for (int i=1; i < 3; i++)
		{
			int locat = iArrayNumber - M3.iRows * i;
			if ( locat > - 1 ) 
			{
				Block block = M3.goBlocks[locat].GetComponent<Block>();
				if (block.v2GridPos.y == v2GridPos.y )
				{
					horSearch = block.iGemNumber;
					if (horSearch == iGemNumber)
					{
						hor ++;
					}
					else 
					{
						horSearch = -1;
						i = 100;
					}
				}
			}	
		}
		
		if ( ver >= 2 || hor >= 2 )
		{	
			bFound = true;
		}
		
		return bFound;
	}
	
	public void PowerUp( int gemnum )
	{
		// Level 1 outside endless mode gets no power-ups, and gem 4 is never powered up.
		if ( !RULES_MATCHTHREE.RM3.bEndlessMode && RULES_MATCHTHREE.RM3.iLevel == 1 ) return;
			
		
		if ( gemnum != 4 )
		{
			bPowerUp = true;
			iGemNumber = gemnum;
			goTexture.renderer.enabled = true;
			
			// Set here as well as in Start, so the lookups below work even if PowerUp runs first.
			RM3 = RULES_MATCHTHREE.RM3;
			
			GB = GameBalance_MATCHTHREE.GBM3;
			
			if ( !RM3.bEndlessMode )
			{
				if (iGemNumber == 0) 
				{
					if (GLOBAL.IPhase == 5)
					{
						goTexture.renderer.material.mainTexture = GB.txIcons[4];
					}
					else
					{
						goTexture.renderer.material.mainTexture = GB.txPhaseIcons[RM3.iPhase -1];
					}
				}
			}
			else if ( RM3.bEndlessMode )
			{
				if (iGemNumber == 0) 
				{
					goTexture.renderer.material.mainTexture = GB.txPhaseIcons[0];
				}
			}				
			
			if (iGemNumber != 0) 
			{
				if ( iGemNumber == 4 )
				{
					if ( GLOBAL.IPhase == 5 && !RULES_MATCHTHREE.RM3.bEndlessMode )
					{
						goTexture.renderer.material.mainTexture = GB.txPhaseIcons[4];
					}
					else
					{
						goTexture.renderer.material.mainTexture = GB.txIcons[4];
					}
				}
				else
				{
					goTexture.renderer.material.mainTexture = GB.txIcons[ iGemNumber];
				}
			}
			// The negative x mirrors the icon, which is drawn larger than the 0.4 scale of a
			// normal gem. The label shows the amount counted for each collection.
			goTexture.transform.localScale = new Vector3(-.465f,.465f,.465f);
			goTextPlus.SetActive( true );
			goTextPlus.GetComponent<TextMesh>().text = "+" + GB.iPoweredUpBonus;
		}
	}
	
	
	
	public void PartOfAChain( float index, bool bWholeLine )
	{
		// Frees the grid slot at once. The flight start keeps x and y but takes the z of the first
		// Gather slot.
		MATCHTHREE.M3.goBlocks[iArrayNumber] = null;
		v3MoveBlockInitialPos = new Vector3( transform.position.x, transform.position.y, Gather.G.GatherItems[0].trPosition.position.z );
		fMoveTimer = 0;
		
		// Whole-line clears and gem 4 show the X and are destroyed after half a second without
		// being collected. Other gems are collected in place by DontMoveToUI when their Gather
		// item is done or not needed this round. Otherwise Match starts the flight.
		if ( bWholeLine)
		{
			goX.SetActive( true );
			Invoke ("Destroy", .5f);
		}
		else
		{
			if (iGemNumber != 4)
			{
				
				SpawnParticles();
				if ( !RM3.bEndlessMode )
				{
					if (iGemNumber == 0)
					{
						if ( Gather.G.GatherItems[RM3.iPhase-1].bDone || Gather.G.GatherItems[RM3.iPhase-1].bNeededThisRound == false )
						{
							DontMoveToUI();
							return;
						}
						if ( Gather.G.GatherItems[RM3.iPhase - 1].bNeededThisRound)
						{
							Match( index );
						}
					}
				}
				else if ( RM3.bEndlessMode )
				{
					if (iGemNumber == 0)
					{
						if ( Gather.G.GatherItems[0].bDone || Gather.G.GatherItems[0].bNeededThisRound == false )
						{
							DontMoveToUI();
							return;
						}
						if ( Gather.G.GatherItems[0].bNeededThisRound)
						{
							Match( index );
						}
					}					
				}
				if (iGemNumber != 0)
				{
					if ( Gather.G.GatherItems[ iGemNumber + 4].bDone || Gather.G.GatherItems[ iGemNumber + 4].bNeededThisRound == false )
					{
						DontMoveToUI();
						return;
					}
					if ( Gather.G.GatherItems[ iGemNumber + 4].bNeededThisRound)
					{
						Match( index );
					}
				}
			}
			if ( iGemNumber == 4 )
			{

				goX.SetActive( true );
				Sound.S.ThunderUnique();
				Invoke ("Destroy", .5f);
			}
			
		}
	}
	
	public void SpawnParticles()
	{
		Instantiate(goRockParticles, new Vector3( transform.position.x, transform.position.y, -1), goRockParticles.transform.rotation);
	}
	
	
	public void Match( float index )
	{		
		int randomrotate = Random.Range(-90,90);
		
		if (iGemNumber == 0) 
		{
			if ( !RM3.bEndlessMode )
			{
				if (GLOBAL.IPhase == 5)
				{
					goTexture.renderer.material.mainTexture = GB.txIcons_Cutout[4];
				}
				else
				{
					goTexture.renderer.material.mainTexture = GB.txPhaseIcons_Cutout[RM3.iPhase -1];
				}
			}
			else if ( RM3.bEndlessMode )
			{
				goTexture.renderer.material.mainTexture = GB.txPhaseIcons_Cutout[0];
			}
		}
		
		if (iGemNumber != 0) 
		{
			if ( iGemNumber == 4 )
			{
				if ( GLOBAL.IPhase == 5 && !RULES_MATCHTHREE.RM3.bEndlessMode )
				{
					goTexture.renderer.material.mainTexture = GB.txPhaseIcons_Cutout[4];
				}
				else
				{
					goTexture.renderer.material.mainTexture = GB.txIcons_Cutout[4];
				}
			}
			else
			{				
				goTexture.renderer.material.mainTexture = GB.txIcons_Cutout[ iGemNumber];
			}
		}
		// Flights are staggered by position in the chain, so index 3 waits 0.45 s before MoveToUI.
		Invoke ("MoveToUI", .15f * index);
	}

	
	public void MoveToUI()
	{
		bChain = true;
		// The distance to the first Gather slot sets the flight speed whatever the target slot.
		// bChain starts the flight in FixedUpdate.
		fDistToUI = Vector3.Distance( v3MoveBlockInitialPos, Gather.G.GatherItems[0].trPosition.position );
	}
	
	public void DontMoveToUI()
	{
		bChain = true;
		DestroyBlockEvent();
	}
	
	public void FixedUpdate()
	{
		if ( bShake )
		{
			float rand = Random.Range(-.01f*fDistanceToMove, .01f*fDistanceToMove);
			goTexture.transform.localPosition = new Vector3(0, rand, transform.position.z);
		}
		
		if ( bChain )
		{
			// The step is inversely proportional to fDistToUI. For a distance of 10 at 0.02 s per
			// step it adds 0.04, so the flight takes about 25 steps. Reaching 1 calls
			// DestroyBlockEvent, which collects the gem and destroys the block. Gem 4 has no
			// flight branch.
			fMoveTimer += Time.deltaTime/fDistToUI*20;
			if (iGemNumber == 0)
			{
				transform.position = Vector3.Lerp( v3MoveBlockInitialPos, Gather.G.GatherItems[0].trPosition.position, fMoveTimer );
				if ( fMoveTimer >= 1 ) 
				{
					DestroyBlockEvent();
				}
			}
			
			if (iGemNumber != 0 && iGemNumber != 4)
			{
				transform.position = Vector3.Lerp( v3MoveBlockInitialPos, Gather.G.GatherItems[iGemNumber + 4].trPosition.position, fMoveTimer );
				if ( fMoveTimer >= 1 ) 
				{
					DestroyBlockEvent();
				}					
			}
		}
	}
	
	public void HintBlock(int i)
	{
		iHintBlockRoot = i;
		goTexture.transform.parent.animation.Play("GemHint");
		goTexture.transform.parent.animation["GemHint"].speed = 1;
	}
	
	public void SetArrayNumber( int i )
	{
		iArrayNumber = i;
		// Column by column: with 8 rows, i = 19 gives x = 2, y = 3. Here x counts columns and y
		// counts rows.
		int x = Mathf.Abs(i/MATCHTHREE.M3.iRows);
		int y = i - x * MATCHTHREE.M3.iRows;
		v2GridPos = new Vector2(x,y);
	}
}
