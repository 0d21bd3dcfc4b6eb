/*
 * Builds a minimal Pac Scan scene in the test engine and drives it frame by frame with simulated
 * touches. Scene must run first, because it wires the manager, the avatar prefab, the end-game
 * prefab and one group of scan points. Started then steps until the avatar reports SceneOK. Play
 * chains these steps, optionally swipes toward the points, and waits for the end-of-round level
 * load. It returns the loaded scene, the time left and the end panel's face sprite. Guard adds a
 * patrolling enemy for the capture test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Dir = scr_Avatar.DIRECTION_SPRITE;

public class PacScanTests : EngineTest
{
	/// <summary>
	/// Set by every Scene call, so a test that plays twice ends up reading the second round's
	/// manager.
	/// </summary>
	scr_ManagerPacScan manager;
	/// <summary>
	/// Kept so Play can switch the camera off and on for the late-camera case.
	/// </summary>
	Camera cam;

	/// <summary>
	/// Makes a tagged GameObject, parents it under parent, and adds each listed component in order;
	/// it returns the object so callers can fetch those components.
	/// </summary>
	static GameObject Child(string name, GameObject parent, string tag, params Type[] types)
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent.transform;
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	/// <summary>A Pac Scan scene: manager, start point at 0, camera, avatar and end-game prefabs, one group of scan points.</summary>
	void Scene(float maxTime, params Vector3[] points)
	{
		// The start point's position is never set, so it stays at the origin, which is where the
		// avatar begins in the traces below.
		new GameObject("StartPoint", typeof(scr_StartPoint)) { tag = "StartPoint" };
		cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.GetComponent<Camera>();
		GameObject avatar = Engine.MakePrefab("pre_AvatarRookie");
		avatar.tag = "Player";
		// The avatar's sprite child gets its own material before the avatar is used.
		Child("Sprite", avatar, "Untagged", typeof(scr_AnimationPS)).renderer.sharedMaterial = new Material();
		// isTrigger makes the scanner sphere report overlaps with scan points instead of blocking
		// them.
		Child("Scanner", avatar, "ScannerAvatar", typeof(scr_ScannerAvatar), typeof(SphereCollider)).GetComponent<SphereCollider>().isTrigger = true;
		// Speed 3 is why the swipe test expects a unit-length move to cover 3 units in 60 frames.
		avatar.AddComponent<scr_AvatarMotor>().speed = 3;
		GameObject end = Engine.MakePrefab("pre_EndGame");
		GameObject gui = Child("EndGame", end, "Untagged");
		GameObject panel = Child("Panel", gui, "Untagged", typeof(UISprite));
		scr_EndGame endGame = gui.AddComponent<scr_EndGame>();
		endGame.panelEndGame = panel;
		endGame.spriteAvatar = panel.GetComponent<UISprite>();
		GameObject group = Make("GroupScanPoint", typeof(scr_GroupScanPoint));
		group.tag = "GroupScanPoint";
		// The group is given exactly one texture.
		group.GetComponent<scr_GroupScanPoint>().tabTexture = new List<Texture> { new Texture() };
		foreach (Vector3 p in points)
		{
			GameObject point = Child("ScanPoint", group, "ScanPoint", typeof(scr_ScanPoint));
			point.transform.position = p;
			// Each scan point gets a one-material signal array.
			point.GetComponent<scr_ScanPoint>().matSignals = new[] { new Material() };
		}
		// The group is activated only after all its scan points are attached beneath it.
		group.SetActive(true);
		// scr_Time, scr_Inputs and scr_GotToSceneScore sit on the manager object, so Play reads
		// scr_Time through manager.GetComponent.
		GameObject m = Make("Manager", typeof(scr_ManagerPacScan), typeof(scr_Time), typeof(scr_Inputs), typeof(scr_GotToSceneScore));
		m.tag = "Manager";
		manager = m.GetComponent<scr_ManagerPacScan>();
		manager.endGame = end;
		manager.tabObjectsAvatar = new[] { avatar.GetComponent<scr_Avatar>() };
		// maxTimeForWin is the round length in seconds: Play(30, …) expects 26–29 seconds left
		// after a quick win, and Play(3, …) times out.
		manager.maxTimeForWin = maxTime;
		// cameraZoomStart 20 is the size Play expects the orthographic camera to be back at (>=
		// 20) when the round ends.
		manager.cameraZoomStart = 20;
		manager.timeToActiveAllObject = 0.5f;
		// The manager is activated last, once every field it reads has been set.
		m.SetActive(true);
	}

	/// <summary>A security guard with a two-point patrol path.</summary>
	static scr_Ennemis Guard(Vector3 at)
	{
		// The guard carries its own trigger-free SphereCollider plus the enemy, movement and
		// detection components.
		GameObject g = Make("Ennemis", typeof(SphereCollider), typeof(scr_Ennemis), typeof(scr_DeplacementEnnemis), typeof(scr_DetectionAvatar));
		g.tag = "Ennemis";
		g.transform.position = at;
		GameObject sprite = Child("Sprite", g, "Untagged", typeof(scr_AnimationPS), typeof(scr_SoundFootStepPS));
		sprite.renderer.sharedMaterial = new Material();
		scr_SoundFootStepPS steps = sprite.GetComponent<scr_SoundFootStepPS>();
		steps.footStep = new List<AudioClip>();
		steps.indexFootStep = new List<int>();
		scr_Ennemis e = g.GetComponent<scr_Ennemis>();
		// The guard holds the avatar for 1 second, which the capture test checks as 0.99–1.05 s of
		// Time.time.
		e.timeAnimationStopAvatar = 1;
		e.movementSpeedWalk = 1;
		// Running at 4 is faster than the avatar: a straight move of (0.5, 0, -0.5) at speed 3
		// covers about 2.1 units per second.
		e.movementSpeedRun = 4;
		// The guard touches the avatar within 1 unit and detects it within 5 units.
		e.distanceTouchAvatar = 1;
		e.distanceDetectionAvatar = 5;
		scr_DeplacementEnnemis move = g.GetComponent<scr_DeplacementEnnemis>();
		move.distanceTouchWayPoint = 0.2f;
		move.path = new GameObject("Path").AddComponent<scr_Path>();
		// The patrol path has two waypoints one unit apart along x, starting at the guard's own
		// position.
		move.path.tabWayPoint = new[] { new GameObject("W0").AddComponent<scr_WayPoint>(), new GameObject("W1").AddComponent<scr_WayPoint>() };
		move.path.tabWayPoint[0].transform.position = at;
		move.path.tabWayPoint[1].transform.position = at + new Vector3(1, 0, 0);
		g.SetActive(true);
		return e;
	}

	/// <summary>Steps to the end of the zoom-in; returns the spawned avatar.</summary>
	static scr_Avatar Started()
	{
		scr_Avatar avatar = null;
		// The assignment inside the lambda keeps the last avatar found so it can be returned. The
		// loop stops once that avatar exists and reports SceneOK, and the assert fails after 300
		// frames.
		Assert.True(Engine.StepUntil(() => (avatar = (scr_Avatar)UnityEngine.Object.FindObjectOfType(typeof(scr_Avatar))) != null && avatar.SceneOK, 300));
		return avatar;
	}

	/// <summary>A one-finger swipe of this screen delta: touch Began, then Ended next frame.</summary>
	static void Swipe(float dx, float dy)
	{
		// Each touch phase needs its own frame: Began at the fixed point (400, 300), then Ended at
		// that point plus (dx, dy) on the next step.
		Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(400, 300) });
		Engine.Step();
		Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(400 + dx, 300 + dy) });
		Engine.Step();
	}

	/// <summary>A round, with or without a swipe along the points, up to the next level; checks the end panel and the zoom out. cameraLate adds a far guard and brings the camera up only after the start.</summary>
	(string loaded, float timeLeft, string face) Play(float maxTime, bool swipeToThePoints, bool tutorial = false, bool cameraLate = false)
	{
		// Both points lie on the line a right swipe follows: its move (-0.5, 0, 0.5) takes the
		// avatar from the origin through (-2, 0, 2) to (-4, 0, 4).
		Scene(maxTime, new Vector3(-2, 0, 2), new Vector3(-4, 0, 4));
		manager.tutorialScene = tutorial;
		// A guard far off at (20, 0, 20) is added, and the camera is kept inactive for the first
		// 10 frames, so the round has to start without it.
		if (cameraLate)
		{
			Guard(new Vector3(20, 0, 20));
			cam.gameObject.SetActive(false);
			Frames(10);
			cam.gameObject.SetActive(true);
		}
		Started();
		scr_EndGame endGame = (scr_EndGame)UnityEngine.Object.FindObjectOfType(typeof(scr_EndGame));
		scr_Time time = manager.GetComponent<scr_Time>();
		// The end panel must stay hidden while the round is still running.
		Assert.False(endGame.panelEndGame.activeSelf);
		if (swipeToThePoints) Swipe(200, 0);
		string loaded = null;
		// The load hook is set only after the start, so it captures just the end-of-round load;
		// 1200 frames is the limit for that load.
		Engine.LevelLoaded = name => loaded = name;
		Assert.True(Engine.StepUntil(() => loaded != null, 1200));
		Assert.True(endGame.panelEndGame.activeSelf);
		// The camera must have zoomed back out to at least cameraZoomStart by the time the next
		// level loads.
		Assert.True(cam.orthographicSize >= 20);
		Assert.Empty(Engine.Errors);
		return (loaded, time.TimeRemaining, endGame.spriteAvatar.spriteName);
	}

	[Fact]
	public void AllPointsScannedWinsWithTheTimeLeft_TimeOutScoresZero()
	{
		// A right swipe collects both points quickly, so 26–29 of the 30 seconds remain.
		var win = Play(30, true);
		Assert.Equal("scn_ScoreScreen", win.loaded);
		Assert.InRange(win.timeLeft, 26, 29);
		// The saved temporary score is exactly the Pac Scan formula applied to the time left.
		Assert.Equal(scr_Score.CalculeScorePacScan(win.timeLeft), PlayerPrefs.GetInt("TemporaireScore"));
		Assert.Equal("pacScanRookie", PlayerPrefs.GetString("CurrentScene"));
		Assert.Equal("tex_ScoreAvatarRookie", win.face);
		Assert.Equal(1, manager.NbFindingGroup);
		// Without a swipe the 3-second timer runs out: the score screen still loads, but the saved
		// score is 0 and the face is the sad one.
		var lost = Play(3, false);
		Assert.Equal("scn_ScoreScreen", lost.loaded);
		Assert.Equal(0, PlayerPrefs.GetInt("TemporaireScore"));
		Assert.Equal("tex_ScoreAvatarRookie_Sad", lost.face);
	}

	[Fact]
	public void ATutorialWinGoesToTheRookieLevel_ALossReplaysTheTutorial()
	{
		// In tutorial mode, a win loads the rookie level and a timeout reloads the tutorial
		// instead of the score screen.
		Assert.Equal("scn_PacScanRookie", Play(30, true, true).loaded);
		Assert.Equal("scn_PacScanTUTO", Play(3, false, true).loaded);
	}

	[Fact]
	public void ACameraThatComesUpAfterTheStartIsFound_AndTheRoundPlays()
	{
		Assert.Equal("scn_ScoreScreen", Play(30, true, cameraLate: true).loaded);
	}

	[Fact]
	public void APauseHoldsTheCountdown_ItGoesOnFromThereOnResume()
	{
		// A single scan point 30 units away keeps the round from ending during the test.
		Scene(30, new Vector3(30, 0, 0));
		Started();
		scr_Time time = manager.GetComponent<scr_Time>();
		Frames(30);
		float left = time.TimeRemaining;
		manager.pause = true;
		// During 120 paused frames the countdown must not move; after 2 frames of play it may have
		// dropped by at most 0.1 s.
		Frames(120);
		manager.pause = false;
		Frames(2);
		Assert.InRange(time.TimeRemaining, left - 0.1f, left);
	}

	[Fact]
	public void SwipesSetTheAvatarsMoveAndSpriteDirection_AndItWalksThatWay()
	{
		Scene(60, new Vector3(30, 0, 0));
		scr_Avatar avatar = Started();
		Transform sprite = avatar.AnimationSprite.transform;
		// Screen swipes map to diagonal world moves: left gives (0.5, 0, -0.5) and right gives
		// (-0.5, 0, 0.5). The two diagonal swipes give unit moves along x. lookLeft is true
		// exactly when the sprite's x scale is positive.
		var swipes = new (float dx, float dy, Dir dir, Vector3 move, bool lookLeft)[]
		{
			(-200, 0, Dir.Left, new Vector3(0.5f, 0, -0.5f), true),
			(200, 0, Dir.Rigth, new Vector3(-0.5f, 0, 0.5f), false),
			(0, 200, Dir.Up, new Vector3(-0.5f, 0, -0.5f), true),
			(0, -200, Dir.Down, new Vector3(0.5f, 0, 0.5f), true),
			(200, 200, Dir.UpRigth, new Vector3(-1, 0, 0), false),
			(-200, -200, Dir.DownLeft, new Vector3(1, 0, 0), true),
		};
		foreach (var s in swipes)
		{
			Swipe(s.dx, s.dy);
			Assert.Equal(s.dir, avatar.DirectionSprite);
			Assert.Equal(s.move, avatar.DirectionMove);
			Assert.Equal(s.lookLeft, sprite.localScale.x > 0);
		}
		// After the last swipe (DownLeft) the move is (1, 0, 0), so 60 frames at speed 3 end 3
		// units further along x.
		Vector3 from = avatar.transform.position;
		Frames(60);
		Assert.True(Vector3.Distance(from + new Vector3(3, 0, 0), avatar.transform.position) < 0.01f);
		Assert.Equal(scr_Enums.TYPE_ANIMATION_PS.walkLeftRight, avatar.AnimationSprite.TypeAnimation);
	}

	[Fact]
	public void AGuardThatSeesTheAvatarRunsItDownAndHoldsIt_ThenLetsGo()
	{
		Scene(60, new Vector3(30, 0, 0));
		scr_Ennemis guard = Guard(new Vector3(-4, 0, 4));
		scr_Avatar avatar = Started();
		// A left swipe moves the avatar along (0.5, 0, -0.5); the test then waits up to 600 frames
		// for the guard to catch it.
		Swipe(-200, 0);
		Assert.True(Engine.StepUntil(() => avatar.TouchEnnemi, 600));
		float stoppedAt = Time.time;
		Vector3 held = avatar.transform.position;
		Vector3 guardAt = guard.transform.position;
		// The avatar must have moved more than 1 unit from the origin before it was caught.
		Assert.True(held.magnitude > 1);
		Assert.Equal(scr_Enums.TYPE_ANIMATION_PS.touchAvatar, guard.AnimationSprite.TypeAnimation);
		// A swipe made while the avatar is held is ignored: both positions stay put and the sprite
		// still faces Left.
		Swipe(200, 0);
		Frames(20);
		Assert.Equal(held, avatar.transform.position);
		Assert.Equal(guardAt, guard.transform.position);
		Assert.Equal(Dir.Left, avatar.DirectionSprite);
		Assert.Equal(scr_Enums.TYPE_ANIMATION_PS.speakWithGuard, avatar.AnimationSprite.TypeAnimation);
		Assert.True(Engine.StepUntil(() => !avatar.TouchEnnemi, 120));
		// The hold ends about 1 second after the catch, matching timeAnimationStopAvatar.
		Assert.InRange(Time.time - stoppedAt, 0.99f, 1.05f);
		Frames(10);
		// Once released, the avatar moves again within 10 frames.
		Assert.NotEqual(held, avatar.transform.position);
		Assert.Empty(Engine.Errors);
	}
}
