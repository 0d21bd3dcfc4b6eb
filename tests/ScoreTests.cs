/*
 * Tests the score screen end to end. Each test starts from a fresh save, kept alive across loads.
 * Play sets the current and next scene on scr_GotToSceneScore and reports the score. A load hook
 * builds the score screen's objects when scn_ScoreScreen loads, so the score field points at that
 * new scr_Score. The tests step frames to watch the labels count up, then check saved bests, the
 * avatar total, unlocks, music and where each button leads.
 */
using UnityEngine;
using Xunit;
using A = scr_Enums.SAVE_ATTRIBUT;
using C = scr_Enums.CURRENT_SCENE_GTS;
using E = scr_Enums.SAVE_ELEMENT;
using N = scr_Enums.NEXT_SCENE_GTS;

public class ScoreTests : EngineTest
{
	scr_DataManager data;
	scr_Score score;

	/// <summary>The save as the title screen leaves it.</summary>
	public ScoreTests()
	{
		data = new GameObject("Save").AddComponent<scr_DataManager>();
		data.CreateSaveGame();
		// The save must survive the level loads that Play and the buttons trigger.
		Object.DontDestroyOnLoad(data.gameObject);
	}

	string Saved(E level, A attribute = A.highScore)
	{
		// LoadData returns the value through its out parameter; the default attribute is the high
		// score.
		data.LoadData(level, attribute, out string value);
		return value;
	}

	static UISprite Sprite() { return new GameObject("Sprite").AddComponent<UISprite>(); }

	static scr_Score BuildScoreScreen()
	{
		new GameObject("ScoreObject", typeof(scr_DataManager));
		new GameObject("ButtonNext");
		GameObject go = new GameObject("Score", typeof(AudioSource));
		// The object stays inactive while its fields are wired, so they are already set when it
		// activates.
		go.SetActive(false);
		scr_Score s = go.AddComponent<scr_Score>();
		s.labelScorePlayer = new GameObject("Player").AddComponent<UILabel>();
		s.labelScoreLoaded = new GameObject("Loaded").AddComponent<UILabel>();
		s.labelScoreTotal = new GameObject("Total").AddComponent<UILabel>();
		s.spriteAvatar = Sprite();
		s.spriteTexteAvatar = Sprite();
		s.spriteTitleScore = Sprite();
		s.spriteMsgSocial = Sprite();
		s.musicWin = new AudioClip();
		s.musicLose = new AudioClip();
		go.SetActive(true);
		return s;
	}

	/// <summary>A game ends with its score: scr_GotToSceneScore loads the score screen, built here.</summary>
	void Play(C level, N next, int points, bool timeOut = false)
	{
		scr_GotToSceneScore end = new GameObject("Manager").AddComponent<scr_GotToSceneScore>();
		end.currentScene = level;
		end.nextScene = next;
		// Only a load of the score screen builds the score objects; other loads leave score as it
		// was.
		Engine.LevelLoaded = name => { if (name == "scn_ScoreScreen") score = BuildScoreScreen(); };
		end.GoToSceneScore(points, timeOut);
		Engine.Step();
		Assert.Equal("scn_ScoreScreen", Application.loadedLevelName);
	}

	/// <summary>
	/// Shown is formatted as the loaded best, a slash, then the player's score.
	/// </summary>
	string Shown() { return score.labelScoreLoaded.text + "/" + score.labelScorePlayer.text; }

