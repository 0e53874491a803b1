/*
 * Static game settings and progress stored in PlayerPrefs and read and written through properties,
 * so values persist between sessions; IPhase and SoundOn are plain static fields kept in memory
 * only.
 */
using UnityEngine;

public class GLOBAL : MonoBehaviour
{
	public static Button3D CurrentButton;
	
	/// <summary>
	/// Stored 0 or 1 map to false or true; any other stored value returns the cached SoundOn. A
	/// missing key reads as 0, so sound defaults to off.
	/// </summary>
	public static bool BSoundOn
	{
		get
		{
			switch(PlayerPrefs.GetInt("SoundOn")){
			case 0:
				SoundOn = false;
				break;
			case 1:
				SoundOn = true;
				break;
			}
			return SoundOn;
		}
		set
		{
			SoundOn = value;
			switch(value){
			case false:
				PlayerPrefs.SetInt("SoundOn", 0 );
				break;
			case true:
				PlayerPrefs.SetInt("SoundOn", 1 );
				break;
			}
		}
	}
	public static bool SoundOn;
	
	public static float FSoundVolume
	{
		get{
			return PlayerPrefs.GetFloat("FSoundVolume");
		}
		set{
			PlayerPrefs.SetFloat("FSoundVolume", value);
		}
	}
	
	public static float FMusicVolume
	{
		get{
			return PlayerPrefs.GetFloat("FMusicVolume");
		}
		set{
			PlayerPrefs.SetFloat("FMusicVolume", value);
		}
	}
	public static bool BShowedTutorial
	{
		get{
			switch(PlayerPrefs.GetInt("BShowedTutorial")){
			case 0:
				return false;
			case 1:
				return true;
			}
			return false;
		}
		set{
			switch(value){
			case false:
				PlayerPrefs.SetInt("BShowedTutorial", 0 );
				break;
			case true:
				PlayerPrefs.SetInt("BShowedTutorial", 1 );
				break;
			}
		}
	}
	/// <summary>
	/// A stored 0, including a missing key, reads as level 1.
	/// </summary>
	public static int ILevel
	{
		get{
			if(PlayerPrefs.GetInt("ILevel") == 0){
				return 1;
			}
			else{
				return PlayerPrefs.GetInt("ILevel");
			}
		}
		set{
			PlayerPrefs.SetInt("ILevel", value);
			// Ranges are low-inclusive and high-exclusive: levels 0–5 give phase 1, 6–10 phase 2,
			// up to 21–25 phase 5; level 26 or more, or a negative level, leaves IPhase unchanged.
			if(value.BetweenEqual(0, 6)){ IPhase = 1; }
			if(value.BetweenEqual(6, 11)){ IPhase = 2; }
			if(value.BetweenEqual(11, 16)){ IPhase = 3; }
			if(value.BetweenEqual(16, 21)){ IPhase = 4; }
			if(value.BetweenEqual(21, 26)){ IPhase = 5; }
		}
	}
	public static int IArksBuilt
	{
		get{
			return PlayerPrefs.GetInt("IArksBuilt");
		}
		set{
			PlayerPrefs.SetInt("IArksBuilt", value);
		}
	}
	public static int IEndlessHighScore
	{
		get{
			return PlayerPrefs.GetInt("IEndlessHighScore");
		}
		set{
			PlayerPrefs.SetInt("IEndlessHighScore", value);
		}
	}
	public static int ITutorialIndex
	{
		get{
			return PlayerPrefs.GetInt("ITutorialIndex");
		}
		set{
			PlayerPrefs.SetInt("ITutorialIndex", value);
		}
	}
	/// <summary>
	/// In memory only; this class sets it only in the ILevel setter, so it is 0 until a level is
	/// assigned.
	/// </summary>
	public static int IPhase;
	public static int GetBestScore(int iLevel){
		return PlayerPrefs.GetInt("IBestScore_Level" + iLevel);
	}
	
	public static void SetBestScore(int iLevel, int value){
		PlayerPrefs.SetInt("IBestScore_Level" + iLevel, value);
	}
	public static void SetDisabledVideo(int iLevel, int truefalse){
		PlayerPrefs.SetInt("DisabledVideo" + iLevel, truefalse);
	}
	
	/// <summary>
	/// Only a stored 1 returns true.
	/// </summary>
	public static bool GetDisabledVideo(int iLevel){
		if(PlayerPrefs.GetInt("DisabledVideo" + iLevel) == 0){
			return false;
		}
		else if(PlayerPrefs.GetInt("DisabledVideo" + iLevel) == 1){
			return true;
		}
		return false;
	}
}
