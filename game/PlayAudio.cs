/*
 * Plays one clip loaded from Resources half a second after start, but only while the global sound
 * flag is on and mn is below 23.
 */
using UnityEngine;

public class PlayAudio : MonoBehaviour {

public string sAudioFile;
public AudioSource AS;

public int mn;

	// Use this for initialization
	void Start ()
	{
	print("PlayAudio Start()");

		if( GLOBAL.BSoundOn == true && mn < 23) 
		{
			print ("Sound is ON");
		
			print("PlayAudio Start");
		
			Invoke("PlayNow", 0.5f);
		
		}
		else if(GLOBAL.BSoundOn == false)
		print("Sound is OFF");
	}
	
	void PlayNow()
	{
	print("Play Audio File");

		// An mn of 22 loads a fixed clip path instead; every other value loads the path held in
		// sAudioFile.
		if(mn==22)
		{
		AS.clip = Resources.Load("Quest1/1_22") as AudioClip;
		}
		else
		{
		AS.clip = Resources.Load("" + sAudioFile) as AudioClip;
		}
		
	AS.Play();
	}
}
