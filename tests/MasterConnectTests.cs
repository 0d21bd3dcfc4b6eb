using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Lit = scr_Light.LightColors;

public class MasterConnectTests : EngineTest
{
	GameObject scene;
	scr_ManagerNewStyle man;
	scr_Time timer;
	scr_Port[] ports;
	scr_Cable[] cables1, cables2;

	/// <summary>
	/// xUnit makes a new instance per test, so this runs before each one. GetField finds only
	/// non-public static fields, so if one of these events is renamed or made public, GetField
	/// gives null and SetValue throws.
	/// </summary>
	public MasterConnectTests()
	{
		// The manager's events are static: drop what earlier tests' objects subscribed.
		foreach (string e in new[] { "AllPortsAreConnected", "AllThePortsAreWellConnected", "CheckingIsOver", "TimeIsUp" })
			typeof(scr_ManagerNewStyle).GetField(e, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	/// <summary>
	/// The parent is set before the position, so pos is always a world point that the position
	/// setter turns into a local offset. With a null parent the object goes under scene, which must
	/// exist first.
	/// </summary>
	GameObject Obj(string name, string tag, Vector3 pos, GameObject parent, params Type[] types)
	{
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.parent = (parent ?? scene).transform;
		g.transform.position = pos;
		foreach (Type t in types) g.AddComponent(t);
		return g;
	}

	/// <summary>
	/// Makes a port at (x, 2) under the pack, with a trigger box and two children. The Light
	/// child's Animator and scr_Light become lumos and RelatedLight; the Plug child has an Animator
	/// of its own.
	/// </summary>
	scr_Port Port(GameObject pack, float x)
	{
		GameObject p = Obj("Port", "Port", new Vector3(x, 2), pack, typeof(BoxCollider), typeof(scr_Port));
		p.GetComponent<BoxCollider>().isTrigger = true;
		GameObject light = Obj("Light", "Untagged", p.transform.position, p, typeof(MeshRenderer), typeof(Animator), typeof(scr_Light));
		Obj("Plug", "Untagged", p.transform.position, p, typeof(Animator));
		scr_Port port = p.GetComponent<scr_Port>();
		port.lumos = light.GetComponent<Animator>();
		port.RelatedLight = light.GetComponent<scr_Light>();
		return port;
	}

	/// <summary>
	/// Makes a cable at (x, -3) directly under the scene, with Mask and Sprite children; the Sprite
	/// becomes SpriteAssocie, and board 2's cables are built inactive.
	/// </summary>
	scr_Cable Cable(int id, float x, bool active)
	{
		GameObject c = Obj("Cable" + id, "Cable", new Vector3(x, -3), null, typeof(BoxCollider), typeof(scr_Cable));
		Obj("Mask", "Untagged", c.transform.position, c);
		scr_Cable cable = c.GetComponent<scr_Cable>();
		cable.ID = id;
		cable.SpriteAssocie = Obj("Sprite", "Untagged", c.transform.position, c, typeof(SpriteRenderer)).transform;
		c.SetActive(active);
		return cable;
	}

	/// <summary>Board 1: n ports, n cables over the scr_Init trigger; board 2 (x 20): n + 1
	/// cables, the last the one left out of the sequence.</summary>
	void Build(float time1, int n = 2)
	{
		scene = Make("Scene");
		Obj("pre_Maincamera", "MainCamera", new Vector3(0, 0, -10), null, typeof(Camera));
		Obj("Spot", "Spot", new Vector3(0, -1), null);
		Obj("ExtremiteH", "ExtremiteH", new Vector3(0, 4.5f), null);
		Obj("ExtremiteB", "ExtremiteB", new Vector3(0, -4.5f), null);
		Obj("Player", "Player", Vector3.zero, null);
		GameObject flk = Obj("pre_CableT1_flk", "Untagged", Vector3.zero, null);
		Obj("0", "Untagged", Vector3.zero, flk);
		Obj("1", "Untagged", Vector3.zero, flk, typeof(SpriteRenderer), typeof(scr_SpriteFliker)).GetComponent<scr_SpriteFliker>().frameForFlik = 3;
		GameObject hand = Obj("pre_Hand", "Untagged", Vector3.zero, null, typeof(scr_Hand));
		Obj("Hand", "Untagged", Vector3.zero, hand);
		Obj("Arrow", "Untagged", Vector3.zero, hand);
		GameObject init = Obj("Init", "Untagged", new Vector3(0, -3), null, typeof(BoxCollider), typeof(scr_Init));
		init.GetComponent<BoxCollider>().isTrigger = true;
		// The x scale grows with n (10 for n = 2), so the trigger stretches along the row of board
		// 1 cables at y -3.
		init.transform.localScale = new Vector3(5 * n, 1, 1);
		GameObject pack = Obj("PortPack", "PortPack", Vector3.zero, null);
		// x = 4i - 2(n - 1) puts each board 1 cable straight below its port: x -2 and 2 for n = 2.
		ports = Enumerable.Range(0, n).Select(i => Port(pack, 4 * i - 2 * (n - 1))).ToArray();
		cables1 = Enumerable.Range(0, n).Select(i => Cable(i + 1, 4 * i - 2 * (n - 1), true)).ToArray();
		// Board 2 gets n + 1 cables with IDs from n + 1, spaced 3 apart around x 20, and n / 2 is
		// integer division. For n = 2 that gives IDs 3, 4 and 5 at x 17, 20 and 23.
		cables2 = Enumerable.Range(0, n + 1).Select(i => Cable(n + 1 + i, 20 + 3 * (i - n / 2), false)).ToArray();

		GameObject end = Engine.MakePrefab("pre_EndGame");
		GameObject child = new GameObject("EndGame");
		child.transform.parent = end.transform;
		GameObject panel = new GameObject("Panel");
		panel.transform.parent = child.transform;
		scr_EndGame endGame = child.AddComponent<scr_EndGame>();
		endGame.panelEndGame = panel;
		endGame.spriteAvatar = panel.AddComponent<UISprite>();

		GameObject mgr = Obj("pre_Connecteur", "Manager", Vector3.zero, null, typeof(scr_Time), typeof(scr_ManagerNewStyle),
			typeof(scr_SceneNav), typeof(scr_GotToSceneScore), typeof(AudioSource));
		timer = mgr.GetComponent<scr_Time>();
		man = mgr.GetComponent<scr_ManagerNewStyle>();
		man.GamesTime = new Vector2(time1, 30);
		man.PortsList = ports;
		man.DispositionOrderedPorts = ports.Select(p => p.gameObject).ToArray();
		man.tableau1Cables = cables1.Select(c => c.gameObject).ToArray();
		man.Tableau2Cables = cables2.Select(c => c.gameObject).ToArray();
		// Only cables2[n] is listed here, and the tests treat it as the cable outside board 2's
		// sequence.
		man.UniqueTable2CablesList = new[] { cables2[n] };
		man.TransFrom = init.transform;
		scr_SceneNav nav = mgr.GetComponent<scr_SceneNav>();
		nav.NextCameraPosition = Obj("Board2", "Untagged", new Vector3(20, 0, -10), null).transform;
		nav.ScrollSpeed = 10;
		nav.CablesAdditionels = nav.maskzonespack = new GameObject[0];
		GameObject music = Obj("Music", "Untagged", Vector3.zero, null, typeof(AudioSource), typeof(AudioSource));
		nav.Sources = music.GetComponents<AudioSource>();
		nav.UIEND = end;
		scene.SetActive(true);
		Frames(2);
	}

	static scr_EndGame End { get { return (scr_EndGame)UnityEngine.Object.FindObjectOfType(typeof(scr_EndGame)); } }

	/// <summary>
	/// First throws InvalidOperationException when no cable in set has the port's googid, so each
	/// port must have been given a cable of that board.
	/// </summary>
	static scr_Cable For(scr_Cable[] set, scr_Port p) { return set.First(c => c.ID == p.googid); }

	/// <summary>Press on the cable, drag it onto the port, let go.</summary>
	static void Drag(scr_Cable c, scr_Port p)
	{
		// mousePosition is in screen pixels, hence WorldToScreenPoint. GetMouseButtonDown and Up
		// last one frame (Input.BeginFrame), so the press, the move onto the port and the release
		// each get frames of their own. The last three frames let the drop be handled before
		// another drag starts.
		Input.mousePosition = Camera.main.WorldToScreenPoint(c.transform.position);
		Input.SetMouseButton(0, true);
		Frames(2);
		Input.mousePosition = Camera.main.WorldToScreenPoint(p.transform.position);
		Frames(3);
		Input.SetMouseButton(0, false);
		Frames(3);
	}

	[Fact]
	public void CablesDraggedIntoTheRightPortsOfBothBoards_ScoreOfBoth_ACableOutOfTheSequenceGoesBack()
	{
		Build(40);
		// Each board's win raises the win event and TimeIsUp once, even after a wrong check.
		int wins = 0, timeUps = 0;
		scr_ManagerNewStyle.AllThePortsAreWellConnected += () => wins++;
		scr_ManagerNewStyle.TimeIsUp += () => timeUps++;
		foreach (scr_Port p in ports) Drag(For(cables1, p), p);
		Assert.True(Engine.StepUntil(() => ports[0].lumos.GetBool("GoodSequence"), 60));
		// Board 1's share of the expected score uses the time left at the frame the good sequence
		// shows.
		int score = scr_Score.CalculeScoreMasterConnect(timer.TimeRemaining);

		Assert.True(Engine.StepUntil(() => man.TableauActuel == scr_ManagerNewStyle.Tableau.Tableau2, 600));
		Assert.Equal(20f, Camera.main.transform.position.x, 3);
		Assert.Equal(30f, timer.MaxTime);
		// cables2[2] is cables2[n], the cable outside the sequence. Plugged into port 0 it must
		// light red, free the port and go back to y -1 at the port's x, while port 1 keeps its
		// cable.
		scr_Cable odd = cables2[2];
		Drag(odd, ports[0]);
		Drag(For(cables2, ports[1]), ports[1]);
		Assert.True(Engine.StepUntil(() => !ports[0].IsInUse(), 60));
		Assert.Equal(Lit.Red, ports[0].RelatedLight.CurrentLightColor);
		Frames(30);
		Assert.False(odd.connected);
		Assert.Equal(new Vector3(ports[0].transform.position.x, -1, 0), odd.transform.position);
		Assert.True(ports[1].IsInUse());

		// This completes board 2, so the stored TemporaireScore must equal both boards' scores
		// added together.
		Drag(For(cables2, ports[0]), ports[0]);
		Assert.True(Engine.StepUntil(() => End.panelEndGame.activeSelf, 60));
		score += scr_Score.CalculeScoreMasterConnect(timer.TimeRemaining);
		Assert.Equal("tex_ScoreAvatarRookie", End.spriteAvatar.spriteName);
		Assert.True(Engine.StepUntil(() => Application.loadedLevelName == "scn_ScoreScreen", 200));
		Assert.Equal(score, PlayerPrefs.GetInt("TemporaireScore"));
		Assert.Equal(2, wins);
		Assert.Equal(2, timeUps);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PluggedCableSentBackWhileAnotherIsHeldOverItsPort_ThePortIsFree()
	{
		Build(40);
		foreach (scr_Port p in ports) Drag(For(cables1, p), p);
		Assert.True(Engine.StepUntil(() => man.TableauActuel == scr_ManagerNewStyle.Tableau.Tableau2, 600));
		scr_Cable odd = cables2[2], right = For(cables2, ports[0]);
		Drag(For(cables2, ports[1]), ports[1]);
		Drag(odd, ports[0]);
		// The right cable is held over port 0 without release while the odd one is plugged there;
		// the port must already be free and unlit before the button goes up.
		Input.mousePosition = Camera.main.WorldToScreenPoint(right.transform.position);
		Input.SetMouseButton(0, true);
		Frames(2);
		Input.mousePosition = Camera.main.WorldToScreenPoint(ports[0].transform.position);
		Assert.True(Engine.StepUntil(() => odd.transform.position.y < 0, 60));
		Assert.False(ports[0].IsInUse());
		Assert.False(ports[0].lumos.GetBool("IsConnected"));
		Input.SetMouseButton(0, false);
		Frames(3);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Board2DrawnAgain_OnlyTheLastDrawnCableIsLeftOut_TheBoardCanBeWon()
	{
		UnityEngine.Random.seed = 3;  // board 2's first draw matches the layout, so it is drawn again
		Build(40, 4);
		// This is set after Build but before board 1 is won, so any of the five board 2 cables may
		// be the one left out; For then finds each port's cable among them.
		man.UniqueTable2CablesList = cables2;
		foreach (scr_Port p in ports) Drag(For(cables1, p), p);
		Assert.True(Engine.StepUntil(() => man.TableauActuel == scr_ManagerNewStyle.Tableau.Tableau2, 600));
		foreach (scr_Port p in ports) Drag(For(cables2, p), p);
		Assert.True(Engine.StepUntil(() => End.panelEndGame.activeSelf, 60));
		Assert.Equal("tex_ScoreAvatarRookie", End.spriteAvatar.spriteName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LeftMidGameThenPlayedAgain_TheBoardStillEnds()
	{
		Build(40);
		// The test leaves for the menu one frame in, then builds a new game in the same test; the
		// second game must still reach board 2.
		Application.LoadLevel("scn_MenuScreen");
		Frames(1);
		Build(40);
		foreach (scr_Port p in ports) Drag(For(cables1, p), p);
		Assert.True(Engine.StepUntil(() => man.TableauActuel == scr_ManagerNewStyle.Tableau.Tableau2, 600));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CablesInEachOthersPortsLightYellowAndGoBack_ThenGoInTheRightOnes()
	{
		Build(40);
		// Each cable goes into the other's port. Both cables belong to the sequence, so the lights
		// go yellow (not red as for the left-out cable) and both cables return to y -1.
		Drag(For(cables1, ports[1]), ports[0]);
		Drag(For(cables1, ports[0]), ports[1]);
		Assert.True(Engine.StepUntil(() => !ports[0].IsInUse() && !ports[1].IsInUse(), 60));
		Assert.All(ports, p => Assert.Equal(Lit.Yellow, p.RelatedLight.CurrentLightColor));
		Frames(30);
		Assert.All(cables1, c => Assert.False(c.connected));
		Assert.All(cables1, c => Assert.Equal(-1f, c.transform.position.y));
		foreach (scr_Port p in ports) Drag(For(cables1, p), p);
		Assert.True(Engine.StepUntil(() => ports.All(p => p.lumos.GetBool("GoodSequence")), 60));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Board1TimedOutEndsOnTheSadPanelAndZero()
	{
		Build(1);
		Assert.True(Engine.StepUntil(() => End.panelEndGame.activeSelf, 100));
		Assert.Equal("tex_ScoreAvatarRookie_Sad", End.spriteAvatar.spriteName);
		Assert.True(Engine.StepUntil(() => Application.loadedLevelName == "scn_ScoreScreen", 200));
		Assert.Equal(0, PlayerPrefs.GetInt("TemporaireScore"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Board2TimedOutEndsOnTheSadPanelAndTheScoreScene()
	{
		Build(40);
		foreach (scr_Port p in ports) Drag(For(cables1, p), p);
		Assert.True(Engine.StepUntil(() => man.TableauActuel == scr_ManagerNewStyle.Tableau.Tableau2, 700));
		Assert.True(Engine.StepUntil(() => End.panelEndGame.activeSelf, 1900));
		Assert.True(timer.IsFinish);
		Assert.Equal("tex_ScoreAvatarRookie_Sad", End.spriteAvatar.spriteName);
		Assert.True(Engine.StepUntil(() => Application.loadedLevelName == "scn_ScoreScreen", 200));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OlderManagerDrawsADistinctCableForEachPort_OneOfTheTwoOrdersIsGood()
	{
		Build(40);
		// The older manager runs beside the newer one, on the same object.
		scr_ManagerMasterConnect older = man.gameObject.AddComponent<scr_ManagerMasterConnect>();
		Frames(2);
		bool[] good = new bool[2];
		// right = 0 plugs the cables crossed and right = 1 plugs them straight. The older manager
		// gives the two ports distinct cables, so the test expects exactly one of the two orders
		// to match.
		for (int right = 0; right < 2; right++)
		{
			// First each in the other's port (sent back), then the order of the newer manager.
			Drag(For(cables1, ports[1 - right]), ports[0]);
			Drag(For(cables1, ports[right]), ports[1]);
			Assert.True(older.IsAllPortsConnected());
			good[right] = older.isTheGoodSequence();
			// Waits for the crossed cable to be sent back, or for board 2 after the straight
			// order, then lets the cables settle before the next round.
			Assert.True(Engine.StepUntil(() => !ports[0].IsInUse() || man.TableauActuel == scr_ManagerNewStyle.Tableau.Tableau2, 600));
			Frames(30);
		}
		Assert.Equal(1, good.Count(g => g));
		Assert.Empty(Engine.Errors);
	}
}
