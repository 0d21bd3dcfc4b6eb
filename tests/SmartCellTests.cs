/*
 * Tests that drive a smart-cell game scene through taps and popup clicks. Each test calls
 * BuildScene, which creates the camera, ground, mood widget, NPCs, cell template, end-game UI and
 * manager, then steps frames until the manager reports the game started. Tap projects a world
 * point on the z 4.5 plane to a screen touch. ClickPopup checks that a tutorial popup has paused
 * the timer and that its click resumes it. BuildScene fills manager and timer, and it reads
 * cameraStart and cycleIdle, so tests must set those two first.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SmartCellTests : EngineTest
{
	scr_GameManagerSC manager;
	scr_Time timer;
	// Set before BuildScene: where the camera is placed, and the NPCs' cycle idle clip.
	Vector3 cameraStart;
	Vector4 cycleIdle;

	/// <summary>
	/// Short aliases for the NPC types used in the scene tuples passed to BuildScene.
	/// </summary>
	const scr_NPCBehavior.PNJType Geek = scr_NPCBehavior.PNJType.GeekBlanc, Boss = scr_NPCBehavior.PNJType.Boss;

	/// <summary>
	/// Looked up anew on every read, so it finds the scr_EndGame that BuildScene put under the
	/// end-game UI.
	/// </summary>
	static scr_EndGame Panel { get { return (scr_EndGame)Object.FindObjectOfType(typeof(scr_EndGame)); } }

	[Fact]
	public void CellsConnectingEveryNpc_ShowTheEndPanelThenTheScore()
	{
		// Three NPCs that each need one connection: two geeks level with each other and a boss 3
		// units above the left geek.
		BuildScene(true, 60f, false, (-2, 0, Geek, 1), (2, 0, Geek, 1), (-2, 3, Boss, 1));
		ClickPopup(scr_Enums.TAGS_UI.SC_UIFirstPlay);
		// This point is 1 unit from the left geek and 2 from the boss, but about 4.12 from the
		// right geek, so the game must still run afterwards.
		Tap(-2, 1);
		Assert.False(manager.StopTheGame);
		// This point is about 1.41 units from the right geek, and the end panel shows at once.
		Tap(3, -1);
		Assert.True(Panel.panelEndGame.activeSelf);
		Assert.Equal("tex_ScoreAvatarRookie", Panel.spriteAvatar.spriteName);
		// timeToSwitchScene is 1 s, and the loop allows up to 120 steps for the score scene to
		// load.
		Assert.True(Engine.StepUntil(() => Application.loadedLevelName == "scn_ScoreScreen", 120));
		int score = PlayerPrefs.GetInt("TemporaireScore");
		Assert.Equal(scr_Score.CalculeScoreSmartCell(timer.TimeRemaining), score);
		// The game lasts only a few frames of its 60 s, so the score derived from the remaining
		// time must fall in this narrow band.
		Assert.InRange(score, 215, 220);
		// The name comes from the currentScene that BuildScene gives scr_GotToSceneScore.
		Assert.Equal("smartCellRookie", PlayerPrefs.GetString("CurrentScene"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ReturningPlayer_BossAddsTimeTwice_DragIsNoTap_TimeOutScoresZero()
	{
		// With firstPlay false, the first-play flag is saved before the first frame, so no
		// first-play popup appears and input is live at once.
		BuildScene(false, 2f, false, (-2, 0, Geek, 1), (2, 0, Geek, 1), (-2, 3, Boss, 1));
		Assert.Null(GameObject.FindGameObjectWithTag("SC_UIFirstPlay"));
		float before = timer.TimeRemaining;
		Tap(-2, 3); Tap(-2, 3); Tap(-2, 3);
		// Three boss taps must add about 30 s in all. The lower bound leaves room for the frames
		// that pass during the twelve tapped frames.
		Assert.InRange(timer.TimeRemaining - before, 29.8f, 30f);
		// A Moved touch with a 40 px delta comes before the next Ended touch, and that following
		// tap must not count as a placed cell.
		Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(40, 0) });
		Frames(1);
		Tap(2, -3);
		Assert.Equal(0, manager.ActifSmartCellCounter);
		// The many steps allow the extended time to run out, and a time-out shows the sad avatar
		// and stores a score of 0.
		Assert.True(Engine.StepUntil(() => Panel.panelEndGame.activeSelf, 2100));
		Assert.Equal("tex_ScoreAvatarRookie_Sad", Panel.spriteAvatar.spriteName);
		Assert.True(Engine.StepUntil(() => Application.loadedLevelName == "scn_ScoreScreen", 120));
		Assert.Equal(0, PlayerPrefs.GetInt("TemporaireScore"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Tutorial01_PopupsPauseTheTimer_AClickSavesTheFlagAndResumes_AWinOpensTutorial02()
	{
		// Tutorial mode, with a right geek that needs two connections.
		BuildScene(true, 60f, true, (-2, 0, Geek, 1), (2, 0, Geek, 2));
		// A tap made while the first-play popup is up places nothing.
		Tap(4, -0.5f);
		Assert.Equal(0, manager.ActifSmartCellCounter);
		ClickPopup(scr_Enums.TAGS_UI.SC_UIFirstPlay);
		Assert.False(Save.GetFirstPlaySC());

		Tap(4, -0.5f);
		ClickPopup(scr_Enums.TAGS_UI.SC_UIGeek);
		Assert.False(Save.GetFirstProvideGeek());

		Tap(-4, -0.5f);
		ClickPopup(scr_Enums.TAGS_UI.SC_UIResolve);
		string resolve;
		// This flag is read back as a string, not through a typed getter.
		Save.LoadData(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.FirstNoResolveSC, out resolve);
		Assert.Equal("false", resolve);

		Tap(0, 3);
		Assert.Equal(2, manager.ActifSmartCellCounter);
		// A tap near the cell at (-4,-0.5) lowers the counter by one and leaves the first NPC
		// unconnected.
		Tap(-4, 0);
		Assert.Equal(1, manager.ActifSmartCellCounter);
		Assert.False(manager.persNonJoueurs[0].IsConnected);
		Tap(0, -0.5f);
		// A win in tutorial mode loads the second tutorial scene instead of the score screen.
		Assert.True(Engine.StepUntil(() => Application.loadedLevelName == "scn_SmartCellTUTO_02", 120));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CycleIdle_LoopsOverItsClipFramesOnly()
	{
		// Sets the idle clip bounds read by every NPC's scr_AnimationSC in BuildScene.
		cycleIdle = new Vector4(2, 5, 1, 60);
		BuildScene(false, 60f, false, (-2, 0, Geek, 1), (2, 0, Geek, 1));
		Material sheet = manager.persNonJoueurs[0].renderer.sharedMaterial;
		var cells = new SortedSet<int>();
		// Multiplying the material's x offset by 8 and rounding gives the sheet cell in eighths.
		// Over 30 frames only cells 2, 3 and 4 may show, so the clip given as 2 and 5 loops
		// without leaving its range.
		for (int i = 0; i < 30; i++) { Frames(1); cells.Add((int)System.Math.Round(sheet.GetTextureOffset("_MainTex").x * 8)); }
		Assert.Equal(new[] { 2, 3, 4 }, cells);
	}

	[Fact]
	public void Camera_KeepsItsHeight_AndGlidesToTheNpcLeftUnconnected()
	{
		// The camera starts 2 units up, and every later position check expects y to stay 2.
		cameraStart = new Vector3(0, 2, 0);
		BuildScene(false, 60f, false, (-2, 0, Geek, 1), (6, 0, Geek, 1));
		Transform cam = Camera.main.transform;
		Assert.Equal(2f, cam.position.y);
		Tap(-2, -1.5f);
		Tap(-2, 1.5f);
		// Right after the two taps the camera is partway along its glide toward the unconnected
		// geek at x 6.
		Assert.InRange(cam.position.x, 0.1f, 2.5f);
		Assert.True(Engine.StepUntil(() => cam.position.x == 6f, 60));
		Assert.Equal(2f, cam.position.y);

		// A game that ends while the camera glides to the last geek, 8 units from LevelCenter: the camera still reaches the centre and zooms out.
		Engine.Reset();
		BuildScene(false, 60f, false, (-2, 0, Geek, 1), (8, 0, Geek, 1));
		cam = Camera.main.transform;
		Tap(-2, -1.5f); Tap(-2, 1.5f);
		ClickPopup(scr_Enums.TAGS_UI.SC_UIResolve);
		Tap(-2, 2f); Tap(7, -1.5f);
		Assert.True(manager.StopTheGame);
		// The camera must return to LevelCenter at x 0 and reach CameraZoomEndGame (8) within 50
		// steps.
		Assert.True(Engine.StepUntil(() => cam.position.x == 0f && Camera.main.orthographicSize >= 8f, 50));
	}

	[Fact]
	public void AHigherPriorityFace_ReplacesTheShownOne_AndPlaysItsOwnSound()
	{
		BuildScene(false, 60f, false, (-4, 0, Geek, 1), (4, 0, Boss, 1));
		scr_NPCMoodBehavior mood = GameObject.FindGameObjectWithTag("Moody").GetComponent<scr_NPCMoodBehavior>();
		scr_NPCBehavior geek = manager.persNonJoueurs.Find(n => n.TypePNJ == Geek), boss = manager.persNonJoueurs.Find(n => n.TypePNJ == Boss);
		// The boss is listed first in the mood widget's NPC list.
		mood.NPCs = new List<scr_NPCBehavior> { boss, geek };
		// Each NPC gets a single happy clip, so the voice's clip shows whose face is playing.
		foreach (scr_NPCBehavior n in mood.NPCs) n.Hpy = new List<AudioClip> { new AudioClip() };
		// A high speed lets the face move in within the step limits below.
		mood.speed = 600f;
		AudioSource voice = mood.GetComponent<AudioSource>();
		Tap(-4, -1.5f);
		Assert.True(Engine.StepUntil(() => voice.clip == geek.Hpy[0], 60));
		Tap(4, -1.5f);
		Assert.True(Engine.StepUntil(() => voice.clip == boss.Hpy[0], 50));
		Assert.Empty(Engine.Errors);
	}

	// Fields are set before the first frame's Start. The camera looks along +z: the ground's face and the NPCs' triggers are at z 4.5.
	void BuildScene(bool firstPlay, float time, bool tutorial01, params (float x, float y, scr_NPCBehavior.PNJType type, int min)[] npcs)
	{
		GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(scr_CamMove));
		cam.tag = "MainCamera";
		// Starts zoomed wider than CameraZoomInGame (5), and the end-game zoom is 8.
		cam.GetComponent<Camera>().orthographicSize = 10f;
		cam.transform.position = cameraStart;
		scr_CamMove move = cam.GetComponent<scr_CamMove>();
		move.ZoomTimeInSec = 0.5f; move.CameraZoomInGame = 5f; move.CameraZoomEndGame = 8f;
		new GameObject("LevelCenter").tag = "LevelCenter";
		GameObject ground = new GameObject("Ground", typeof(BoxCollider));
		ground.tag = "Ground";
		// The box spans z 4.5 to 5.5, so its front face lies on the plane where Tap aims.
		ground.GetComponent<BoxCollider>().center = new Vector3(0, 0, 5);
		ground.GetComponent<BoxCollider>().size = new Vector3(40, 40, 1);
		foreach (var b in new[] { ("Bound Left Down", -10, -10), ("Bound Right Down", 10, -10), ("Bound Left Up", -10, 10) })
		{
			GameObject bound = new GameObject(b.Item1);
			bound.transform.parent = ground.transform;
			// The bounds are corner points in the x-z plane, parented to the ground.
			bound.transform.position = new Vector3(b.Item2, 0, b.Item3);
		}

		GameObject moody = new GameObject("Moody", typeof(GUITexture), typeof(AudioSource), typeof(scr_NPCMoodBehavior));
		moody.tag = "Moody";
		new GameObject("Face", typeof(GUITexture)).transform.parent = moody.transform;
		scr_NPCMoodBehavior mood = moody.GetComponent<scr_NPCMoodBehavior>();
		// Empty face texture lists for the geek and boss.
		mood.texturesGB = new List<Texture2D>(); mood.texturesB = new List<Texture2D>();
		mood.startPosMood = new Vector2(2f, 0.5f); mood.screenPosMood = new Vector2(0.5f, 0.5f);

		foreach (var n in npcs)
		{
			bool boss = n.type == scr_NPCBehavior.PNJType.Boss;
			GameObject npc = new GameObject("NPC", typeof(MeshRenderer), typeof(SphereCollider), typeof(scr_NPCBehavior), typeof(scr_AnimationSC), typeof(scr_SmartCellFliker));
			npc.renderer.sharedMaterial = new Material();
			if (boss) npc.AddComponent<scr_BossNPCBehavior>();
			npc.tag = boss ? "Boss" : "PNJ";
			npc.transform.position = new Vector3(n.x, n.y, 0);
			npc.GetComponent<SphereCollider>().isTrigger = true;
			// Each trigger is centred at z 4.5, on the same plane as a tap, so a tap at an NPC's x
			// and y lands inside it.
			npc.GetComponent<SphereCollider>().center = new Vector3(0, 0, 4.5f);
			npc.GetComponent<scr_NPCBehavior>().TypePNJ = n.type;
			npc.GetComponent<scr_NPCBehavior>().NbrMinConnection = n.min;
			// Reads cycleIdle here, which is why tests must set it before calling BuildScene.
			npc.GetComponent<scr_AnimationSC>().startEndCycleIdle = cycleIdle;
			npc.GetComponent<scr_SmartCellFliker>().frameForFlik = 5;
			new GameObject("Reseau", typeof(MeshRenderer), typeof(scr_ReseauNPC)).transform.parent = npc.transform;
		}

		GameObject cell = Engine.MakePrefab("pre_SmartCell");
		cell.tag = "SmartCell";
		new GameObject("Light").transform.parent = cell.transform;
		GameObject field = new GameObject("Field");
		field.transform.parent = cell.transform;
		field.tag = "SmartCellField";
		// Layer 2 is Unity's Ignore Raycast layer, so raycasts pass through the field trigger.
		field.layer = 2;
		field.AddComponent<SphereCollider>().isTrigger = true;
		cell.AddComponent<SphereCollider>();
		// This configured object is the template the manager receives as smartCell.
		cell.AddComponent<scr_SmartCellBehavior>().rayonAction = 4f;

		GameObject ui = Engine.MakePrefab("pre_UI_EndGame");
		GameObject child = new GameObject("EndGame");
		child.transform.parent = ui.transform;
		GameObject panel = new GameObject("Panel");
		panel.transform.parent = child.transform;
		scr_EndGame endGame = child.AddComponent<scr_EndGame>();
		endGame.panelEndGame = panel;
		// scr_EndGame sits on the EndGame child, with the Panel object as the panel and an avatar
		// sprite. The Panel property finds it there.
		endGame.spriteAvatar = panel.AddComponent<UISprite>();

		GameObject go = new GameObject("SmartCellManager", typeof(scr_GameManagerSC), typeof(scr_Time), typeof(scr_DataManager), typeof(scr_GotToSceneScore));
		go.tag = "SmartCellManager";
		manager = go.GetComponent<scr_GameManagerSC>();
		timer = go.GetComponent<scr_Time>();
		// The manager is given two cells, the round time, a 1 s delay before switching scenes, and
		// the tutorial flag.
		manager.nbreSmartCell = 2;
		manager.timeMaxForFinish = time;
		manager.timeToSwitchScene = 1f;
		manager.tutorialScene01 = tutorial01;
		manager.persNonJoueurs = new List<scr_NPCBehavior>();
		manager.smartCell = cell;
		manager.UIEndGame = ui;
		// Each popup prefab is tagged with its TAGS_UI name, so ClickPopup can find it by that
		// tag.
		manager.PreUIDropCell = Popup(scr_Enums.TAGS_UI.SC_UIFirstPlay, scr_Enums.TYPE_TUTO_SC.dropSmallCell);
		manager.PreUIGeek = Popup(scr_Enums.TAGS_UI.SC_UIGeek, scr_Enums.TYPE_TUTO_SC.broadcastNetworkGeek);
		manager.PreUIResolvePuzzle = Popup(scr_Enums.TAGS_UI.SC_UIResolve, scr_Enums.TYPE_TUTO_SC.notResolvePuzzle);
		go.GetComponent<scr_GotToSceneScore>().currentScene = scr_Enums.CURRENT_SCENE_GTS.smartCellRookie;

		go.GetComponent<scr_DataManager>().CreateSaveGame();
		// The save must exist before the flag is set. Both happen before the first frame, so the
		// manager's Start already sees them.
		if (!firstPlay) go.GetComponent<scr_DataManager>().SetFirstPlaySC();
		Frames(1);
		// One frame runs Start. The loop then steps until the game counts as started, and one more
		// frame settles the scene before the first tap.
		Assert.True(Engine.StepUntil(() => !manager.GameDidNotStart, 400));
		Frames(1);
	}

	static GameObject Popup(scr_Enums.TAGS_UI tag, scr_Enums.TYPE_TUTO_SC type)
	{
		// The prefab name is "pre_UI_" plus the enum name, for example "pre_UI_SC_UIGeek".
		GameObject p = Engine.MakePrefab("pre_UI_" + tag);
		p.tag = tag.ToString();
		p.AddComponent<scr_DataManager>();
		p.AddComponent<scr_TutorielSC>().typeTuto = type;
		return p;
	}

	static void Tap(float x, float y)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, 4.5f));
		Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = p });
		// Four frames give the touch time to be handled and its effects to appear before the
		// caller asserts.
		Frames(4);
	}

	// The popup is up and has paused the timer; its click resumes it and takes the popup away.
	void ClickPopup(scr_Enums.TAGS_UI tag)
	{
		GameObject popup = GameObject.FindGameObjectWithTag(tag.ToString());
		Assert.NotNull(popup);
		Assert.True(timer.InPause);
		// Sends the same message a UI click would send. After one frame the timer must have
		// resumed and the tagged popup must be gone.
		popup.SendMessage("OnClick");
		Frames(1);
		Assert.False(timer.InPause);
		Assert.Null(GameObject.FindGameObjectWithTag(tag.ToString()));
	}

	/// <summary>
	/// Finds the manager object's own scr_DataManager through its tag.
	/// </summary>
	static scr_DataManager Save { get { return GameObject.FindGameObjectWithTag("SmartCellManager").GetComponent<scr_DataManager>(); } }
}
