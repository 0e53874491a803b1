// The start program's scenes: the engine's part, built in code in place of the editor's scene
// files. Every object and field that the game's scripts read is set here.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// These names are the keys given to Engine.Register. sRoadMap is also the scene the road-map
	/// button loads, so the strings must match.
	/// </summary>
	public const string sMatchThree = "7_MatchThree";
	public const string sRoadMap = "RoadMap";
	/// <summary>
	/// Sizes every per-level array built here: balance, tutorial pages and ArtFocus wait times.
	/// That covers levels 0 to 26.
	/// </summary>
	const int iLevels = 27;
	/// <summary>
	/// Windows sit between the camera at z -10 and both the HUD at -2 and the board at 0.
	/// </summary>
	const float fWindowZ = -5;
	const float fButtonX = 9.5f;

	/// <summary>
	/// Window adds to this list and BuildMatchThree resets it first. It is copied into
	/// Windows.window only at the end, so any window made after that copy is not known to Windows.
	/// </summary>
	static List<State> windows;

	/// <summary>
	/// Must run before Engine.Load names either scene, as Main does.
	/// </summary>
	public static void Register()
	{
		Engine.Register(sMatchThree, BuildMatchThree);
		Engine.Register(sRoadMap, BuildRoadMap);
	}

	/// <summary>
	/// A null parent leaves the object at the root, where the local position is its world position.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Make<T>(string name, Transform parent, float x, float y, float z) where T : Component
	{
		return Make(name, parent, x, y, z).AddComponent<T>();
	}

	/// <summary>
	/// Every piece of art gets its own texture carrying the object's name.
	/// </summary>
	static Renderer Art(string name, Transform parent, float x, float y, float z)
	{
		Renderer re = Make<Renderer>(name, parent, x, y, z);
		re.material.mainTexture = new Texture { name = name };
		return re;
	}

	/// <summary>
	/// The added Renderer lets Program.Show hide a text by disabling it. At characterSize .25,
	/// TextSize measures a 12-character line as 3 units wide.
	/// </summary>
	static TextMesh Text(string name, Transform parent, float x, float y, string text)
	{
		TextMesh tm = Make<TextMesh>(name, parent, x, y, 0);
		tm.gameObject.AddComponent<Renderer>();
		tm.text = text;
		tm.characterSize = .25f;
		return tm;
	}

	/// <summary>
	/// The collider's center stays at zero, so Pointer.Find aims exactly at the button's position.
	/// </summary>
	static Button3D Button(string name, Transform parent, float x, float y, bool bSendMessage)
	{
		Renderer re = Art(name, parent, x, y, 0);
		re.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.6f, .8f, .2f);
		Button3D b = re.gameObject.AddComponent<Button3D>();
		b.bSendMessage = bSendMessage;
		b.sEventFired = "";
		return b;
	}

	/// <summary>
	/// A window closed at the start, in front of the board, known to Windows by its name.
	/// </summary>
	static Transform Window(string name, string title)
	{
		// A window starts inactive, so Pointer.Find prints that there is no active object for its
		// buttons until it opens.
		GameObject go = Make(name, null, 0, 0, fWindowZ);
		go.SetActive(false);
		Text(name + "Title", go.transform, 3, 1.5f, title);
		windows.Add(new State { sName = name, goState = go });
		return go.transform;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static Texture[] Textures(params string[] names)
	{
		Texture[] tx = new Texture[names.Length];
		for (int i = 0; i < names.Length; i++) tx[i] = new Texture { name = names[i] };
		return tx;
	}

	/// <summary>
	/// The arguments are read as time, value pairs. For example, (0, 0, .5f, 1, 3, 0) gives keys
	/// (0,0), (.5,1) and (3,0), and an odd last value is dropped.
	/// </summary>
	static AnimationCurve Curve(params float[] timeValue)
	{
		Keyframe[] keys = new Keyframe[timeValue.Length / 2];
		for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(timeValue[i * 2], timeValue[i * 2 + 1]);
		return new AnimationCurve(keys);
	}

	/// <summary>
	/// Makes two sibling markers: index 0 at the moved object's position and index 1 offset from
	/// it. For trScore at (1.5,-4.5,0) with dx -6, the second marker lands at (-4.5,-4.5,0).
	/// </summary>
	static Transform[] Lerp(Transform moved, float dx, float dy)
	{
		Transform trPlay = Make(moved.name + "Play", moved.parent, moved.localPosition.x, moved.localPosition.y, moved.localPosition.z).transform;
		Transform trAway = Make(moved.name + "Away", moved.parent, moved.localPosition.x + dx, moved.localPosition.y + dy, moved.localPosition.z).transform;
		return new Transform[] { trPlay, trAway };
	}

	static void BuildMatchThree()
	{
		windows = new List<State>();

		// The tag is what makes this camera Camera.main, which both Pointer and Program.Show need.
		Camera cam = Make<Camera>("MainCamera", null, 3, -3, -10);
		cam.gameObject.tag = "MainCamera";
		cam.gameObject.AddComponent<CameraShake>();
		// Starts at the main camera's position but disabled.
		Camera cZoom = Make<Camera>("ZoomCamera", null, 3, -3, -10);
		cZoom.enabled = false;

		Make<E>("E", null, 0, 0, 0);
		Make<UI3D>("UI3D", null, 0, 0, 0);
		Make<ACTIVITY>("ACTIVITY", null, 0, 0, 0);
		PlayHaven ph = Make<PlayHaven>("PlayHaven", null, 0, 0, 0);
		ph.androidAppToken = "token";
		ph.androidAppSecret = "secret";
		Make<MOVIE>("MOVIE", null, 0, 0, 0).cActiveCamera = cam;
		Timer timer = Make<Timer>("Timer", null, 0, 0, 0);
		timer.sName = "MiniFlood";

		BuildSound();
		GameBalance_MATCHTHREE gb = BuildBalance();

		// The prefabs sit under a closed holder, so only their copies run.
		Transform trPrefabs = Make("Prefabs", null, 0, 0, 0).transform;
		// Deactivated before any children are added, so the prefabs below never start active.
		trPrefabs.gameObject.SetActive(false);
		GameObject goGridCell = Make("GridCell", trPrefabs, 0, 0, 0);
		ParticleSystem psRock = Make<ParticleSystem>("RockParticles", trPrefabs, 0, 0, 0);
		psRock.gameObject.AddComponent<ParticleAutoDestroy>();
		TextMesh tmPopUp = Text("ScorePopUp", trPrefabs, 0, 0, "");
		tmPopUp.gameObject.AddComponent<Animation>();
		tmPopUp.gameObject.AddComponent<ScorePopUp>();
		tmPopUp.gameObject.AddComponent<DieAfterBirth>().fDieTime = 1.5f;
		GameObject goGem = BuildGem(trPrefabs, psRock.gameObject);

		// The states: the main menu is open at the start, the game's HUD and board are not.
		GameObject goMainMenu = Make("MainMenu", null, 0, 0, -2);
		GameObject goGame = Make("Game", null, 0, 0, 0);
		goGame.SetActive(false);
		Transform trGame = goGame.transform;

		RULES_MATCHTHREE rm3 = Make<RULES_MATCHTHREE>("RULES_MATCHTHREE", null, 0, 0, 0);
		rm3.timer = timer;
		MATCHTHREE m3 = Make<MATCHTHREE>("MATCHTHREE", null, 0, 0, 0);
		m3.GameBlock = goGem;
		m3.goGridPosition = goGridCell;
		m3.fOffset = 1;
		m3.fPreFallTime = .3f;
		m3.fPreCheckForChainsTime = .1f;
		m3.fPreReplaceChainsTime = .5f;
		m3.fDragDivider = 64;
		m3.fInitialDragDist = 10;
		m3.cZoomCamera = cZoom;
		m3.cMainCamera = cam;
		// All 36 chain slots start at -1. Each slot adds one vertical and one horizontal Chain, so
		// the three collections keep the same length.
		m3.iChains = new int[36];
		m3.v3Hints = new Vector3[600];
		for (int i = 0; i < 36; i++)
		{
			m3.iChains[i] = -1;
			m3.VerticalChains.Add(new Chain());
			m3.HorizontalChains.Add(new Chain());
		}
		Transform trBoard = Make("Board", trGame, 0, 0, 0).transform;
		m3.trBlocks = Make("Blocks", trBoard, 0, 0, 0).transform;
		m3.trPlayGrid = Make("PlayGrid", trBoard, 0, 0, 0).transform;
		m3.trSpawnGrid = Make("SpawnGrid", trBoard, 0, 0, 0).transform;

		// The selection cross waits off the board.
		GameObject goCross = Make("SelectionCross", null, -20, 0, -1);
		SelectionCross sc = goCross.AddComponent<SelectionCross>();
		GameObject[] goArrows = new GameObject[4];
		string[] sArrows = { "Up", "Down", "Left", "Right" };
		// The four arrows sit half a unit up, down, left and right of the cross's centre.
		float[] fArrowX = { 0, 0, -.5f, .5f };
		float[] fArrowY = { .5f, -.5f, 0, 0 };
		for (int i = 0; i < 4; i++)
		{
			goArrows[i] = Art("Arrow" + sArrows[i], goCross.transform, fArrowX[i], fArrowY[i], 0).gameObject;
			goArrows[i].AddComponent<Animation>();
		}
		sc.goUp = goArrows[0];
		sc.goDown = goArrows[1];
		sc.goLeft = goArrows[2];
		sc.goRight = goArrows[3];
		m3.goSelectionCross = goCross;

		// The HUD, placed from the screen's left edge.
		Transform trLeft = Make("LeftHUD", trGame, 0, 0, -2).transform;
		trLeft.gameObject.AddComponent<UIPlacement>().PT = PlacementType.Left;
		Transform trMenuButton = Make("MenuButtons", trLeft, 1.5f, 0, 0).transform;
		PauseMenu pm = Make<PauseMenu>("PauseMenuControl", null, 0, 0, 0);
		pm.PauseMenuButton = Button("PauseMenuButton", trMenuButton, 0, 1, false);
		Button("HelpButton", trMenuButton, 0, 0, true).gameObject.AddComponent<HelpButton>();
		Button("DebugNewBlocksButton", trMenuButton, 0, -1, true).gameObject.AddComponent<DebugNewBlocks>();
		Transform trMovesUI = Make("MovesUI", trLeft, 1.5f, -2, 0).transform;
		rm3.tmMoveLimit = Text("Moves", trMovesUI, 0, 0, "");
		rm3.tmMoveLimit_Shadow = Text("MovesShadow", trMovesUI, 0, 0, "");
		// The box lies at z .1, just behind the move texts at 0 in the same holder.
		Renderer reMoveBox = Art("MoveBox", trMovesUI, 0, 0, .1f);
		m3.reMoveBox = reMoveBox;
		// The refresher is given the renderer and the texture it had when built.
		TextureRefresh tr = reMoveBox.gameObject.AddComponent<TextureRefresh>();
		tr.reRenderer = reMoveBox;
		tr.txTexture = reMoveBox.material.mainTexture;
		Transform trScore = Make("ScoreUI", trLeft, 1.5f, -4.5f, 0).transform;
		rm3.tmScore = Text("Score", trScore, 0, 0, "");
		rm3.tmScore_Shadow = Text("ScoreShadow", trScore, 0, 0, "");

		// The move meter is active from the start; its bar is scaled by the moves left.
		HealthBar hb = Make<HealthBar>("MoveMeter", null, -4.2f, -3, -2);
		// The meter is stretched to 2.4 by .3, and its bar and tip inherit that scale.
		hb.transform.localScale = new Vector3(2.4f, .3f, 1);
		hb.reHealthBar = Art("MoveMeterBar", hb.transform, 0, 0, 0);
		hb.trHealthBar = hb.reHealthBar.transform;
		// The tip sits one unit along the bar's own x axis and moves with the bar's scale.
		hb.trTip = Make("MoveMeterTip", hb.trHealthBar, 1, 0, 0).transform;
		// The marker sits at the root, so the meter's scale does not affect it.
		hb.trUIText = Make("MoveMeterMarker", null, 0, 0, -2).transform;
		rm3.MoveMeter = hb;

		// The goals along the bottom, one for each gather type.
		Gather g = Make<Gather>("Gather", null, 0, 0, 0);
		Transform trGatherWindow = Make("GatherWindow", trGame, 0, -7.3f, -2).transform;
		// Eight goals, one per GatherType value from 0 to 7. Icons step 1.5 units from x -2, so
		// the last lands at x 8.5.
		g.GatherItems = new GatherItem[8];
		for (int i = 0; i < g.GatherItems.Length; i++)
		{
			GatherType gt = (GatherType)i;
			Renderer reIcon = Art("Goal_" + gt, trGatherWindow, -2 + i * 1.5f, 0, 0);
			GameObject goCount = Make("Goal_" + gt + "_Count", reIcon.transform, .4f, -.4f, -.1f);
			g.GatherItems[i] = new GatherItem
			{
				GT = gt,
				trPosition = Make("Goal_" + gt + "_Anchor", reIcon.transform, 0, 0, 0).transform,
				animUI = reIcon.gameObject.AddComponent<Animation>(),
				tmAmount = Text("Goal_" + gt + "_Amount", goCount.transform, 0, 0, ""),
				tmAmount_Shadow = Text("Goal_" + gt + "_AmountShadow", goCount.transform, 0, 0, "")
			};
		}
		g.goScorePopUp = tmPopUp.gameObject;
		g.trScoreSpawnPos = Make("ScoreSpawn", trGame, 3, -3, -3).transform;

		// The level-end focus: a cover, and the HUD moved away and back.
		ArtFocus af = Make<ArtFocus>("ArtFocus", null, 0, 0, 0);
		af.reBlackCover = Art("BlackCover", null, 3, -3, -1);
		// The cover starts fully clear. cBlackColor is black at .8 alpha.
		af.reBlackCover.material.color = Color.clear;
		af.cBlackColor = new Color(0, 0, 0, .8f);
		af.acEaseCurve = Curve(0, 0, 1, 1);
		af.trGatherWindow = trGatherWindow;
		// The gather window's away marker is 6 units below it. The score, menu buttons and moves
		// each move 6 units left.
		af.trGatherWindowLerp = Lerp(trGatherWindow, 0, -6);
		af.trScore = trScore;
		af.trScoreLerp = Lerp(trScore, -6, 0);
		af.trMenuButton = trMenuButton;
		af.trMenuButtonLerp = Lerp(trMenuButton, -6, 0);
		af.trMovesUI = trMovesUI;
		af.trMovesUILerp = Lerp(trMovesUI, -6, 0);
		af.fWaitTime = new float[iLevels];
		// Every level waits the same 1.5 seconds.
		for (int i = 0; i < iLevels; i++) af.fWaitTime[i] = 1.5f;

		BuildBackground();
		BuildMainMenu(goMainMenu.transform, rm3);

		// The windows.
		Transform trNext = Window("NextLevelMenu", "Next level");
		LevelMenu lm = trNext.gameObject.AddComponent<LevelMenu>();
		// Index 0 is empty and indexes 1 to 5 hold the phase texts.
		lm.sLevelDescription = new string[] { "", "Phase 1: gather the berries the animals will need on the long voyage ahead.", "Phase 2: collect magic seeds to plant after the flood.", "Phase 3: fetch axes and cut wood for the hull.", "Phase 4: lead the animals two by two to the ark.", "Phase 5: wait for the sun to break through the clouds." };
		lm.tmLevelDescription = Text("LevelDescription", trNext, 3, .5f, "");
		lm.tmLevelDescription.gameObject.AddComponent<TextWrapTest>().tm = lm.tmLevelDescription;
		lm.tmLevelOrder = Text("LevelOrder", trNext, 3, -1, "");
		lm.tmBestScore = Text("BestScore", trNext, 3, -2, "");
		// Hidden through their renderers, so Program.Show leaves these texts out until something
		// enables them.
		lm.tmBestScore.renderer.enabled = false;
		lm.tmArksBuilt = Text("ArksBuilt", trNext, 3, -3, "");
		lm.tmArksBuilt.renderer.enabled = false;
		rm3.NextLevelButton = Button("NextLevelButton", trNext, fButtonX, 0, false);

		Transform trRetry = Window("RetryMenu", "Out of moves");
		rm3.RetryStoryButton = Button("RetryStoryButton", trRetry, fButtonX, 0, false);
		// Kept in a local so the pause menu can treat it as one of its main-menu buttons below.
		Button3D retryMainMenu = Button("RetryMainMenuButton", trRetry, fButtonX, -1, false);

		Transform trResults = Window("EndlessResults", "Endless results");
		rm3.tmFinalScore = Text("FinalScore", trResults, 3, .5f, "");
		rm3.tmHiScore = Text("HiScore", trResults, 3, 0, "");
		rm3.tmBerriesGathered = Text("BerriesGathered", trResults, 3, -.5f, "");
		rm3.tmTarGathered = Text("TarGathered", trResults, 3, -1, "");
		rm3.tmRopeGathered = Text("RopeGathered", trResults, 3, -1.5f, "");
		rm3.tmStoneGathered = Text("StoneGathered", trResults, 3, -2, "");
		rm3.ReplayEndlessButton = Button("ReplayEndlessButton", trResults, fButtonX, 0, false);
		Button3D resultsMainMenu = Button("EndlessMainMenuButton", trResults, fButtonX, -1, false);

		Transform trPause = Window("PauseMenu", "Paused");
		pm.goPauseMenu = trPause.gameObject;
		pm.ResumeButton = Button("ResumeButton", trPause, fButtonX, 1, false);
		pm.RestartButton = Button("RestartButton", trPause, fButtonX, 0, false);
		pm.TutorialButton = Button("TutorialButton", trPause, fButtonX, -1, false);
		// One array holds the main-menu buttons of the pause, retry and endless-results windows.
		pm.MainMenuButton = new Button3D[] { Button("MainMenuButton", trPause, fButtonX, -2, false), retryMainMenu, resultsMainMenu };
		pm.SoundSlider = BuildSlider("Sound", trPause, -5.5f);
		pm.MusicSlider = BuildSlider("Music", trPause, -6.5f);
		pm.reSFXOff = Art("SoundOffIcon", trPause, -4.3f, -5.5f, 0);
		// The off icons start hidden.
		pm.reSFXOff.enabled = false;
		pm.reMusicOff = Art("MusicOffIcon", trPause, -4.3f, -6.5f, 0);
		pm.reMusicOff.enabled = false;

		Transform trWin = Window("GameWin", "The ark is built!");
		pm.GameWinButton = Button("GameWinButton", trWin, fButtonX, 0, false);

		Transform trChoice = Window("NewStoryChoice", "Start a new story?");
		rm3.NewStoryGameButton = Button("NewStoryGameButton", trChoice, fButtonX, 0, false);

		TutorialPages tp = Make<TutorialPages>("TutorialPages", null, 0, 0, 0);
		string[] sPages = { "TutorialMatch", "TutorialMoves", "TutorialClouds", "TutorialFlood" };
		List<Button3D> next = new List<Button3D>();
		List<Button3D> close = new List<Button3D>();
		// Each of the four tutorial pages gets both a Next and a Close button. The Goals and
		// Endless windows add only a Close, so NextButtons ends with 4 entries and CloseButtons
		// with 6.
		foreach (string sPage in sPages)
		{
			Transform trPage = Window(sPage, sPage);
			next.Add(Button(sPage + "Next", trPage, fButtonX, 0, false));
			close.Add(Button(sPage + "Close", trPage, fButtonX, -1, false));
		}
		close.Add(Button("GoalsClose", Window("Goals", "Goals"), fButtonX, -1, false));
		close.Add(Button("EndlessClose", Window("Endless", "Endless mode"), fButtonX, -1, false));
		tp.NextButtons = next.ToArray();
		tp.CloseButtons = close.ToArray();
		tp.sNames = new string[iLevels];
		tp.bShowTutorial = new bool[iLevels];
		for (int i = 0; i < iLevels; i++)
		{
			// Levels 0-2 use page 0, 3-5 page 1, 6-10 page 2 and 11-26 page 3. The page opens only
			// on levels 1, 3, 6 and 11; for example, level 6 gets TutorialClouds and shows it.
			tp.sNames[i] = sPages[i < 3 ? 0 : i < 6 ? 1 : i < 11 ? 2 : 3];
			tp.bShowTutorial[i] = i == 1 || i == 3 || i == 6 || i == 11;
		}

		Windows w = Make<Windows>("Windows", null, 0, 0, 0);
		// Only MainMenu is active at the start, which goCurrentState matches.
		w.state = new State[] { new State { sName = "MainMenu", goState = goMainMenu }, new State { sName = "Game", goState = goGame } };
		// Taken after every Window call above, so it holds all of them in creation order.
		w.window = windows.ToArray();
		w.goCurrentState = goMainMenu;
		// This cancel button sits at y -1 in NewStoryChoice and is the only entry in Windows'
		// close-button list.
		w.CloseButton = new Button3D[] { Button("NewStoryCancelButton", trChoice, fButtonX, -1, false) };
		w.OpenNewStoryChoiceButton = Button("OpenNewStoryChoiceButton", goMainMenu.transform, 3, 0, false);
	}

	static void BuildMainMenu(Transform trMenu, RULES_MATCHTHREE rm3)
	{
		Text("MainMenuTitle", trMenu, 3, 1.5f, "Main menu");
		rm3.StoryGameButton = Button("StoryGameButton", trMenu, 3, -1, false);
		// The component sits on the menu and is pointed at the story button.
		trMenu.gameObject.AddComponent<StoryModeButton>().goContinueButton = rm3.StoryGameButton.gameObject;
		rm3.EndlessGameButton = Button("EndlessGameButton", trMenu, 3, -2, false);
		ButtonPieces bp = rm3.EndlessGameButton.gameObject.AddComponent<ButtonPieces>();
		bp.button = rm3.EndlessGameButton;
		// Two textures in this order: up, then down.
		bp.txTexture = Textures("EndlessGameButton_Up", "EndlessGameButton_Down");

		ButtonEvent beMap = Button("RoadMapButton", trMenu, 3, -3, true).gameObject.AddComponent<ButtonEvent>();
		beMap.bFireEvents = true;
		// The second event name is empty. The scene change goes to the road map that BuildRoadMap
		// builds.
		beMap.sEvent = new string[] { "LevelSelect", "" };
		beMap.bChangeScene = true;
		beMap.sScene = sRoadMap;
		// The links sit in a group, closed at the start, that the More button opens.
		WindowGroup wg = trMenu.gameObject.AddComponent<WindowGroup>();
		wg.OpenButton = Button("MoreButton", trMenu, 3, -4, false);
		wg.goChildGroup = Make("MoreGroup", trMenu, 6, -4, 0);
		// The group is closed before its buttons are added, so they start unreachable.
		wg.goChildGroup.SetActive(false);
		Transform trMore = wg.goChildGroup.transform;
		Button("WebsiteButton", trMore, 0, 0, true).gameObject.AddComponent<GoToWebsite>().url = "https://www.example.com/";
		ButtonEvent beNews = Button("NewsButton", trMore, 0, -1, true).gameObject.AddComponent<ButtonEvent>();
		beNews.bOpenURL = true;
		beNews.sURL = "https://www.example.com/news";
		wg.CloseButton = Button("MoreCloseButton", trMore, 0, -2, false);

		// The settings button sits at (-3,-6). Its bar opens at (-3,-4.5) and starts closed.
		SettingsBar sb = Button("SettingsBarButton", trMenu, -3, -6, true).gameObject.AddComponent<SettingsBar>();
		sb.goSettingsBar = Make("SettingsBar", trMenu, -3, -4.5f, 0);
		sb.goSettingsBar.SetActive(false);
		for (int i = 0; i < 2; i++)
		{
			// Loop index 0 makes the sound-on button at the bar's local y 0, and index 1 the off
			// button at y 1.
			Button3D b = Button(i == 0 ? "SoundOnButton" : "SoundOffButton", sb.goSettingsBar.transform, 0, i, true);
			SoundToggle st = b.gameObject.AddComponent<SoundToggle>();
			st.SettingsBar = sb;
			st.bSound = i == 0;
			if (i == 0) sb.reSoundOn = b.renderer;
			else sb.reSoundOff = b.renderer;
		}
	}

	/// <summary>
	/// A track left of the board whose left end is its origin, with the handle as the slider's own
	/// button.
	/// </summary>
	static Slider BuildSlider(string name, Transform parent, float y)
	{
		// Placed 4 units left of the parent's origin. The handle and the left marker sit at the
		// track's origin, and the right marker is 3 units along, so the handle starts at the left
		// end.
		Transform trTrack = Make(name + "SliderTrack", parent, -4, y, 0).transform;
		Slider s = Make<Slider>(name + "SliderHandle", trTrack, 0, 0, 0);
		s.gameObject.AddComponent<Renderer>();
		// A .6 square collider gives Pointer.Find a target on the handle.
		s.gameObject.AddComponent<BoxCollider>().size = new Vector3(.6f, .6f, .2f);
		s.myButton = s.gameObject.AddComponent<Button3D>();
		s.myButton.sEventFired = "";
		s.trLeft = Make(name + "SliderLeft", trTrack, 0, 0, 0).transform;
		s.trRight = Make(name + "SliderRight", trTrack, 3, 0, 0).transform;
		return s;
	}

	static GameObject BuildGem(Transform trPrefabs, GameObject goRockParticles)
	{
		GameObject goGem = Make("Gem", trPrefabs, 0, 0, 0);
		Block block = goGem.AddComponent<Block>();
		// Block and its controls are linked both ways just below.
		BlockContols bc = goGem.AddComponent<BlockContols>();
		goGem.AddComponent<BoxCollider>().size = new Vector3(.9f, .9f, .9f);
		Button3D b = goGem.AddComponent<Button3D>();
		b.sEventFired = "";
		b.bSendMessage = true;
		// The gem's button sends messages on press as well as on release.
		b.bSendMessageDown = true;
		bc._Block = block;
		block.BC = bc;

		// Program.Show's Mark reads GemTexture's parent's Animation. GemTexture must stay a direct
		// child of this object, which carries that Animation.
		GameObject goArt = Make("GemArt", goGem.transform, 0, 0, 0);
		goArt.AddComponent<Animation>();
		block.AnimEvent = goArt.AddComponent<AnimationEvent>();
		ForcePush fp = goArt.AddComponent<ForcePush>();
		fp.block = block;
		// Effect distance rises from 0 to 1 at .5 and falls back to 0 at 3. Strength falls
		// linearly from 1 to 0.
		fp.acEffectDist = Curve(0, 0, .5f, 1, 3, 0);
		fp.acDistStrength = Curve(0, 1, 1, 0);
		block.goTexture = Art("GemTexture", goArt.transform, 0, 0, 0).gameObject;
		// The flare sits .05 in front of the gem texture and is given white as its start colour
		// and clear as its end.
		GemFlare gf = Art("GemFlare", goArt.transform, 0, 0, -.05f).gameObject.AddComponent<GemFlare>();
		gf.cStart = Color.white;
		gf.cEnd = Color.clear;
		// The bonus text and the X both start inactive.
		block.goTextPlus = Text("GemBonus", goGem.transform, 0, -.3f, "").gameObject;
		block.goTextPlus.SetActive(false);
		block.goX = Art("GemX", goGem.transform, 0, 0, -.1f).gameObject;
		block.goX.SetActive(false);
		block.psDustSlideParticles = Make<ParticleSystem>("GemDust", goGem.transform, 0, 0, 0);
		block.goRockParticles = goRockParticles;
		return goGem;
	}

	static void BuildSound()
	{
		Sound s = Make<Sound>("Sound", null, 0, 0, 0);
		s.AS = Make<AudioSource>("SoundFX", s.transform, 0, 0, 0);
		// Program.Show reads this source to print the music line.
		s.ASMusic = Make<AudioSource>("Music", s.transform, 0, 0, 0);
		s.asGatherComplete = Make<AudioSource>("GatherCompleteSound", s.transform, 0, 0, 0);
		s.asGatherComplete.clip = Clip("GatherComplete");
		s.asThunderUnique = Make<AudioSource>("ThunderSound", s.transform, 0, 0, 0);
		// Thunder has separate clip objects here and in acThunder, sharing one name.
		s.asThunderUnique.clip = Clip("Thunder");
		s.acShatter = new AudioClip[] { Clip("Shatter") };
		s.acGemStop = new AudioClip[] { Clip("GemStop_0"), Clip("GemStop_1"), Clip("GemStop_2") };
		s.acThunder = new AudioClip[] { Clip("Thunder") };
		s.acChime = Clip("Chime");
		s.acGemMatch = Clip("GemMatch");
		s.acGemSpin = Clip("GemSpin");
		s.acGemBreak = Clip("GemBreak");
		s.acNoMatch = Clip("NoMatch");
		s.acTick = Clip("Tick");
		s.acTock = Clip("Tock");
		s.acTink = Clip("Tink");
		s.acMoveModeOn = Clip("MoveModeOn");
		s.acMoveModeOff = Clip("MoveModeOff");
		s.acUseMove = Clip("UseMove");
		s.acGatherSpecial = Clip("GatherSpecial");
		s.acGatherCommon = Clip("GatherCommon");
		s.acGatherComplete = Clip("GatherComplete");
		s.acMovesGoUp = Clip("MovesGoUp");
		s.acMovesGoDown = Clip("MovesGoDown");
		s.acButton = Clip("Button");
		s.acButtonClose = Clip("ButtonClose");
		s.acButtonMainMenu = Clip("ButtonMainMenu");
		s.acButtonPauseMenu = Clip("ButtonPauseMenu");
		s.acMenuMusic = Clip("MenuMusic");
		s.acGameMusic_01 = Clip("GameMusic_01");
		s.acGameMusic_02 = Clip("GameMusic_02");
		s.acGameMusic_03 = Clip("GameMusic_03");
		s.acEndlessMusic = Clip("EndlessMusic");
	}

	/// <summary>
	/// Levels 0 to 26: 7 cells a column, small goals, few moves on level 9, floods on every third
	/// level from 3.
	/// </summary>
	static GameBalance_MATCHTHREE BuildBalance()
	{
		GameBalance_MATCHTHREE gb = Make<GameBalance_MATCHTHREE>("GameBalance_MATCHTHREE", null, 0, 0, 0);
		gb.iMainItemGatherAmount = new int[iLevels];
		gb.GatherThis_0 = new GatherType[iLevels];
		gb.GatherThis_1 = new GatherType[iLevels];
		gb.GatherThis_2 = new GatherType[iLevels];
		gb.iGatherThisAmount_0 = new int[iLevels];
		gb.iGatherThisAmount_1 = new int[iLevels];
		gb.iGatherThisAmount_2 = new int[iLevels];
		gb.iMoves = new int[iLevels];
		gb.bMiniFlood = new bool[iLevels];
		gb.fMiniFloodInterval = new float[iLevels];
		gb.iMainItemPercentage = new int[iLevels];
		gb.iSecondaryItemPercentage_0 = new int[iLevels];
		gb.iSecondaryItemPercentage_1 = new int[iLevels];
		gb.iSecondaryItemPercentage_2 = new int[iLevels];
		gb.iCloudPercentage = new int[iLevels];
		gb.iRows = new int[iLevels];
		gb.iColumns = new int[iLevels];
		for (int i = 0; i < iLevels; i++)
		{
			// Integer division: levels 0-8 need 3, levels 9-17 need 4 and levels 18-26 need 5.
			gb.iMainItemGatherAmount[i] = 3 + i / 9;
			// The extra goals start at level 2 for Rope, 7 for ZoharStone and 13 for TarBucket.
			// Before that each is None, with amount 2 once active.
			gb.GatherThis_0[i] = i >= 2 ? GatherType.Rope : GatherType.None;
			gb.GatherThis_1[i] = i >= 7 ? GatherType.ZoharStone : GatherType.None;
			gb.GatherThis_2[i] = i >= 13 ? GatherType.TarBucket : GatherType.None;
			gb.iGatherThisAmount_0[i] = 2;
			gb.iGatherThisAmount_1[i] = 2;
			gb.iGatherThisAmount_2[i] = 2;
			// Level 4 gets 40 moves, level 9 gets 6, and every other level 20.
			gb.iMoves[i] = i == 4 ? 40 : i == 9 ? 6 : 20;
			// Floods fall on levels 3, 6, ... 24. Level 0 also has a remainder of 0 but is
			// excluded by the i >= 3 check.
			gb.bMiniFlood[i] = i >= 3 && i % 3 == 0;
			gb.fMiniFloodInterval[i] = 20;
			gb.iMainItemPercentage[i] = 60;
			gb.iSecondaryItemPercentage_0[i] = 25;
			gb.iSecondaryItemPercentage_1[i] = 25;
			gb.iSecondaryItemPercentage_2[i] = 25;
			gb.iCloudPercentage[i] = 40;
			gb.iRows[i] = 7;
			// Rows are always 7. Columns are 7 through level 10 and 8 from level 11, so level 11
			// has 56 cells.
			gb.iColumns[i] = i < 11 ? 7 : 8;
		}
		gb.iPoweredUpBonus = 3;
		// Nine score rewards. The first three are zero.
		gb.iScoreReward = new int[] { 0, 0, 0, 100, 200, 400, 800, 1600, 3200 };
		gb.iHintTime = 5;
		gb.acCurve = Curve(0, 1, 1, 0);
		gb.iCloudLevelMax = 5;
		// Six entries, indexed 0 to iCloudLevelMax, as are the endless cloud percentages.
		gb.iCloudLevelMoves = new int[] { 0, 10, 10, 10, 10, 10 };
		gb.iCloudPercentageEndless = new int[] { 10, 50, 40, 30, 20, 10 };
		// Eight amounts, one per GatherType index like the Gather items.
		gb.iGatherAmount = new int[] { 5, 0, 0, 0, 0, 3, 3, 3 };
		gb.iEndlessMiniFloodTime = new int[] { 10, 10, 15, 20, 25, 30 };
		gb.txPhaseIcons = Textures("Berries", "MagicSeed", "Axe", "Animals", "Sun");
		gb.txIcons = Textures("Berries", "Rope", "ZoharStone", "TarBucket", "Cloud");
		gb.txPhaseIcons_Cutout = Textures("Berries_Cutout", "MagicSeed_Cutout", "Axe_Cutout", "Animals_Cutout", "Sun_Cutout");
		gb.txIcons_Cutout = Textures("Berries_Cutout", "Rope_Cutout", "ZoharStone_Cutout", "TarBucket_Cutout", "Cloud_Cutout");
		return gb;
	}

	/// <summary>
	/// The phases' scenery behind the board, with the layers and effects of a few story levels.
	/// </summary>
	static void BuildBackground()
	{
		// Placed at the camera's x and y, at z 5, behind the board at 0.
		BackgroundFX bg = Make<BackgroundFX>("BackgroundFX", null, 3, -3, 5);
		Transform trBG = bg.transform;
		bg.goPhase = new GameObject[6];
		// All six phase pictures start active. The endless picture starts inactive.
		for (int i = 0; i < 6; i++) bg.goPhase[i] = Art("Phase" + i, trBG, 0, 0, 0).gameObject;
		bg.goEndlessModePhase = Art("EndlessPhase", trBG, 0, 0, 0).gameObject;
		bg.goEndlessModePhase.SetActive(false);
		// Arrays hold 26 slots, but the loop below fills only levels 2, 6, 10, 14, 18 and 22. All
		// other slots stay null.
		bg.goLayer = new GameObject[26];
		bg.bLayerOnOff = new bool[26];
		bg.animStoryFX = new Animation[26];
		bg.psStoryFX = new ParticleSystem[26];
		bg.reFadeOn = new Renderer[26];
		bg.goOldLayersTurnOff = new GameObject[26];
		bg.goPhaseLayersTurnOff = new GameObject[26];
		// Eleven slots with only 7 to 10 filled. x = i - 8.5 places the trees at -1.5, -0.5, 0.5
		// and 1.5.
		bg.goTreesBackOn = new GameObject[11];
		for (int i = 2; i < 26; i += 4)
		{
			bg.goLayer[i] = Art("Layer" + i, trBG, 0, 0, -.1f).gameObject;
			bg.bLayerOnOff[i] = true;
			bg.psStoryFX[i] = Make<ParticleSystem>("StoryParticles" + i, trBG, 0, 0, -.2f);
			bg.reFadeOn[i] = Art("Fade" + i, trBG, 0, 0, -.3f);
			bg.reFadeOn[i].gameObject.SetActive(false);
			bg.goOldLayersTurnOff[i] = Art("OldLayer" + i, trBG, 0, 0, -.4f).gameObject;
			bg.goPhaseLayersTurnOff[i] = Art("PhaseLayer" + i, trBG, 0, 0, -.5f).gameObject;
		}
		for (int i = 7; i <= 10; i++)
		{
			bg.goTreesBackOn[i] = Art("Tree" + i, trBG, i - 8.5f, -3, -.6f).gameObject;
			bg.goTreesBackOn[i].AddComponent<Animation>();
			bg.animStoryFX[i] = Make<Animation>("TreeFX" + i, trBG, i - 8.5f, -3, -.7f);
		}
		bg.cClear = Color.clear;
		bg.cWhite = Color.white;
	}

	/// <summary>
	/// The road map: a tall map that the pointer drags, with a bumper at each end and a mission
	/// icon that goes back to the match-three scene.
	/// </summary>
	static void BuildRoadMap()
	{
		// Tagged so Camera.main finds this scene's camera.
		Camera cam = Make<Camera>("MainCamera", null, 0, 0, -10);
		cam.gameObject.tag = "MainCamera";
		RoadMapControls rmc = Make<RoadMapControls>("RoadMapControls", null, 0, 0, 0);
		rmc.trUICamera = cam.transform;
		rmc.trRoadMap = Art("RoadMap", null, 0, 0, 1).transform;
		rmc.rbRoadMap = rmc.trRoadMap.gameObject.AddComponent<Rigidbody>();
		// Kinematic with drag 5, and the map sits at z 1.
		rmc.rbRoadMap.isKinematic = true;
		rmc.rbRoadMap.drag = 5;
		// Bumpers at local y 21 and -6 mark the two ends of the map, each stretched 10 wide.
		rmc.reBumperTop = Art("BumperTop", rmc.trRoadMap, 0, 21, 0);
		rmc.reBumperTop.transform.localScale = new Vector3(10, 1, 1);
		rmc.reBumperBot = Art("BumperBottom", rmc.trRoadMap, 0, -6, 0);
		rmc.reBumperBot.transform.localScale = new Vector3(10, 1, 1);
		Button3D icon = Button("MissionIcon", rmc.trRoadMap, 3, 2, true);
		// The mission icon carries the "Button" tag. Its ReloadGame component is attached for the
		// return to the match-three scene.
		icon.gameObject.tag = "Button";
		icon.gameObject.AddComponent<ReloadGame>();
		PlayAudio pa = Make<PlayAudio>("Narration", null, 0, 0, 0);
		pa.AS = pa.gameObject.AddComponent<AudioSource>();
		pa.mn = 22;
	}
}
