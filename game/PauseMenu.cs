/*
 * Runs the pause menu: its buttons (resume, restart, tutorial, main menu, game win) and the sound
 * and music volume sliders. Button handlers are attached once in Start. Slider handlers are
 * attached only while the menu is enabled. Volumes are written to GLOBAL, where Sound reads them
 * on its next call.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour 
{
	public static PauseMenu PM;
	
	public GameObject goPauseMenu;
	
	public Slider SoundSlider;
	public Slider MusicSlider;
	
	public Button3D TutorialButton;
	
	public Button3D[] MainMenuButton;
	
	public Button3D  RestartButton;
	public Button3D  ResumeButton;
	public Button3D  PauseMenuButton;
	public Button3D  GameWinButton;

	public Renderer  reMusicOff;
	public Renderer  reSFXOff;

	void Awake()
	{
		PM = this;
	}
	
	void Start () 
	{
		// Empty slots in the array are skipped, so it may hold gaps.
		for (int i = 0; i < MainMenuButton.Length; i++) 
		{
			if(MainMenuButton[i] != null)
			{
				MainMenuButton[i].dButtonUp += MainMenu;
			}
		}
		
		TutorialButton.dButtonUp += OpenTutorial;
		
		RestartButton.dButtonUp += RestartGame;
		ResumeButton.dButtonUp += ResumeGame;
		PauseMenuButton.dButtonUp -= OpenPauseMenu;
		PauseMenuButton.dButtonUp += OpenPauseMenu;
		GameWinButton.dButtonUp += GameWin;
				
		// The knobs start from the stored volumes; no slider handler runs here.
		SoundSlider.SetSliderValue(GLOBAL.FSoundVolume);
		MusicSlider.SetSliderValue(GLOBAL.FMusicVolume);
	}
	
	void OnEnable()
	{
		// Attached in OnEnable and removed in OnDisable, so slider moves change volume only while
		// the menu is active.
		SoundSlider.dSliderValueChanged += SetSFXVolume;
		MusicSlider.dSliderValueChanged += SetMusicVolume;
		
		// Removed before it is added, here and in Start, so the button keeps a single handler
		// however often the menu is enabled.
		PauseMenuButton.dButtonUp -= OpenPauseMenu;
		PauseMenuButton.dButtonUp += OpenPauseMenu;
	}
	
	void OnDisable()
	{
		SoundSlider.dSliderValueChanged -= SetSFXVolume;
		MusicSlider.dSliderValueChanged -= SetMusicVolume;
	}
	
	public void GameWin()
	{
		// Resets progress to level 1, phase 1 in both GLOBAL and the rules object, and clears the
		// stored movie flags, so the next story game starts over with its first movie.
		ArtFocus.AF.UnFocus();
		
		GLOBAL.ILevel = 1;
		GLOBAL.IPhase = 1;
		RULES_MATCHTHREE.RM3.iLevel = 1;
		RULES_MATCHTHREE.RM3.iPhase = 1;
		RULES_MATCHTHREE.RM3.ResetPlayerPrefs();
		RULES_MATCHTHREE.RM3.iScore = 0;
				
		BackgroundFX.BGFX.TreesBackOn();		
		ArtFocus.AF.bPlayedFinalMovie = false;
		MainMenu ();
	}

	public void OpenPauseMenu()
	{
		Windows.W.OpenWindow("PauseMenu");
		Sound.S.Play(Sound.S.acButtonPauseMenu);
		Sound.S.PauseMusic();
		RULES_MATCHTHREE.RM3.PauseGame();
	}
	
	void OpenTutorial()
	{
		TutorialPages.TP.OpenPage(RULES_MATCHTHREE.RM3.iLevel);
	}
	
	void MainMenu()
	{
		Sound.S.StopMusic();
		Sound.S.Play(Sound.S.acButtonMainMenu);
		Sound.S.PlayMusic(Sound.S.acMenuMusic);
				
		// The board is set to GameOver before the remove event fires.
		MATCHTHREE.M3.GSM3_Current = GameStateM3.GameOver;
		
		E.e.EventCheck("RemoveBlocksEvent");
		
		Windows.W.OpenState("MainMenu");
		PlayHaven.PH.GameMenu();
	}
	
	void RestartGame()
	{
		Sound.S.Play(Sound.S.acButton);
		Sound.S.ResumeMusic();
		RULES_MATCHTHREE.RM3.UnPauseGame();
		
		// The board's blocks go first, as MainMenu does, while they still listen for the event.
		E.e.EventCheck("RemoveBlocksEvent");
		RULES_MATCHTHREE.RM3.StartGame();
	}
	
	void ResumeGame()
	{
		Sound.S.Play(Sound.S.acButtonClose);
		Sound.S.ResumeMusic();
		RULES_MATCHTHREE.RM3.UnPauseGame();
		Windows.W.CloseWindow();
	}
	
	void SetMusicVolume(float value)
	{
		// Values below 0.05 become silence and show the off icon; for example, 0.03 stores 0,
		// while 0.5 stores 0.5.
		if(value < 0.05f)
		{
			reMusicOff.enabled = true;
			GLOBAL.FMusicVolume = 0;
		}
		if(value >= 0.05f)
		{
			reMusicOff.enabled = false;
			GLOBAL.FMusicVolume = value;	
		}
	}
	
	void SetSFXVolume(float value)
	{
		// Uses the same 0.05 cutoff as music: 0.04 stores 0 and shows the off icon.
		if(value < 0.05f)
		{
			reSFXOff.enabled = true;
			GLOBAL.FSoundVolume = 0;
		}
		if(value >= 0.05f)
		{
			reSFXOff.enabled = false;
			GLOBAL.FSoundVolume = value;
		}
		
	}
}