	[Fact]
	public void PacScanRookie150IsSavedUnlocksNextAndShowsOnTheMenu()
	{
		Play(C.pacScanRookie, N.scn_StoryMasterConnectScreen, 150);
		Engine.Step();
		// One step in, the player label is still counting up (18). Eight frames later it reaches
		// 150, while the previous best stays 0.
		Assert.Equal("0/18", Shown());
		Frames(8);
		Assert.Equal("0/150", Shown());
		// On a fresh save, both the level's best and the avatar total become 150.
		Assert.Equal(("150", "150"), (Saved(E.pacScanRookie), Saved(E.avatar)));
		// The total label stays empty until the count-up ends, which is within about 60 frames.
		Assert.Equal("", score.labelScoreTotal.text);
		Frames(60);
		Assert.Equal("150", score.labelScoreTotal.text);
		Assert.True(data.GetLevelUnlocked(E.masterConnectRookie));
		Assert.True(GameObject.Find("ButtonNext") != null);
		AudioSource music = score.GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.clip == score.musicWin);
		UILabel label = null;
		// The menu scene gets its data holder and the Pac Scan rookie button, so its label shows
		// the saved best.
		Engine.LevelLoaded = name =>
		{
			new GameObject("Panel", typeof(scr_DataManager));
			GameObject button = Make("Button_PacScan_Rookie", typeof(scr_MenuManager));
			scr_MenuManager menu = button.GetComponent<scr_MenuManager>();
			menu.currentLevel = scr_Enums.LIST_LEVEL.scn_MenuScreen;
			label = menu.labelScoreLevel = new GameObject("Label").AddComponent<UILabel>();
			button.SetActive(true);
		};
		score.OnMenuScreen();
		Frames(2);
		Assert.Equal("scn_MenuScreen", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
		Assert.Equal("150", label.text);
	}

	[Fact]
	public void LowerScoreKeepsTheBest_SkipWorksAfterHalfASecond_NextLoadsTheNextScene()
	{
		// The level best is 2000 and the other level holds 50, so a later 1200 leaves the best at
		// 2000 and raises the avatar total to 2050.
		data.SaveScore(E.pacScanRookie, 2000);
		data.SaveScore(E.smartCellRookie, 50);
		Play(C.pacScanRookie, N.scn_StoryMasterConnectScreen, 1200);
		Engine.Step();
		// A skip one step in does nothing (the labels still count at 36/36); the skip after 29
		// more frames, about half a second, jumps to the final 2000/1200.
		score.PassIncrScoreLevel();
		Engine.Step();
		Assert.Equal("36/36", Shown());
		Frames(29);
		score.PassIncrScoreLevel();
		Engine.Step();
		Assert.Equal("2000/1200", Shown());
		Assert.Equal(("2000", "2050"), (Saved(E.pacScanRookie), Saved(E.avatar)));
		score.OnNextLevel();
		Engine.Step();
		Assert.Equal("scn_StoryMasterConnectScreen", Application.loadedLevelName);
	}

	[Fact]
	public void ZeroScoreUnlocksNothing_PlaysTheLoseMusic_ReplayReloadsTheLevel()
	{
		// A timeout with 0 points sets the TimeOut pref to 1.
		Play(C.pacScanRookie, N.scn_StoryMasterConnectScreen, 0, true);
		Assert.Equal(1, PlayerPrefs.GetInt("TimeOut"));
		Frames(2);
		Assert.Null(GameObject.Find("ButtonNext"));
		Assert.False(data.GetLevelUnlocked(E.masterConnectRookie));
		Assert.Same(score.musicLose, score.GetComponent<AudioSource>().clip);
		// After a loss, Next stays on the score screen and Replay reloads the level that was
		// played.
		score.OnNextLevel();
		Engine.Step();
		Assert.Equal("scn_ScoreScreen", Application.loadedLevelName);
		score.OnReplayLevel();
		Engine.Step();
		Assert.Equal("scn_PacScanRookie", Application.loadedLevelName);
	}

	[Fact]
	public void TheLastLevelsNextGoesToTheCongratulationScreen()
	{
		// Next from the last level goes to the congratulation screen rather than nextScene.
		Play(C.metroRushSIBWM, N.scn_MenuScreen, 500);
		score.OnNextLevel();
		Engine.Step();
		Assert.Equal("scn_CongrateScreen", Application.loadedLevelName);
	}

	[Fact]
	public void ScoreFormulasAdd100AndTruncatePointsForTimeLeft()
	{
		// Each formula adds 100 to a truncated time bonus: 12.9 s gives 164 for Pac Scan, and 0 s
		// gives exactly 100.
		Assert.Equal(164, scr_Score.CalculeScorePacScan(12.9f));
		Assert.Equal(173, scr_Score.CalculeScoreMasterConnect(10.5f));
		Assert.Equal(120, scr_Score.CalculeScoreSmartCell(10f));
		Assert.Equal(130, scr_Score.CalculeScoreMetroRush(10f));
		Assert.Equal(1234, scr_Score.CalculeScore(2.345f));
		Assert.Equal(100, scr_Score.CalculeScorePacScan(0f));
	}
}
