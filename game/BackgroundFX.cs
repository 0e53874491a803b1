/*
 * Switches the background scenery to match the phase and level held in GLOBAL by activating phase
 * and level objects, playing story animations and particles, and fading one renderer from cClear
 * to cWhite. Awake stores the instance in the static BGFX so other code can reach it. The
 * level-indexed arrays are read at GLOBAL.ILevel, so those methods return early for levels 26 and
 * above. FadeOn starts a fade and FixedUpdate advances it.
 */
using UnityEngine;

public class BackgroundFX : MonoBehaviour {
	
	public static BackgroundFX BGFX;
	
	public RULES_MATCHTHREE RM3;
	
	public Texture[]		txMainBG;
	public GameObject[]		goPhase;
	public GameObject[]		goLayer;
	public bool[]			bLayerOnOff;
	public Animation[]		animGamePlayFX;
	public Animation[]		animStoryFX;
	public ParticleSystem[] psStoryFX;
	public GameObject[]		goOldLayersTurnOff;
	public GameObject[]		goPhaseLayersTurnOff;
	public GameObject[]		goTreesBackOn;
	public GameObject 		goEndlessModePhase;
	public Renderer[]		reFadeOn;
	public Renderer			reFadeObject;
	public float			fTimer;
	public bool				bFadeOn;
	public Color 			cClear;
	public Color 			cWhite;
	
	void Awake()
	{
		BGFX = this;
	}
	
	public void ShowCorrectPhase()
	{
		if (GLOBAL.IPhase >= 6) return;
		
		if ( !RULES_MATCHTHREE.RM3.bEndlessMode )
		{
			// Index 0 is never touched, and only the entry equal to the phase stays active.
			// Endless mode skips this loop but still turns off old layers.
			for (int i=1; i < goPhase.Length; i++)
			{
				if (i == GLOBAL.IPhase)
				{
					goPhase[i].SetActive( true );
				}
				else
				{
					goPhase[i].SetActive( false );
				}
			}
		}
		OldLayersTurnOff();
	}
	
	public void OldLayersTurnOff()
	{
		// Hides each entry whose index is below the current level: at level 3 that is entries 0, 1
		// and 2. Null slots are skipped.
		for (int i=0; i < goOldLayersTurnOff.Length; i++)
		{
			if ( (GLOBAL.ILevel > i) && (goOldLayersTurnOff[i] != null) )
			{
				goOldLayersTurnOff[i].SetActive( false );
			}
		}
	}
	
	public void TreesBackOn()
	{
		int offset = 6;
		for (int i=1; i < goTreesBackOn.Length; i++)
		{
			if (i <= 4)
			{
				// For i from 1 to 4 this activates entries 7 to 10 and starts clip
				// "Phase_02_Level_0"+i at speed 0, which holds it on its first frame until
				// LayerStoryFX sets the speed to 1.
				goTreesBackOn[i+offset].SetActive( true );
				print( "i = " + i );
				print( "offset = " + offset );
				goTreesBackOn[i+offset].animation["Phase_02_Level_0"+i].speed = 0;
				goTreesBackOn[i+offset].animation.Play();
			}
		}
	}
	
	public void PhaseLayersTurnOff()
	{
		for (int i=0; i < goPhaseLayersTurnOff.Length; i++)
		{
			if ( (GLOBAL.ILevel > i) && (goPhaseLayersTurnOff[i] != null) )
			{
				goPhaseLayersTurnOff[i].SetActive( false );
			}
		}
	}
	
	public void PhaseLayersTurnOff( int ilevel )
	{
		for (int i=0; i < goPhaseLayersTurnOff.Length; i++)
		{
			if ( (ilevel > i) && (goPhaseLayersTurnOff[i] != null) )
			{
				goPhaseLayersTurnOff[i].SetActive( false );
			}
		}
	}	
	
	public void LayerGamePlayFX()
	{
	}
	
	public void LayerStoryFX()
	{
		if ( GLOBAL.ILevel >= 26 ) return;
		
		int ilevel = GLOBAL.ILevel;
		
		if ( animStoryFX[ilevel] != null )
		{
			print( "iLevel = " + ilevel );
			// At level 8 this sets "Phase_02_Level_02" on goTreesBackOn[8] to speed 1. Only the
			// animStoryFX entry is checked before this lookup.
			goTreesBackOn[ilevel].animation["Phase_02_Level_0"+(ilevel-6)].speed = 1;
			animStoryFX[ilevel].Play();
		}
		if ( psStoryFX[ilevel] != null )
		{
			psStoryFX[ilevel].Play();
		}
	}
	
	public void StoryFXOff()
	{
		if ( GLOBAL.ILevel >= 26 ) return;
		
		int ilevel = GLOBAL.ILevel;

		if ( psStoryFX[ilevel] != null )
		{
			psStoryFX[ilevel].Stop();
		}
	}
	
	public void LayerOnOff()
	{
		if ( GLOBAL.ILevel >= 26 ) return;
		
		int ilevel = GLOBAL.ILevel;		
		
		if ( goLayer[ilevel] != null )
		{
			goLayer[ilevel].SetActive( bLayerOnOff[ilevel] );
		}
		StoryFXOff();
	}
	
	public void FadeOn()
	{
		if ( GLOBAL.ILevel >= 26 ) return;
		
		if ( reFadeOn[GLOBAL.ILevel] != null )
		{
			reFadeOn[GLOBAL.ILevel].gameObject.SetActive( true );
			reFadeOn[GLOBAL.ILevel].enabled = true;
			// Kept so that FixedUpdate goes on fading this renderer even if the level changes
			// meanwhile.
			reFadeObject = reFadeOn[GLOBAL.ILevel];
			bFadeOn = true;
		}
	}
	
	void FixedUpdate()
	{
		if ( bFadeOn )
		{
			// Halving deltaTime makes the fade last about two seconds. At the end the colour is
			// set exactly to cWhite and the timer is reset for the next fade.
			fTimer += Time.deltaTime/2;
			reFadeObject.material.color = Color.Lerp( cClear, cWhite, fTimer );
			if ( fTimer >= 1 ) 
			{
				reFadeObject.material.color = cWhite;
				fTimer = 0;
				bFadeOn = false;
			}
		}
	}
	
	public void EndlessMode()
	{
		for (int i=1; i < goPhase.Length; i++)
		{
			goPhase[i].SetActive( false );
		}
		
		goEndlessModePhase.SetActive( true );
	}
	
	public void EndlessModeOff()
	{
		goEndlessModePhase.SetActive( false );
	}
}
