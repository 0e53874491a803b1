/*
 * End-to-end xUnit tests that drive the game through the Play and Pointer helpers. Each fact
 * starts a fresh scene, clicks named objects or taps board cells, and runs engine frames. It then
 * reads back window names, TextMesh texts, Time.timeScale, audio sources, PlayerPrefs and the
 * Upsight call log. Swap builds a known board on which two taps make a row of three of a chosen
 * gem. LevelStartTargets reads the private static dOnLevelStart delegate by reflection. The
 * singletons (RULES_MATCHTHREE.RM3, Sound.S, Windows.W and others) are static, so every fact
 * begins with Play.Start or Play.Level to reset them.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuJobsTests
{
	/// <summary>
	/// Keeps the last of the two IActivated calls it received, so the test can tell whether
	/// ACTIVITY started or stopped it.
	/// </summary>
	class Probe : IActivated
	{
		public string s;
		public void Activate() { s = "on"; }
		public void DeActivate() { s = "off"; }
	}

	static RULES_MATCHTHREE RM3 { get { return RULES_MATCHTHREE.RM3; } }

	// Lays out a board with no match where swapping cells (2,0) and (3,0) makes a row of three g.
	static void Swap(int g)
	{
		// Rows are read top first. Each row from the second on is the row above shifted one place
		// left through the cycle 0–3, so no row or column holds three equal gems in a line. Row 0
		// reads 0,0,1,0, so swapping columns 2 and 3 gives 0,0,0.
		string[] rows = { "0010231", "1230123", "2301230", "3012301", "0123012", "1230123", "2301230" };
		for (int r = 0; r < rows.Length; r++)
		{
			char[] c = rows[r].ToCharArray();
			// Adds g to every digit modulo 4, which keeps the pattern and turns the matching gem
			// from 0 into g: with g = 1, row 0 becomes 1121302.
			for (int i = 0; i < c.Length; i++) c[i] = (char)('0' + (c[i] - '0' + g) % 4);
			rows[r] = new string(c);
		}
		Play.Board(rows);
		// Play.Tap fails the test if either tap on the neighbours (2,0) and (3,0) misses.
		Play.Tap(2, 0);
		Play.Tap(3, 0);
	}

	[Fact]
	public void EndlessRunsOutOfMovesToResultsAndReplays()
	{
		Play.Start(2);
		Play.Click("EndlessGameButton");
		Play.Ready();
		// Though level 2 is saved, endless deals 50 moves and a berry goal of 5, with its own
		// music and Upsight placement.
		Assert.Equal("EndlessMusic", Sound.S.ASMusic.clip.name);
		Assert.Contains("sendContentRequest endless_start", Upsight.calls);
		Assert.Equal("50", Play.Text("Moves"));
		Assert.Equal("5", Play.Text("Goal_Berries_Amount"));
		// Jumps near a cloud-level edge; an endless swap costs the match's move and the player's.
		RM3.iMovesLeft = 41;
		Swap(0);
		Play.Settle();
		// 41 − 2 = 39.
		Assert.Equal("39", Play.Text("Moves"));
		Assert.Equal(4, RM3.iPhase);
		Assert.Equal(RM3.GB.ICurrentCloudLevel, RM3.iPhase);
		// With one move left, the next swap's charges take the count to zero. That ends the run
		// and opens EndlessResults, for which Until allows 3 game seconds.
		RM3.iMovesLeft = 1;
		Swap(1);
		Play.Until(() => Play.Window == "EndlessResults", 3);
		Assert.Equal("Score: " + RM3.iScore, Play.Text("FinalScore"));
		// Play.Start wiped PlayerPrefs, so this run's score is the first one and becomes the saved
		// high score.
		Assert.Equal(RM3.iScore, PlayerPrefs.GetInt("IEndlessHighScore"));
		Assert.Equal("Hi-Score: " + RM3.iScore, Play.Text("HiScore"));
		Assert.Equal("" + Gather.G.iBerriesGathered, Play.Text("BerriesGathered"));
		Assert.Equal("" + Gather.G.iRopeGathered, Play.Text("RopeGathered"));
		Assert.Contains("sendContentRequest endless_fail", Upsight.calls);
		// The results window halts game time. The replay click must set timeScale back to 1,
		// refill the 50 moves and leave no window open.
		Assert.Equal(0, Time.timeScale);
		Play.Click("ReplayEndlessButton");
		Assert.Equal("50", Play.Text("Moves"));
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Play.Window);
	}

	[Fact]
	public void PauseMenuPausesResumesAndLeavesToMainMenu()
	{
		Play.Level(2);
		// Turning the pause menu's object off and on before the first click makes the assertions
		// below hold after a disable and enable of it.
		PauseMenu.PM.gameObject.SetActive(false);
		PauseMenu.PM.gameObject.SetActive(true);
		Play.Click("PauseMenuButton");
		Assert.Equal("PauseMenu", Play.Window);
		Assert.False(Sound.S.ASMusic.isPlaying);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(GameStateM3.Pause, Play.M3.GSM3_Current);
		Play.Click("ResumeButton");
		Assert.Null(Play.Window);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(GameStateM3.Play, Play.M3.GSM3_Current);
		Assert.True(Sound.S.ASMusic.isPlaying);
		Play.Click("PauseMenuButton");
		// Cleared only after pausing, so the game_menu request checked at the end can come only
		// from the MainMenuButton click.
		Upsight.calls.Clear();
		Play.Click("MainMenuButton");
		// Every board slot compares equal to null once the game is left for the main menu.
		Assert.All(Play.M3.goBlocks, go => Assert.True(go == null));
		Assert.Equal("MainMenu", Windows.W.goCurrentState.name);
		Assert.NotNull(GameObject.Find("MainMenu"));
		Assert.Equal("MenuMusic", Sound.S.ASMusic.clip.name);
		Assert.True(Sound.S.ASMusic.isPlaying);
		Assert.Contains("sendContentRequest game_menu", Upsight.calls);
	}

	[Fact]
	public void PauseRestartDealsAFreshBoardWithFullMoves()
	{
		Play.Level(2);
		Swap(2);
		Play.Settle();
		// Level 2 deals 20 moves, as the refill check below shows, so 19 means the swap cost one
		// move.
		Assert.Equal("19", Play.Text("Moves"));
		// Kept so the test can see this block compare equal to null after Restart, while every
		// slot holds a block again.
		GameObject goOld = Play.M3.goBlocks[0];
		Play.Click("PauseMenuButton");
		Play.Click("RestartButton");
		Play.Settle();
		Assert.True(goOld == null);
		Assert.All(Play.M3.goBlocks, go => Assert.True(go != null));
		Assert.Equal("20", Play.Text("Moves"));
		Assert.Null(Play.Window);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Sound.S.ASMusic.isPlaying);
	}

	[Fact]
	public void PauseTutorialShowsTheLevelsPageAndCloseResumes()
	{
		Play.Level(3);
		Play.Click("PauseMenuButton");
		Play.Click("TutorialButton");
		// The pause menu's Tutorial button opens the moves page with time still stopped; closing
		// it resumes play at timeScale 1.
		Assert.Equal("TutorialMoves", Play.Window);
		Assert.Equal(0, Time.timeScale);
		Play.Click("TutorialMovesClose");
		Assert.Null(Play.Window);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void VolumeSlidersSetSaveAndMute()
	{
		Play.Level(2);
		Play.Click("PauseMenuButton");
		// Drag moves the pointer from the handle's point to the given x and y. Pulling far left to
		// x −3.9 sets the sound volume to 0 and shows the off icon.
		Pointer.Drag(Pointer.Find("SoundSliderHandle"), -3.9f, -5.5f);
		Assert.Equal(0, GLOBAL.FSoundVolume);
		Assert.True(PauseMenu.PM.reSFXOff.enabled);
		Pointer.Drag(Pointer.Find("SoundSliderHandle"), -1.6f, -5.5f);
		Assert.Equal(.8f, PlayerPrefs.GetFloat("FSoundVolume"), 2);
		// Volume follows the handle's local x over a 3-unit track: the 0.8 saved above matches a
		// local x of 2.4.
		Assert.Equal(GameObject.Find("SoundSliderHandle").transform.localPosition.x / 3, GLOBAL.FSoundVolume, 3);
		Assert.False(PauseMenu.PM.reSFXOff.enabled);
		Pointer.Drag(Pointer.Find("MusicSliderHandle"), -3.9f, -6.5f);
		Assert.Equal(0, GLOBAL.FMusicVolume);
		Assert.True(PauseMenu.PM.reMusicOff.enabled);
		Play.Click("ResumeButton");
		// By the time play resumes, the new levels have reached the audio sources: effects at 0.8
		// and music at 0.
		Assert.Equal(.8f, Sound.S.AS.volume, 2);
		Assert.Equal(0, Sound.S.ASMusic.volume);
	}

	[Fact]
	public void HelpButtonPausesPlay()
	{
		Play.Level(2);
		Play.Click("HelpButton");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(GameStateM3.Pause, Play.M3.GSM3_Current);
	}

	[Fact]
	public void TutorialPageWaitsNextShowsGoalsCloseResumes()
	{
		Play.Start(3);
		Play.Click("StoryGameButton");
		Play.Until(() => Play.Window == "NextLevelMenu");
		Play.Click("NextLevelButton");
		// Play.Start cleared the prefs, so the tutorial shows again. After the tutorial check, the
		// test waits 1 game second for its page, with the level timer stopped until the page
		// closes.
		Play.Until(() => RM3.bShowedTutorial);
		Play.Wait(1);
		Assert.Equal("TutorialMoves", Play.Window);
		Assert.False(RM3.timer.bKeepTime);
		Play.Click("TutorialMovesNext");
		Assert.Equal("Goals", Play.Window);
		Play.Click("GoalsClose");
		Assert.Null(Play.Window);
		Assert.True(RM3.timer.bKeepTime);
		// Endless mode has its own first page, named Endless, which also stops the timer.
		Play.Start(2);
		Play.Click("EndlessGameButton");
		Play.Until(() => RM3.bShowedTutorial);
		Play.Wait(1);
		Assert.Equal("Endless", Play.Window);
		Assert.False(RM3.timer.bKeepTime);
	}

	[Fact]
	public void SettingsBarShowsAndSoundTogglesSaveAndSwapIcons()
	{
		Play.Start();
		Play.Click("SettingsBarButton");
		Assert.NotNull(GameObject.Find("SettingsBar"));
		Renderer reOn = GameObject.Find("SoundOnButton").renderer;
		Renderer reOff = GameObject.Find("SoundOffButton").renderer;
		// Each texture name ends in _1 when its button matches the current choice and _0
		// otherwise. The choice is saved as SoundOn 1 or 0.
		Play.Click("SoundOnButton");
		Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
		Assert.Equal("Sound_on_1", reOn.material.mainTexture.name);
		Assert.Equal("Sound_off_0", reOff.material.mainTexture.name);
		Play.Click("SoundOffButton");
		Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
		Assert.Equal("Sound_on_0", reOn.material.mainTexture.name);
		Assert.Equal("Sound_off_1", reOff.material.mainTexture.name);
		Play.Click("SettingsBarButton");
		Assert.Null(GameObject.Find("SettingsBar"));
	}

	[Fact]
	public void LinksOpenUrlsRoadMapFiresEventAndMissionIconReloads()
	{
		Play.Start();
		Play.Click("MoreButton");
		Play.Click("WebsiteButton");
		Assert.Equal("https://www.example.com/", Application.lastURL);
		Play.Click("NewsButton");
		Assert.Equal("https://www.example.com/news", Application.lastURL);
		int iFired = 0;
		// The handler counts level-select events. Removing it in finally keeps this test's handler
		// off the static event even if the click fails.
		E.LevelSelectEvent h = () => iFired++;
		E.OnLevelSelectEvent += h;
		try
		{
			Play.Click("RoadMapButton");
		}
		finally
		{
			E.OnLevelSelectEvent -= h;
		}
		// One press on RoadMapButton raises the event exactly once and loads the road map scene.
		Assert.Equal(1, iFired);
		Assert.Equal(Scenes.sRoadMap, Application.loadedLevelName);
		Play.Click("MissionIcon");
		Assert.Equal(Scenes.sMatchThree, Application.loadedLevelName);
		// After the road map is left, dOnLevelStart has four subscribers, and no target compares
		// equal to null. With no System using here, Object is UnityEngine.Object, so the cast
		// makes != use that type's operator rather than a plain reference check.
		Assert.Equal(4, LevelStartTargets().Count(t => (Object)t != null));
		Assert.Equal(4, LevelStartTargets().Length);
		Play.Click("EndlessGameButton");
		Play.Ready();
		Assert.All(Play.M3.goBlocks, go => Assert.True(go != null));
		// Engine.errors, cleared by Play.Start, must stay empty through both scene loads and the
		// endless start.
		Assert.Empty(Engine.errors);
	}

	// The targets of the handlers on the static level-start event.
	static object[] LevelStartTargets()
	{
		// GetInvocationList yields one entry per subscription, so a component subscribed twice
		// shows up twice with the same target.
		object d = typeof(RULES_MATCHTHREE).GetField("dOnLevelStart", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		return ((System.Delegate)d).GetInvocationList().Select(h => h.Target).ToArray();
	}

	[Fact]
	public void LevelStartReachesEachLiveComponentOnce()
	{
		Play.Level(1);
		GLOBAL.ILevel = 3;
		Play.Click("PauseMenuButton");
		Play.Click("MainMenuButton");
		Play.Click("StoryGameButton");
		Play.Until(() => Play.Window == "NextLevelMenu");
		Play.Click("NextLevelButton");
		Play.Until(() => GameObject.Find("MoveMeter") != null);
		// Four distinct targets over four entries means no component is subscribed twice after the
		// trip from level 1 to the menu and into level 3.
		Assert.Equal(4, LevelStartTargets().Distinct().Count());
		Assert.Equal(4, LevelStartTargets().Length);
	}

	[Fact]
	public void WindowGroupOpensAndClosesItsChildGroup()
	{
		Play.Start();
		Assert.Null(GameObject.Find("NewsButton"));
		Play.Click("MoreButton");
		Assert.NotNull(GameObject.Find("NewsButton"));
		Play.Click("MoreCloseButton");
		Assert.Null(GameObject.Find("NewsButton"));
	}

	[Fact]
	public void RoadMapDragsFlingsBouncesAndPressesIcon()
	{
		Play.Start();
		Play.Click("RoadMapButton");
		Transform trMap = GameObject.Find("RoadMap").transform;
		// Eleven presses step the pointer from y 0 to y −2 in 0.2 steps without a release, so the
		// drag moves the map by exactly −2.
		for (int i = 0; i <= 10; i++) Pointer.Press(new Vector3(-3, -.2f * i, 0));
		Assert.Equal(-2, trMap.position.y, 3);
		// Releasing mid-drag lets the map keep moving: half a second later it is past −3.
		Pointer.Release();
		Play.Wait(.5f);
		Assert.True(trMap.position.y < -3);
		Renderer reBottom = GameObject.Find("BumperBottom").renderer;
		// Dragging from y −4 to y 4 pulls the map past its end, so the bottom bumper shows. Within
		// 1.5 s the map springs back below y 0.5 and the bumper hides.
		Pointer.Drag(new Vector3(-3, -4, 0), -3, 4);
		Assert.True(reBottom.isVisible);
		Play.Wait(1.5f);
		Assert.False(reBottom.isVisible);
		Assert.True(trMap.position.y < .5f);
		Vector3 v3Icon = Pointer.Find("MissionIcon").Value;
		// A drag that starts and ends on the icon's point acts as a press on it and loads the
		// match-three scene.
		Pointer.Drag(v3Icon, -3, v3Icon.y);
		Assert.Equal(Scenes.sMatchThree, Application.loadedLevelName);
	}

	[Fact]
	public void AppResumeReportsOpenAndPauseRefreshesTexture()
	{
		Play.Level(2);
		Renderer re = GameObject.Find("MoveBox").renderer;
		Texture tx = re.material.mainTexture;
		// A fresh texture replaces the original. The pause event must restore the same texture
		// object without any Upsight call, and resuming sends only requestAppOpen.
		re.material.mainTexture = new Texture();
		Upsight.calls.Clear();
		Engine.SendApplicationPause(true);
		Assert.Same(tx, re.material.mainTexture);
		Assert.Empty(Upsight.calls);
		Engine.SendApplicationPause(false);
		Assert.Equal(new[] { "requestAppOpen" }, Upsight.calls);
	}

	[Fact]
	public void WinEffectsParticlesPopUpShakeAndPlacement()
	{
		Play.Level(1);
		// LeftHUD sits at the left screen edge that UI3D computes.
		Assert.Equal(UI3D.U.v3ScreenLeft.x, GameObject.Find("LeftHUD").transform.position.x);
		// A Center placement added here must end at x 3, the camera's resting x, once the shake is
		// over.
		UIPlacement centre = new GameObject("Centre").AddComponent<UIPlacement>();
		centre.PT = PlacementType.Center;
		Renderer reFlare = GameObject.Find("GemFlare").renderer;
		Swap(0);
		GameObject goRock = null;
		// Each effect is caught while it exists: rock particles within 2 s, then the score pop-up
		// within 3 s, then the camera leaving x 3 as it shakes. The particles are gone by the time
		// the shake starts, and the pop-up 0.7 s later.
		Play.Until(() => (goRock = GameObject.Find("RockParticles(Clone)")) != null, 2);
		GameObject goPopUp = null;
		Play.Until(() => (goPopUp = GameObject.Find("ScorePopUp(Clone)")) != null, 3);
		Transform trCam = Camera.main.transform;
		Play.Until(() => trCam.position.x != 3, 3);
		Assert.True(goRock == null);
		Play.Wait(.7f);
		Assert.True(goPopUp == null);
		Assert.Equal(3, trCam.position.x);
		Assert.Equal(3, centre.transform.position.x, 3);
		// Once the effects are done, the gem flare's tint is fully clear.
		Assert.Equal(Color.clear, reFlare.material.GetColor("_TintColor"));
	}

	[Fact]
	public void HealthBarFlashesRedOnAMoveLost()
	{
		Play.Level(3);
		Renderer re = GameObject.Find("MoveMeterBar").renderer;
		Swap(2);
		Play.Settle();
		// A lost move flashes the meter bar red; 0.6 s later it is white again.
		Assert.Equal(Color.red, re.material.color);
		Play.Wait(.6f);
		Assert.Equal(Color.white, re.material.color);
	}

	[Fact]
	public void MenuEffectsButtonTexturePhaseArtWrapAndVoice()
	{
		Play.Start(7);
		Renderer re = GameObject.Find("EndlessGameButton").renderer;
		// Pressing shows the _Down texture and releasing shows the _Up one.
		Pointer.Press(Pointer.Find("EndlessGameButton").Value);
		Assert.Equal("EndlessGameButton_Down", re.material.mainTexture.name);
		Pointer.Release();
		Assert.Equal("EndlessGameButton_Up", re.material.mainTexture.name);
		GameObject[] goPhase = BackgroundFX.BGFX.goPhase;
		Assert.NotNull(GameObject.Find("EndlessPhase"));
		// Level 7 lies in phase 2, yet the main menu shows the endless art and leaves phase 2's
		// art off.
		Assert.False(goPhase[2].activeSelf);
		Play.Start(7);
		Play.Click("StoryGameButton");
		Play.Until(() => Play.Window == "NextLevelMenu");
		Engine.Frame();
		goPhase = BackgroundFX.BGFX.goPhase;
		// Once the story is chosen, phase 2's art is the only one active among indices 1 to 5.
		for (int i = 1; i < 6; i++) Assert.Equal(i == 2, goPhase[i].activeSelf);
		Assert.Null(GameObject.Find("EndlessPhase"));
		string[] sLines = Play.Text("LevelDescription").Split('\n');
		Assert.True(sLines.Length > 1);
		// The level description is wrapped into several lines of at most 40 characters each.
		Assert.All(sLines, s => Assert.True(s.Length <= 40, s));
		// Starting the road map on cleared prefs leaves SoundOn unset, and the narration stays
		// silent. With SoundOn 1 and a reload, it plays the clip named below.
		Play.Start(0, Scenes.sRoadMap);
		Play.Wait(.6f);
		Assert.False(GameObject.Find("Narration").GetComponent<AudioSource>().isPlaying);
		PlayerPrefs.SetInt("SoundOn", 1);
		Application.LoadLevel(Scenes.sRoadMap);
		Play.Wait(.6f);
		AudioSource a = GameObject.Find("Narration").GetComponent<AudioSource>();
		Assert.True(a.isPlaying);
		Assert.Equal("Quest1/1_22", a.clip.name);
	}

	[Fact]
	public void PublicCallsForcePushActivityAndDebugNewBlocks()
	{
		Play.Level(2);
		Probe p = new Probe();
		ACTIVITY.A.StartActivity(p);
		Assert.Equal("on", p.s);
		ACTIVITY.A.StopActivity(p);
		Assert.Equal("off", p.s);
		// Gem (0,0) is in the row of three that Swap(0) makes, while (6,6) in the far corner is
		// not. Until waits up to 2 s for the chain flag.
		Block chained = Play.Gem(0, 0);
		Transform trFree = Play.Gem(6, 6).AnimEvent.transform;
		Swap(0);
		Play.Until(() => chained.bChain, 2);
		// A push at (6,−5) of strength 1 moves the free gem's animation transform down within 0.1
		// s and leaves the chained one at rest. The free gem returns to zero within 3 s.
		E.e.ForcePush(new Vector3(6, -5, 0), 1);
		Play.Wait(.1f);
		Assert.True(chained.AnimEvent.transform.localPosition == Vector3.zero);
		Assert.True(trFree.localPosition.y < 0);
		Play.Wait(3);
		Assert.True(trFree.localPosition == Vector3.zero);
		Play.Settle();
		// Cloned so the comparison sees the slots as they were before the click. Assert.Equal
		// compares the arrays slot by slot, so after the fall each slot must hold the same
		// GameObject.
		GameObject[] goBefore = (GameObject[])Play.M3.goBlocks.Clone();
		Play.Click("DebugNewBlocksButton");
		Play.Until(() => Play.M3.GSM3_Current == GameStateM3.Fall);
		Play.Settle();
		Assert.Equal(goBefore, Play.M3.goBlocks);
	}
}
