/*
 * Starts the Upsight SDK with the Android token and secret, reports an app open at start and on
 * each return from the background, and sends a named content request for each game event. PH
 * exposes the instance set in Awake, so other scripts can call the event methods without a
 * reference; GameLaunch is also sent once from Start, right after init and the first app-open
 * report.
 */
using UnityEngine;

public class PlayHaven : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the handle exists before other scripts' Start methods reach for it.
	/// </summary>
	public static PlayHaven PH;
	public string androidAppToken;
	public string androidAppSecret;
	public string iosAppToken;
	public string iosAppSecret;

	void Awake()
	{
		PH = this;
	}

	// Use this for initialization
	void Start () 
	{
	print("upsight initialize android");
	
	Upsight.init(androidAppToken, androidAppSecret, null);
		
		Upsight.requestAppOpen();
		
		GameLaunch();
	}
	
	/// <summary>
	/// Unity passes false when the app resumes, so each return from the background is reported as a
	/// fresh open.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
        if (!pauseStatus) {
            // Let PlayHaven know that our app has been opened to help with content targeting and analytics
		Upsight.requestAppOpen();
        }
    }

	public void GameLaunch()
	{
        // Each event method differs only in the placement name it sends; the flags and the null
        // argument are the same in every call.
        Upsight.sendContentRequest("game_launch", true, true, null);
	}
	
	public void GameMenu()
	{
		Upsight.sendContentRequest("game_menu", true, true, null);
	}

	public void GamePause()
	{
		Upsight.sendContentRequest("game_pause", true, true, null);
	}
	
	public void StageComplete()
	{
		Upsight.sendContentRequest("stage_complete", true, true, null);
	}

	public void StoryStart()
	{
		Upsight.sendContentRequest("story_start", true, true, null);
	}
	
	public void StoryFail()
	{
		Upsight.sendContentRequest("story_fail", true, true, null);
	}
	
	public void StoryWin()
	{
		Upsight.sendContentRequest("story_win", true, true, null);
	}
	
	public void EndlessStart()
	{
		Upsight.sendContentRequest("endless_start", true, true, null);
	}
	
	public void EndlessFail()
	{
		Upsight.sendContentRequest("endless_fail", true, true, null);
	}
	
}
