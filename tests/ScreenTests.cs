/*
 * Tests the scr_MenuManager buttons on the menu, story, level-up, exit and congratulation screens,
 * plus the avatar menu's tier cycling. Button makes an inactive object with any extra components,
 * adds scr_MenuManager with its current and next level, a 1 s minimum loading screen and a 0.5 s
 * button delay. Tests activate the buttons, step a frame, send OnClick the way the UI does, and
 * check the loaded scene name. Several behaviours depend on how often a screen was visited under
 * the same save, so those tests reload a scene to make a second visit.
 */
using UnityEngine;
using Xunit;
using E = scr_Enums.SAVE_ELEMENT;
using L = scr_Enums.LIST_LEVEL;

public class ScreenTests : EngineTest
{
	/// <summary>The save as the title screen leaves it.</summary>
	static scr_DataManager NewSave()
	{
		scr_DataManager data = new GameObject("Save").AddComponent<scr_DataManager>();
		data.CreateSaveGame();
		return data;
	}

	static scr_MenuManager Button(string name, L current, L next, params System.Type[] more)
	{
		GameObject go = Make(name, more);
		scr_MenuManager menu = go.AddComponent<scr_MenuManager>();
		menu.currentLevel = current;
		menu.nextLevel = next;
		// With a 1 s minimum, no load happens in the first 50 frames after a click, but one
		// follows within 30 more. The 0.5 s delay is why LevelUp steps 40 frames before the play
		// button shows.
		menu.minTimeLoadingScreen = 1f;
		menu.timerButtonActive = 0.5f;
		return menu;
	}

	static GameObject LoadingScreen() { return Engine.MakePrefab("LoadingScreen"); }

