using UnityEngine;

/* All list's Enum for the game */
public class scr_Enums
{
    /* List of path file to level */
	public enum LIST_LEVEL
	{
        // Screen
		scn_TitleScreen,
		/// <summary>
		/// The member names match scene names; since no values are set, reordering changes every
		/// ordinal, which breaks any serialized field or saved int that holds one.
		/// </summary>
		scn_MenuScreen,
		scn_StoryPacScanScreen,
		scn_StorySmartCellScreen,
		scn_StoryMasterConnectScreen,
		scn_StoryMetroRushScreen,
		scn_ShareScreen,
		scn_ScoreScreen,
		scn_PacScanRookie,
		scn_PacScanCYVEFEN,
		scn_SmartCellRookie,
		scn_SmartCellCYVEFEN,
		scn_MasterConnectRookie,
		scn_MasterConnectCYVEFEN,
		scn_MetroRushSIBWM,
		scn_TestScreen,
        scn_TutoMetroRush,
        scn_LevelUpCYVEFEN,
        scn_LevelUpSIBWM,
		scn_ExitGame,
        scn_CreditsGame,
        scn_CongrateScreen,

        // TUTO
        scn_PacScanTUTO,
        scn_SmartCellTUTO_01,
        scn_SmartCellTUTO_02
	}

    /// <summary>
    /// Names match SAVE_ELEMENT members, so a stored name can be used as a save key; renaming one
    /// here but not there breaks that match.
    /// </summary>
    public enum CURRENT_SCENE_GTS
    {
        pacScanRookie,
        smartCellRookie,
        masterConnectRookie,
        pacScanCYVEFEN,
        smartCellCYVEFEN,
        masterConnectCYVEFEN,
        metroRushSIBWM
    }

    /// <summary>
    /// Each name is written as a string to the "NextScene" pref and matches a LIST_LEVEL member, so
    /// renaming it here alone leaves the two lists out of step.
    /// </summary>
    public enum NEXT_SCENE_GTS
    {
        scn_MenuScreen,
        scn_StoryPacScanScreen,
        scn_StorySmartCellScreen,
        scn_StoryMasterConnectScreen,
        scn_StoryMetroRushScreen,
        scn_PacScanCYVEFEN,
        scn_SmartCellCYVEFEN,
        scn_MasterConnectCYVEFEN,
        scn_LevelUpCYVEFEN,
        scn_LevelUpSIBWM,
		scn_CongrateScreen
    }

    /* List of information for player (SAVE UPDATE/DELETE) */
    public enum SAVE_ATTRIBUT
	{
		/// <summary>
		/// Save keys are built from these names, so renaming a member drops access to data already
		/// saved under the old name.
		/// </summary>
		stat,
		highScore,
		unlock,
		alreadyPlayed,
        viewCredit,
        versionDataSave,
        FirstPlaySC,
        FirstProvideGeekSC,
        FirstNoResolveSC,
        alredyLevelUpIBMW,
        alredyLevelUpSIBMW
	}

	/// <summary>
	/// Only members with a level counterpart get scores; adding one means adding its scene entries
	/// too.
	/// </summary>
	public enum SAVE_ELEMENT
	{
		avatar,
		pacScanRookie,
		smartCellRookie,
		masterConnectRookie,
		pacScanCYVEFEN,
		smartCellCYVEFEN,
		masterConnectCYVEFEN,
		metroRushSIBWM,
		pacScanSIBWM,
		smartCellSIBWM,
		masterConnectSIBWM,
		metroRushRookie,
		metroRushCYVEFEN
	}
	
	public enum SAVE_STAT_AVATAR
	{
		rookie,
		telveTraMan,
		superTelveTraMan,
	}

    public enum TYPE_MSG_SOCIAL
    {
        // First Start GAME
        FB_FirstStartGame,
        /// <summary>
        /// Entries come in FB/TW pairs, so an even ordinal is always the Facebook post and the next
        /// one up is the matching Twitter post.
        /// </summary>
        TW_FirstStartGame,

        // Finish PacScan 1
        FB_FinishPacScan_1,
        TW_FinishPacScan_1,

        // Finish PacScan 2
        FB_FinishPacScan_2,
        TW_FinishPacScan_2,

        // Finish SmartCell 1
        FB_FinishSmartCell_1,
        TW_FinishSmartCell_1,

        // Finish SmartCell 2
        FB_FinishSmartCell_2,
        TW_FinishSmartCell_2,

        // Finish MasterConnect 1
        FB_FinishMasterConnect_1,
        TW_FinishMasterConnect_1,

        // Finish MasterConnect 2
        FB_FinishMasterConnect_2,
        TW_FinishMasterConnect_2,

        // Finish MetroRush
        FB_FinishMetroRush_3,
        TW_FinishMetroRush_3,

        // Level up IBMW
        FB_LevelUp_telveTraMan,
        TW_LevelUp_telveTraMan,

        // Level up SIBMW
        FB_LevelUp_SuperiBwaveMan,
        TW_LevelUp_SuperiBwaveMan,

        // Total Highscore telveTraMan
        FB_TotalHighscore_telveTraMan,
        TW_TotalHighscore_telveTraMan,

        // Finish Game all sceen
        FB_FinishGame,
        TW_FinishGame
    }

    // Type of tag for child scr_UIScript in anim manager tutorial
    public enum TAGS_UI
    {
        SC_UIGeek,
        SC_UIFirstPlay,
        SC_UIResolve
    }

    // Type Animation NPC in PacScan
    public enum TYPE_ANIMATION_PS
    {
        none,
        idleFront,
        walkFront,
        walkBack,
        walkLeftRight,
        runFront,
        runBack,
        runLeftRight,
        touchAvatar,
        eatDonutus,
        drinkCoffee,
        helloAvatarFront,
        helloAvatarBack,
        helloAvatarLeftRight,
        speakWithGuard,
        speakWithOldW,
        speakWithStew,
        lostAvatar
    }

    // Type Animation NPC in SmartCell
    public enum TYPE_ANIMATION_SC
    {
        Idle,
        Happy,
        Sad,
        CycleIdle,
    }

    // 01 type Mood NPC in SmartCell
    public enum TYPE_MOOD_NPC_SC
    {
        start,
        happy,
        sad
    }

    // 01 TYPE TUTO in SmartCell
    public enum TYPE_TUTO_SC
    {
        dropSmallCell,
        broadcastNetworkGeek,
        notResolvePuzzle
    }

    // Result of a game
    public enum TYPE_FINISH_GAME
    {
        /// <summary>
        /// Only two results exist, so anything that isn't a win counts as a loss.
        /// </summary>
        win,
        lose
    }

    // 02 TYPE AVATAR
    public enum TYPE_AVATAR_MENU
    {
        telveTraRookie,
        telveTraMan,
        superiBwaveMan,
    }
}
