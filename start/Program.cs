// The example start: does the engine's part for the game's first screen and no more. It builds the
// title screen's ButtonPlay, steps frames until the button shows, clicks it as NGUI would and prints
// the level that loads and the save file's path.
using System;
using UnityEngine;

static class Program
{
	static void Main()
	{
		GameObject button = new GameObject("ButtonPlay");
		button.SetActive(false);
		scr_DataManager dataManager = button.AddComponent<scr_DataManager>();
		scr_MenuManager menu = button.AddComponent<scr_MenuManager>();
		menu.currentLevel = scr_Enums.LIST_LEVEL.scn_TitleScreen;
		menu.timerButtonActive = 1f;
		button.SetActive(true);

		Engine.Step();
		Engine.StepUntil(() => button.activeSelf);
		button.SendMessage("OnClick");
		Engine.StepUntil(() => Application.loadedLevelName != "");

		Console.WriteLine("Level loaded: " + Application.loadedLevelName);
		Console.WriteLine("Save file: " + dataManager.PathComplete);
	}
}
