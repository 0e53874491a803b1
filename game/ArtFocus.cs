/*
 * Runs the end-of-level presentation as a state machine ticked in FixedUpdate. A level win from
 * RULES_MATCHTHREE sets Focus, which fades a cover to black and eases four UI transforms from
 * anchor 0 to anchor 1, then calls Act. Act shows the final win window, hands off to a new phase,
 * or schedules Wait, which opens the next-level menu. The next-level signal sets UnFocus, which
 * chooses music by phase and eases everything back.
 */
using UnityEngine;

public class ArtFocus : MonoBehaviour {
	
	public static ArtFocus AF;
	public FocusState FS_Current;
	public Renderer reBlackCover;
	public Color cBlackColor;
	public Transform trGatherWindow;
	public Transform[] trGatherWindowLerp;
	public Transform trScore;
	public Transform[] trScoreLerp;
	public Transform trMenuButton;
	public Transform[] trMenuButtonLerp;
	public Transform trMovesUI;
	public Transform[] trMovesUILerp;
	public AnimationCurve acEaseCurve;
	public float[] fWaitTime;
	public float fTimer;
	public bool bEndOfLevel;
	public bool bMusic1;
	public bool bMusic2;
	public bool bMusic3;
	public bool bPlayedFinalMovie;

	private void Awake(){
		AF = this;
	}
	
	private void Start () {
		RULES_MATCHTHREE.RM3.dOnLevelWin += Focus;
		RULES_MATCHTHREE.RM3.dOnNextLevel += UnFocus;
	}

	/// <summary>
	/// Snaps to the fully focused layout without animating, clears the music flags so the next
	/// UnFocus restarts a track, then runs Act as a non-end-of-level entry.
	/// </summary>
	public void Focused(){
		print("Global.iLevel = " + GLOBAL.ILevel);
		print("Global.iPhase = " + GLOBAL.IPhase);
		reBlackCover.material.color = cBlackColor;
		trGatherWindow.position = trGatherWindowLerp[1].position;
		trScore.position = trScoreLerp[1].position;
		trMenuButton.position = trMenuButtonLerp[1].position;
		trMovesUI.position = trMovesUILerp[1].position;
		bEndOfLevel = false;
		BackgroundFX.BGFX.LayerOnOff();
		if(!RULES_MATCHTHREE.RM3.bEndlessMode){
			BackgroundFX.BGFX.EndlessModeOff();
			
		}
		
		bMusic1 = false;
		bMusic2 = false;
		bMusic3 = false;
		Act ();
	}

	public void Focus(){
		FS_Current = FocusState.Focus;
	}

	/// <summary>
	/// fTimer is shared with UnFocusUpdate and reset only when a transition reaches 1, so one
	/// second of accumulated time covers the curve; at fTimer 0.5 each element sits
	/// acEaseCurve(0.5) of the way from anchor 0 to anchor 1.
	/// </summary>
	private void FocusUpdate(){
		fTimer += Time.deltaTime;
		reBlackCover.material.color = Color.Lerp(Color.clear, cBlackColor, acEaseCurve.Evaluate(fTimer));
		trGatherWindow.position = Vector3.Lerp(trGatherWindowLerp[0].position, trGatherWindowLerp[1].position, acEaseCurve.Evaluate(fTimer));
		trScore.position = Vector3.Lerp(trScoreLerp[0].position, trScoreLerp[1].position, acEaseCurve.Evaluate(fTimer));
		trMenuButton.position = Vector3.Lerp(trMenuButtonLerp[0].position, trMenuButtonLerp[1].position, acEaseCurve.Evaluate(fTimer));
		trMovesUI.position = Vector3.Lerp(trMovesUILerp[0].position, trMovesUILerp[1].position, acEaseCurve.Evaluate(fTimer));
		if(fTimer >= 1){
			fTimer = 0;
			bEndOfLevel = true;
			Act ();
		}
	}

