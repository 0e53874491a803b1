/*
 * Plays a numbered phase movie full screen, with the active camera turned off around it. PlayMovie
 * stores the number, and StartMovie, ResetOrientation and RemoveScreenBlack then run as a chain of
 * timed Invoke calls. The last of these turns the camera back on and calls ArtFocus.Focused.
 */
using UnityEngine;

public class MOVIE : MonoBehaviour 
{
	public static MOVIE M;
	
	public int movienum;
	public bool bFlipOrientation;
	public Camera cActiveCamera;

	void Start () 
	{
		M = this;
	}
	
	public void PlayMovie(int num)
	{		
		print("PlayMovie() + " + num);
		
		// Kept in a field because StartMovie runs later through Invoke and cannot take arguments;
		// for example, 3 plays "Phase_3.mp4".
		movienum = num;

		cActiveCamera.enabled = false;
		
		Invoke("StartMovie", 1);
	}
	
	void StartMovie()
	{
		print ("StartMovie()");
		bFlipOrientation = false;
		Handheld.PlayFullScreenMovie("Phase_" + movienum + ".mp4", Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
		Invoke("ResetOrientation", 2f);
	}
	
	void ResetOrientation()
	{
		print ("ResetOrientation()");
		Invoke("RemoveScreenBlack", 1);
	}
	
	void RemoveScreenBlack()
	{
		print ("RemoveScreenBlack()");
		cActiveCamera.enabled = true;
		
		ArtFocus.AF.Focused();		
	}

	
}
