/*
 * Drives the level-selection buttons and the random puzzle selector through the test engine.
 * ChooseLevel builds a selector, steps once so its OnGUI records the buttons, then clicks the one
 * with the given text and returns the loaded level index. PickFrom loads a named scene first and
 * then activates the selector, so the selector sees that scene's name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneSelectionTests : EngineTest
{
	static int ChooseLevel(string button)
	{
		GameObject go = Make("LevelSelection", typeof(scr_LevelSelection));
		scr_LevelSelection selection = go.GetComponent<scr_LevelSelection>();
		selection.buttonwidth = 200;
		selection.buttonheight = 50;
		go.SetActive(true);
		Engine.Step();
		// Single fails the test if the button text is missing or shown more than once.
		GUI.Click(GUI.Shown.Single(s => s.kind == "Button" && s.text == button).rect.center);
		Engine.Step();
		return Application.loadedLevel;
	}

	[Fact]
	public void EachButtonLoadsItsLevel()
	{
		Assert.Equal(1, ChooseLevel("MasterConnectRookie"));
		Assert.Equal(3, ChooseLevel("MasterConnectCYVEFEN"));
	}

	/// <summary>The selector in a scene of this name; returns the scene it loaded.</summary>
	static string PickFrom(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Step();
		// The selector is created only after the load has been stepped, so it runs in the named
		// scene.
		Make("Selector", typeof(scr_SelectRandomlyASceneSC)).SetActive(true);
		Engine.Step();
		return Application.loadedLevelName;
	}

	[Fact]
	public void PicksAPuzzleOfTheScenesTier()
	{
		Assert.Matches("^scn_PuzzleCYVEFEN0[1-4]$", PickFrom("scn_SmartCellBW"));
		Assert.Matches("^scn_PuzzleRookie0[1-4]$", PickFrom("scn_SmartCellRookie"));
	}

	[Fact]
	public void EveryPuzzleOfATierCanBePicked()
	{
		var picked = new HashSet<string>();
		// Across 40 seeds and the two tiers, each with four puzzles (01–04), all 8 scene names
		// must eventually come up.
		for (int seed = 0; seed < 40; seed++)
		{
			Random.seed = seed;
			picked.Add(PickFrom("scn_SmartCellBW"));
			picked.Add(PickFrom("scn_SmartCellRookie"));
		}
		Assert.Equal(8, picked.Count);
	}
}