	[Fact]
	public void MenuButtonsShowTheBestOfUnlockedLevelsAndLoadTheirLevel()
	{
		scr_DataManager data = NewSave();
		data.SaveScore(E.pacScanRookie, 150);
		data.WriteData(E.masterConnectRookie, scr_Enums.SAVE_ATTRIBUT.highScore, "90");
		// The menu buttons read the save through this data-manager holder.
		Make("Panel", typeof(scr_DataManager)).SetActive(true);
		scr_MenuManager ps = Button("Button_PacScan_Rookie", L.scn_MenuScreen, L.scn_StoryPacScanScreen);
		scr_MenuManager mc = Button("Button_MasterConnect_Rookie", L.scn_MenuScreen, L.scn_StoryMasterConnectScreen);
		ps.labelScoreLevel = new GameObject("L1").AddComponent<UILabel>();
		mc.labelScoreLevel = new GameObject("L2").AddComponent<UILabel>();
		ps.gameObject.SetActive(true);
		mc.gameObject.SetActive(true);
		Engine.Step();
		Assert.Equal("150", ps.labelScoreLevel.text);
		// Master Connect rookie has a stored 90 but is still locked, so its label stays empty and
		// its click loads nothing.
		Assert.Equal("", mc.labelScoreLevel.text);
		mc.SendMessage("OnClick");
		Engine.Step();
		Assert.NotEqual("scn_StoryMasterConnectScreen", Application.loadedLevelName);
		ps.SendMessage("OnClick");
		Engine.Step();
		Assert.Equal("scn_StoryPacScanScreen", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StoryPlayShowsTheLoadingScreenThenLoadsTheGame()
	{
		scr_MenuManager play = Button("ButtonPlay", L.scn_StoryPacScanScreen, L.scn_PacScanRookie);
		play.loadingScreen = LoadingScreen();
		play.gameObject.SetActive(true);
		Engine.Step();
		play.SendMessage("OnClick");
		Engine.Step();
		// The loading screen is instantiated at z = -1.
		Assert.Equal(-1f, GameObject.Find("LoadingScreen(Clone)").transform.position.z);
		Frames(50);
		Assert.Equal("", Application.loadedLevelName);
		Assert.True(Engine.StepUntil(() => Application.loadedLevelName == "scn_PacScanRookie", 30));
	}

	/// <summary>A story screen's skip button with its GridStory, for one visit.</summary>
	static scr_MenuManager SkipButton()
	{
		// GridStory is found by name and moved when skip is clicked.
		new GameObject("GridStory");
		scr_MenuManager skip = Button("ButtonSkip", L.scn_StoryPacScanScreen, L.scn_PacScanRookie,
			typeof(scr_DataManager), typeof(BoxCollider), typeof(UIButton));
		// The button gets a child with a UISprite, which is hidden and shown together with the
		// collider.
		new GameObject("Sprite").transform.parent = skip.transform;
		skip.transform.GetChild(0).gameObject.AddComponent<UISprite>();
		skip.gameObject.SetActive(true);
		Engine.Step();
		return skip;
	}

	[Fact]
	public void SkipHidesOnTheFirstVisit_ShowsLater_AndAClickSkipsTheStory()
	{
		NewSave();
		scr_MenuManager skip = SkipButton();
		// On the first visit to the story screen, both the collider and the sprite of the skip
		// button are disabled.
		Assert.False(skip.GetComponent<Collider>().enabled);
		Assert.False(skip.GetComponentInChildren<UISprite>().enabled);
		// Reloading the story screen counts as a second visit, after which the button appears
		// within 10 frames.
		Application.LoadLevel("scn_StoryPacScanScreen");
		Engine.Step();
		skip = SkipButton();
		Frames(10);
		Assert.True(skip.GetComponent<Collider>().enabled);
		Assert.True(skip.GetComponentInChildren<UISprite>().enabled);
		skip.SendMessage("OnClick");
		// The click moves GridStory to a fixed x at once, without a frame step.
		Assert.Equal(-9.684277f, GameObject.Find("GridStory").transform.position.x);
		Frames(10);
		// After skipping, the button hides again and the scene stays the story screen.
		Assert.False(skip.GetComponent<Collider>().enabled);
		Assert.False(skip.GetComponentInChildren<UISprite>().enabled);
		Assert.Equal("scn_StoryPacScanScreen", Application.loadedLevelName);
	}

	static UISprite Sprite(string name) { return new GameObject(name).AddComponent<UISprite>(); }

	static UISprite LevelButton(string name)
	{
		UISprite sprite = Sprite(name);
		// The sprite sits under a separate Button object that carries the collider the avatar menu
		// enables or disables.
		sprite.transform.parent = new GameObject(name + "Button", typeof(BoxCollider)).transform;
		return sprite;
	}

	static UILabel Label(string name) { return new GameObject(name).AddComponent<UILabel>(); }

	[Fact]
	public void AvatarMenuCyclesTiersShowsBestsAndLoadsOnlyUnlockedLevels()
	{
		scr_DataManager data = NewSave();
		// Pac Scan 150 and an unlocked Metro Rush 300 make the total 450.
		data.SaveScore(E.pacScanRookie, 150);
		data.SaveScore(E.metroRushSIBWM, 300);
		data.WriteData(E.metroRushSIBWM, scr_Enums.SAVE_ATTRIBUT.unlock, "true");
		GameObject go = Make("Menu", typeof(scr_MenuChangeAvatar));
		scr_MenuChangeAvatar m = go.GetComponent<scr_MenuChangeAvatar>();
		m.dataManager = data;
		m.spriteAvatar = Sprite("Avatar");
		m.spriteTexteAvatar = Sprite("Text");
		m.labelScorePacScan = Label("PS");
		m.labalScoreMasterConnect = Label("MC");
		m.labelScoreSmartCell = Label("SC");
		m.labelScoreMetroRush = Label("MR");
		m.labelScoreTotal = Label("Total");
		m.buttonPacScan = LevelButton("BPS");
		m.buttonMasterConnect = LevelButton("BMC");
		m.buttonSmartCell = LevelButton("BSC");
		m.buttonMetroRush = LevelButton("BMR");
		go.SetActive(true);
		Engine.Step();
		Assert.Equal("tex_MenuAvatarRookie", m.spriteAvatar.spriteName);
		Assert.Equal(("150", "450"), (m.labelScorePacScan.text, m.labelScoreTotal.text));
		Assert.True(m.buttonPacScan.transform.parent.GetComponent<Collider>().enabled);
		Assert.False(m.buttonMasterConnect.transform.parent.GetComponent<Collider>().enabled);
		// In the rookie tier, the locked Master Connect button loads nothing.
		m.OnLevelMasterConnect();
		// OnFlecheUp cycles Rookie → Man → Super → Rookie, and OnFlecheDown steps back the other
		// way.
		m.OnFlecheUp();
		Assert.Equal("tex_MenuAvatarMan", m.spriteAvatar.spriteName);
		// In the Man tier the Pac Scan button shows the lock texture, and clicking it loads
		// nothing.
		Assert.Equal("tex_LockLevel", m.buttonPacScan.spriteName);
		m.OnLevelPacScan();
		m.OnFlecheUp();
		Assert.Equal("tex_MenuAvatarSuper", m.spriteAvatar.spriteName);
		m.OnFlecheUp();
		Assert.Equal("tex_MenuAvatarRookie", m.spriteAvatar.spriteName);
		m.OnFlecheDown();
		Assert.Equal("tex_MenuAvatarSuper", m.spriteAvatar.spriteName);
		Assert.Equal("300", m.labelScoreMetroRush.text);
		// In the Super tier the Pac Scan sprite is disabled and the Metro Rush best (300) is
		// shown.
		Assert.False(m.buttonPacScan.enabled);
		Engine.Step();
		// No click has loaded anything yet; only the unlocked Metro Rush click opens its story
		// screen.
		Assert.Equal("", Application.loadedLevelName);
		m.OnLevelMetroRush();
		Engine.Step();
		Assert.Equal("scn_StoryMetroRushScreen", Application.loadedLevelName);
	}

	/// <summary>A level-up screen: its back button and a plain button, stepped past timerButtonActive.</summary>
	static (GameObject back, scr_MenuManager play) LevelUp(L screen)
	{
		// The back button carries its own data manager, which it uses to count visits to its
		// screen.
		scr_MenuManager back = Button("Button_BackMenu", screen, L.scn_MenuScreen, typeof(scr_DataManager));
		scr_MenuManager play = Button("ButtonPlay", screen, L.scn_PacScanCYVEFEN);
		play.loadingScreen = LoadingScreen();
		back.gameObject.SetActive(true);
		play.gameObject.SetActive(true);
		Engine.Step();
		// The play button starts hidden and appears once timerButtonActive has passed.
		Assert.False(play.gameObject.activeSelf);
		Frames(40);
		Assert.True(play.gameObject.activeSelf);
		return (back.gameObject, play);
	}

	[Fact]
	public void LevelUpBackButtonWaitsForASecondVisit_PlayStartsTheLevel()
	{
		NewSave();
		// The back button stays hidden on the first visit to each level-up screen; the second
		// visit to CYVEFEN shows it, so visits are counted per screen.
		Assert.False(LevelUp(L.scn_LevelUpCYVEFEN).back.activeSelf);
		Application.LoadLevel("scn_LevelUpSIBWM");
		Engine.Step();
		Assert.False(LevelUp(L.scn_LevelUpSIBWM).back.activeSelf);
		Application.LoadLevel("scn_LevelUpCYVEFEN");
		Engine.Step();
		var screen = LevelUp(L.scn_LevelUpCYVEFEN);
		Assert.True(screen.back.activeSelf);
		screen.play.SendMessage("OnClick");
		Engine.Step();
		Assert.Equal(-1f, GameObject.Find("LoadingScreen(Clone)").transform.position.z);
		Assert.True(Engine.StepUntil(() => Application.loadedLevelName == "scn_PacScanCYVEFEN", 70));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ExitScreenNoGoesToTheMenu_YesQuits_CongratulationStartsNextLevel()
	{
		scr_MenuManager no = Button("ButtonNo", L.scn_ExitGame, L.scn_MenuScreen);
		scr_MenuManager yes = Button("ButtonYes", L.scn_ExitGame, L.scn_MenuScreen);
		no.gameObject.SetActive(true);
		yes.gameObject.SetActive(true);
		Engine.Step();
		// Yes quits at once, without needing a frame step.
		yes.SendMessage("OnClick");
		Assert.True(Engine.QuitCalled);
		no.SendMessage("OnClick");
		Engine.Step();
		Assert.Equal("scn_MenuScreen", Application.loadedLevelName);
		// OK on the congratulation screen goes through the loading screen and reaches the credits
		// within 70 frames.
		scr_MenuManager ok = Button("ButtonOk", L.scn_CongrateScreen, L.scn_CreditsGame);
		ok.gameObject.SetActive(true);
		Engine.Step();
		ok.SendMessage("OnClick");
		Assert.True(Engine.StepUntil(() => Application.loadedLevelName == "scn_CreditsGame", 70));
	}
}