	/// <summary>
	/// The final-movie flag is checked first: level 26 plays movie 6 and sets it while still
	/// running the normal flow, and the next Act then opens GameWin and counts an ark instead.
	/// </summary>
	public void Act(){
		if(bPlayedFinalMovie){
			bPlayedFinalMovie = false;

			BackgroundFX.BGFX.PhaseLayersTurnOff();			
			Windows.W.OpenWindow("GameWin");
			GLOBAL.IArksBuilt++;
			return;
		}
		if(GLOBAL.ILevel == 26 && !bPlayedFinalMovie){
			bPlayedFinalMovie = true;
			MOVIE.M.PlayMovie(6);
		}

		FS_Current = FocusState.Act;
		print("StartAction");
		BackgroundFX.BGFX.ShowCorrectPhase();
		BackgroundFX.BGFX.FadeOn();
		if(bEndOfLevel){
			print("NewPhaseCheck");
			// A new phase replaces the Wait step entirely; RM3.iLevel is then copied from the
			// stored level.
			if(RULES_MATCHTHREE.RM3.NewPhaseCheck()){
				print("Start video");
				
				BackgroundFX.BGFX.PhaseLayersTurnOff();
				RULES_MATCHTHREE.RM3.StartNewPhase();
				RULES_MATCHTHREE.RM3.iLevel = GLOBAL.ILevel;
				return;
			}
			CameraShake.CS.Shake(1);
			BackgroundFX.BGFX.LayerStoryFX();
			// fWaitTime needs an entry for each level reached; level 3 waits fWaitTime[3] seconds.
			Invoke ("Wait", fWaitTime[GLOBAL.ILevel]);
		}
		if(!bEndOfLevel){
			Invoke ("Wait", 0);
		}
	}

	private void ActUpdate(){

	}

	public void Wait(){
		FS_Current = FocusState.Wait;
		BackgroundFX.BGFX.LayerOnOff();
		Windows.W.OpenWindow("NextLevelMenu");
	}

	private void WaitUpdate(){

	}

	/// <summary>
	/// Phases 1–2 use the first track, 3–4 the second, 5 the third; the flags skip PlayMusic while
	/// the track group is unchanged, so going from phase 1 to 2 keeps the music playing.
	/// </summary>
	public void UnFocus(){
		FS_Current = FocusState.UnFocus;
		if(GLOBAL.IPhase == 1 || GLOBAL.IPhase == 2){
			if(!bMusic1){
				Sound.S.PlayMusic(Sound.S.acGameMusic_01);
			}
			bMusic1 = true;
			bMusic2 = false;
			bMusic3 = false;
		}
		if(GLOBAL.IPhase == 3  || GLOBAL.IPhase == 4){
			if(!bMusic2){
				Sound.S.PlayMusic(Sound.S.acGameMusic_02);
			}
			bMusic1 = false;
			bMusic2 = true;
			bMusic3 = false;
		}
		if(GLOBAL.IPhase == 5){
			if(!bMusic3){
				Sound.S.PlayMusic(Sound.S.acGameMusic_03);
			}
			bMusic1 = false;
			bMusic2 = false;
			bMusic3 = true;
		}
	}

	private void UnFocusUpdate(){
		fTimer += Time.deltaTime;
		reBlackCover.material.color = Color.Lerp(cBlackColor, Color.clear, acEaseCurve.Evaluate(fTimer));
		trGatherWindow.position = Vector3.Lerp(trGatherWindowLerp[1].position, trGatherWindowLerp[0].position, acEaseCurve.Evaluate(fTimer));
		trScore.position = Vector3.Lerp(trScoreLerp[1].position, trScoreLerp[0].position, acEaseCurve.Evaluate(fTimer));
		trMenuButton.position = Vector3.Lerp(trMenuButtonLerp[1].position, trMenuButtonLerp[0].position, acEaseCurve.Evaluate(fTimer));
		trMovesUI.position = Vector3.Lerp(trMovesUILerp[1].position, trMovesUILerp[0].position, acEaseCurve.Evaluate(fTimer));
		if(fTimer >= 1){
			fTimer = 0;
			bEndOfLevel = false;
			// Setting None stops FixedUpdate from advancing anything.
			FS_Current = FocusState.None;
		}
	}
	
	private void FixedUpdate () {
		switch(FS_Current){
		case FocusState.Focus:
			FocusUpdate();
			break;
		case FocusState.Wait:
			WaitUpdate();
			break;
		case FocusState.UnFocus:
			UnFocusUpdate();
			break;
		}
	}
}
