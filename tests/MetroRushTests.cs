using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MetroRushTests : EngineTest
{
	scr_PlayerControls player;
	scr_MetroSettings metro;
	scr_RatSettings rat;

	/// <summary>The Metro Rush scene: player between the routers (x ±3), recesses at x ±6, the
	/// metro running down z past StartMetro (z 20), EndMetro (-15) and LimitePlayerBack (-20).</summary>
	void Build(bool tutorial, float time, params int[] metroAt)
	{
		var all = new List<GameObject>();
		// Every object made here joins all, to be activated together once every field is set; the
		// end panel prefab is left out of that list.
		GameObject Obj(string name, float x, float z, bool trigger, params System.Type[] types)
		{
			GameObject go = Make(name, types);
			go.transform.position = new Vector3(x, 0, z);
			if (trigger) go.AddComponent<BoxCollider>().isTrigger = true;
			all.Add(go);
			return go;
		}
		GameObject endGame = Engine.MakePrefab("pre_UIEndGame"), eg = new GameObject("EndGame"), panel = new GameObject("PanelEndGame");
		eg.transform.parent = endGame.transform;
		panel.transform.parent = eg.transform;
		scr_EndGame end = eg.AddComponent<scr_EndGame>();
		end.panelEndGame = panel;
		end.spriteAvatar = panel.AddComponent<UISprite>();

		GameObject m = Obj("Manager", 0, -30, false, typeof(scr_Time), typeof(scr_GotToSceneScore), typeof(AudioListener), typeof(Camera), typeof(scr_ManangerMetroRush));
		GameObject p = Obj("pre_Player", 0, 0, false, typeof(AudioSource), typeof(BoxCollider), typeof(scr_PlayerControls));
		GameObject sprite = new GameObject("Sprite");
		sprite.transform.parent = p.transform;
		sprite.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		sprite.AddComponent<scr_AnimationMR>();
		GameObject left = Obj("RouteurGauche", -3, 0, true), right = Obj("RouteurDroite", 3, 0, true);
		GameObject recessL = Obj("EnclaveGauche", -6, 0, true, typeof(Light)), recessR = Obj("EnclaveDroite", 6, 0, true, typeof(Light));
		GameObject mg = Obj("Metro", -0.9f, -50, true, typeof(Rigidbody), typeof(scr_MetroSettings));
		// At 8 wide around x -0.9, the metro's box spans x -4.9 to 3.1. That covers both routers
		// (±3) and the middle, but not the recesses at ±6.
		mg.GetComponent<BoxCollider>().size = new Vector3(8, 2, 2);
		GameObject start = Obj("StartMetro", -0.9f, 20, true, typeof(AudioSource)), stop = Obj("EndMetro", -0.9f, -15, true);
		Obj("LimitePlayerBack", -0.9f, -20, true);
		GameObject ratGo = Obj("Rat", -6, 10, false, typeof(scr_RatSettings));
		Obj("pre_myPlane", 0, 30, false);
		// These are six rat slots per side, at x ±6 and z 6 to 11; one test expects the rat at
		// PosLeft_4.
		for (int i = 1; i <= 6; i++) { Obj("PosLeft_" + i, -6, 5 + i, false); Obj("PosRight_" + i, 6, 5 + i, false); }
		GameObject lights = Obj("Lights", 0, 30, false, typeof(Light), typeof(scr_LightEnclave), typeof(scr_LightMetro));
		AudioSource[] sounds = Obj("Sounds", 0, 30, false, typeof(AudioSource), typeof(AudioSource), typeof(AudioSource)).GetComponents<AudioSource>();

		scr_ManangerMetroRush manager = m.GetComponent<scr_ManangerMetroRush>();
		player = p.GetComponent<scr_PlayerControls>();
		metro = mg.GetComponent<scr_MetroSettings>();
		rat = ratGo.GetComponent<scr_RatSettings>();
		scr_LightEnclave enclave = lights.GetComponent<scr_LightEnclave>();
		enclave.enclaveGauche = recessL.light;
		enclave.enclaveDroite = recessR.light;
		lights.GetComponent<scr_LightMetro>().metroLight = lights.light;
		rat.LightEnclave = enclave;
		rat.PlayerControls = player;

		// With this difficulty the tests expect the avatar tex_ScoreAvatarSuper, or its _Sad form
		// on a loss.
		manager.difficulty = scr_Enums.TYPE_AVATAR_MENU.superiBwaveMan;
		manager.timeMaxForFinish = time;
		manager.clickPourReparerRouteurDroite = manager.clickPourReparerRouteurGauche = 4;
		manager.timeToGoToScoreForMetroKill = manager.timeToGoToScoreForRatKill = 2;
		manager.UIEndGame = endGame;
		manager.TimeScript = m.GetComponent<scr_Time>();
		manager.GoToSceneScore = m.GetComponent<scr_GotToSceneScore>();
		manager.PlayerControls = player;
		manager.RatSettings = rat;

		player.ManangerMetroRush = manager;
		player.LightEnclave = enclave;
		player.RatSettings = rat;
		player.MetroSettings = metro;
		player.enclaveGauche = recessL;
		player.enclaveDroite = recessR;
		player.routeurGauche = left;
		player.routeurDroite = right;
		player.Rat = ratGo;
		player.lumG = Obj("LumG", 0, 30, false);
		player.lumD = Obj("LumD", 0, 30, false);
		player.Quad1 = Obj("Quad1", 0, 30, false, typeof(MeshRenderer));
		player.Quad2 = Obj("Quad2", 0, 30, false, typeof(MeshRenderer));
		player.working = sounds[0];
		player.metroKillSound = sounds[1];
		player.ratKillSound = sounds[2];
		player.playerWalkSpeed = 6;
		player.timeForJump = 0.5f;

		metro.vitesse = 500;
		metro.dieByForceLine = 2;
		// These are the tap counts at which the metro comes. 2 is reached by the two taps at the
		// right router; 100 and 200 are never reached, so in the time-out run no metro comes.
		metro.nbrClicPourApparaitre = new List<int>(metroAt);
		metro.StartMetro = start;
		metro.EndMetro = stop;
		metro.Player = p;
		metro.PlayerControls = player;
		metro.LightEnclave = enclave;
		metro.Rat = rat;
		metro.LightMetro = lights.GetComponent<scr_LightMetro>();
		metro.Mananger = manager;

		if (tutorial)
		{
			scr_TutorielControls tuto = m.AddComponent<scr_TutorielControls>();
			tuto.EnclaveDroite = recessR;
			tuto.EnclaveGauche = recessL;
			tuto.PlayerControls = player;
			tuto.MetroSettings = metro;
			tuto.RatSettings = rat;
			tuto.tutoPart1 = Engine.MakePrefab("pre_TutoPart1");
			tuto.tutoPart2 = Engine.MakePrefab("pre_TutoPart2");
			tuto.tutoPart3 = Engine.MakePrefab("pre_TutoPart3");
			tuto.limiteDistanceMetro = 5;
		}
		foreach (GameObject go in all) go.SetActive(true);
	}

	/// <summary>
	/// Mouse y 320 is mid-height on the default 960 by 640 screen, so x 800 is the right half, 160
	/// the left half and 480 the middle. The button is held for one step and released the next,
	/// giving one frame of press and one of release.
	/// </summary>
	static void Tap(float x)
	{
		Input.mousePosition = new Vector3(x, 320, 0);
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		Engine.Step();
	}

	/// <summary>Tap the right half, walk to the right router, tap it twice: the metro comes.</summary>
	void ToTheRightRouterAndCallTheMetro()
	{
		Tap(800);
		Assert.True(Engine.StepUntil(() => player.canCount, 120));
		Tap(800);
		Tap(800);
		Assert.True(Engine.StepUntil(() => metro.isMetro, 120));
	}

	/// <summary>The end panel's avatar, then the score the score scene gets.</summary>
	static int Finish(string avatar)
	{
		// The score is read only after the score scene has loaded.
		Assert.True(Engine.StepUntil(() => GameObject.Find("PanelEndGame") != null, 600));
		Assert.Equal(avatar, GameObject.Find("PanelEndGame").GetComponent<UISprite>().spriteName);
		Assert.True(Engine.StepUntil(() => Application.loadedLevelName == "scn_ScoreScreen", 600));
		Assert.Empty(Engine.Errors);
		return PlayerPrefs.GetInt("TemporaireScore");
	}

	[Fact]
	public void TiltDodgesTheMetro_BothRoutersRepairedWin()
	{
		Build(false, 60, 2, 100);
		ToTheRightRouterAndCallTheMetro();
		Input.acceleration = new Vector3(1, 0, 0);
		Assert.True(Engine.StepUntil(() => player.playerIsRight, 30));
		Input.acceleration = Vector3.zero;
		Assert.True(Engine.StepUntil(() => player.canCount, 600));
		Tap(160); // the other half: no repair
		Assert.Equal(2, player.numberOfTouch);
		// Two more right-half taps bring the right router to the 4 set in Build. The test then
		// expects the player at the left router, x -3, which takes 4 left-half taps.
		Tap(800);
		Tap(800);
		Assert.True(Engine.StepUntil(() => player.transform.position.x == -3f && player.canCount, 120));
		for (int i = 0; i < 4; i++) Tap(160);
		// The expected score uses the time left just after the last repair tap.
		float left = GameObject.Find("Manager").GetComponent<scr_Time>().TimeRemaining;
		Assert.True(left > 0);
		Assert.Equal(scr_Score.CalculeScore(left), Finish("tex_ScoreAvatarSuper"));
		Assert.Empty(Engine.AdditiveLoads);
	}

	[Fact]
	public void MetroHit_RatHit_TimeOut_ScoreZero()
	{
		Build(false, 60, 2, 100);
		ToTheRightRouterAndCallTheMetro();
		Assert.True(Engine.StepUntil(() => player.metroTouched, 600));
		Assert.Equal(0, Finish("tex_ScoreAvatarSuper_Sad"));
		Assert.Equal(new[] { "scn_MetroRushGameOverMetro" }, Engine.AdditiveLoads);

		// Engine.Reset runs between the runs so each Build starts afresh. The three losses are a
		// metro hit, the rat, and a one-second time-out with no metro called.
		Engine.Reset();
		Build(false, 60, 2, 100);
		ToTheRightRouterAndCallTheMetro();
		Input.acceleration = new Vector3(-1, 0, 0); // into the left recess, where the rat is
		Assert.Equal(0, Finish("tex_ScoreAvatarSuper_Sad"));
		Assert.Equal(new[] { "scn_MetroRushGameOverRat" }, Engine.AdditiveLoads);

		Engine.Reset();
		Build(false, 1, 100, 200);
		Assert.Equal(0, Finish("tex_ScoreAvatarSuper_Sad"));
		Assert.Empty(Engine.AdditiveLoads);
	}

	[Fact]
	public void MetroChangesTheRatSequence_RatAtTheSlotOfTheNewPair()
	{
		Build(false, 60, 2, 100);
		rat.TimingApparutionRat[2] = new Vector4(3f, 2f, 1, 4f); // second pair: left, slot 4
		ToTheRightRouterAndCallTheMetro();
		// Three frames after the metro comes are enough for the rat to reach the slot named by the
		// changed entry.
		Frames(3);
		Assert.True(rat.ratIsHere);
		Assert.Equal(GameObject.Find("PosLeft_4").transform.position, rat.transform.position);
	}

	[Fact]
	public void Tutorial_PausesUntilAnArrow_ThenAClickLoadsTheGame()
	{
		// The scene is built only when the tutorial level loads, so the tutorial runs in a level
		// loaded through Application.LoadLevel.
		Engine.LevelLoaded = name => { if (name == "scn_TutoMetroRush") Build(true, 60, 0, 100); };
		Application.LoadLevel("scn_TutoMetroRush");
		Engine.Step();
		Tap(800);
		Assert.True(Engine.StepUntil(() => Time.timeScale == 0f, 600));
		// The stub's Time.Advance scales each step by timeScale, so at 0 Time.time and deltaTime
		// stop, and the metro's z must not change over 30 frames.
		float z = metro.transform.position.z;
		Frames(30);
		Assert.Equal(z, metro.transform.position.z);
		// The arrow key must still move the player while the game is paused.
		Input.SetKey(KeyCode.RightArrow, true);
		Assert.True(Engine.StepUntil(() => player.playerIsRight, 30));
		Input.SetKey(KeyCode.RightArrow, false);
		Assert.True(Engine.StepUntil(() => GameObject.Find("pre_TutoPart3(Clone)") != null, 600));
		// On the last tutorial part, a tap in the middle of the screen loads the game level.
		Tap(480);
		Assert.Equal("scn_MetroRushSIBWM", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}
}
