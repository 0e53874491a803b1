/*
 * A single audio object, exposed through S, for effects and music. Most effects share AS, so each
 * Play replaces whatever clip AS was playing. Music uses its own source, and two effects have
 * dedicated sources. Each call reads the volume from GLOBAL, so slider changes apply from the next
 * call.
 */
using UnityEngine;

public class Sound : MonoBehaviour 
{
	public static Sound S;

	public AudioSource 	AS;
	public AudioSource 	ASMusic;
	public AudioSource	asGatherComplete;
	public AudioSource	asThunderUnique;

	public AudioClip[]	acShatter;
	
	public AudioClip 	acChime;
	public AudioClip 	acGemMatch;
	public AudioClip 	acGemSpin;
	public AudioClip 	acGemBreak;
	public AudioClip[]	acGemStop;
	public AudioClip[]	acThunder;
	public AudioClip	acNoMatch;
	public AudioClip 	acTick;
	public AudioClip 	acTock;
	public AudioClip 	acTink;
	public AudioClip 	acMoveModeOn;
	public AudioClip 	acMoveModeOff;
	public AudioClip 	acUseMove;
	public AudioClip 	acGatherSpecial;
	public AudioClip 	acGatherCommon;
	public AudioClip 	acGatherComplete;
	public AudioClip	acMovesGoUp;
	public AudioClip	acMovesGoDown;
	public AudioClip	acButton;
	public AudioClip	acButtonClose;
	public AudioClip	acButtonMainMenu;
	public AudioClip	acButtonPauseMenu;
	public AudioClip	acMenuMusic;
	public AudioClip	acGameMusic_01;
	public AudioClip	acGameMusic_02;
	public AudioClip	acGameMusic_03;
	public AudioClip	acEndlessMusic;
	
	int iLastStoneNum;
	private int iLastThunderNum;
	
	void Awake()
	{
		S = this;
	}
	
	void Start () 
	{
		PlayMusic(acMenuMusic);
	}
	
	public void Play(AudioClip ac)
	{
		// Reassigning the clip and calling Play restarts AS, so only one shared effect sounds at a
		// time.
		AS.volume = GLOBAL.FSoundVolume;
		AS.clip = ac;
		AS.Play();
	}
	
	public void PlayMusic(AudioClip ac)
	{
		ASMusic.volume = GLOBAL.FMusicVolume;
		print ("PlayMusic()");
		ASMusic.clip = ac;
		ASMusic.Play();
	}
	
	/// <summary>
	/// Pause keeps the playback position for ResumeMusic. StopMusic rewinds instead.
	/// </summary>
	public void PauseMusic()
	{
		ASMusic.volume = GLOBAL.FMusicVolume;
		print ("PauseMusic()");
		ASMusic.Pause();
	}
	
	public void ResumeMusic()
	{
		ASMusic.volume = GLOBAL.FMusicVolume;
		print ("ResumeMusic()");
		ASMusic.Play();
	}
	
	public void StopMusic()
	{
		ASMusic.volume = GLOBAL.FMusicVolume;
		print ("StopMusic()");
		ASMusic.Stop();
	}
	
	public void StoneStop()
	{
		// Random.Range with int bounds excludes the upper bound. The loop re-rolls to avoid
		// repeating the last clip; for example, with 3 clips and last 1, it rolls until it gets 0
		// or 2. With a single clip, the loop is skipped.
		int iRand = Random.Range(0,acGemStop.Length);
		
		while(acGemStop.Length > 1 && iRand == iLastStoneNum)
		{
			iRand = Random.Range(0,acGemStop.Length);
		}
		
		Play(acGemStop[iRand]);
		
		iLastStoneNum = iRand;
	}
	
	public void GatherComplete()
	{
		// This sound and the thunder use their own sources, so they do not cut off an effect
		// playing on AS.
		asGatherComplete.volume = GLOBAL.FSoundVolume;
		asGatherComplete.Play();
	}
	
	public void ThunderUnique()
	{		
		asThunderUnique.volume = GLOBAL.FSoundVolume;
		asThunderUnique.Play();
	}
		
	public void Thunder()
	{
		// Only the first thunder clip is used.
		Play(acThunder[0]);
	}
}
