/*
 * Tests that run the title screen's play button and check which scene it loads, which depends on
 * the shared save.
 */
using UnityEngine;
using Xunit;

public class TitleScreenTests : EngineTest
{
	/// <summary>The title screen's ButtonPlay: hides, shows after timerButtonActive, then is clicked.</summary>
	static string PlayTitleScreen()
	{
		GameObject button = Make("ButtonPlay", typeof(scr_DataManager), typeof(scr_MenuManager));
		scr_MenuManager menu = button.GetComponent<scr_MenuManager>();
		menu.currentLevel = scr_Enums.LIST_LEVEL.scn_TitleScreen;
		menu.timerButtonActive = 1f;
		button.SetActive(true);
		// After one step the button has hidden itself, and it must reappear within 120 steps,
		// about 1 s at timerButtonActive.
		Engine.Step();
		Assert.False(button.activeSelf);
		Assert.True(Engine.StepUntil(() => button.activeSelf, 120));
		button.SendMessage("OnClick");
		Engine.Step();
		return Application.loadedLevelName;
	}

	[Fact]
	public void FirstRunBuildsTheSaveAndOpensTheStory_ThenTheMenu()
	{
		Assert.Equal("scn_StoryPacScanScreen", PlayTitleScreen());
		// The first run builds a save, so a second pass through the same screen goes to the menu
		// instead of the story.
		Assert.Equal("scn_MenuScreen", PlayTitleScreen());
	}

	[Fact]
	public void ASaveOfAnotherVersionIsRebuilt()
	{
		scr_DataManager old = new GameObject("OldSave").AddComponent<scr_DataManager>();
		old.VersionDataSave = "0";
		old.CreateSaveGame();
		old.SaveScore(scr_Enums.SAVE_ELEMENT.pacScanRookie, 150);
		Assert.Equal("scn_StoryPacScanScreen", PlayTitleScreen());
		old.LoadData(scr_Enums.SAVE_ELEMENT.pacScanRookie, scr_Enums.SAVE_ATTRIBUT.highScore, out string best);
		// The old save had version "0" and a high score of 150. After the title screen it reads
		// version "1" and high score "0", so it was rebuilt.
		Assert.Equal(("1", "0"), (old.GetDataSaveVersion(), best));
	}
}
