/*
 * Builds the share texts for FB and TW posts from fixed phrase fragments held in static fields.
 * Each builder compares a TYPE_MSG_SOCIAL value with the members it knows, in order, and joins the
 * player name, the score and the phrases of the first match; any other value falls through to a
 * generic text. FB posts take a title and a content text from separate methods, while a TW post is
 * one string ending in the link and the hashtag. Four level messages can be replaced at run time
 * through their properties.
 */
using UnityEngine;

public static class scr_SocialMessenger {

	/// <summary>
	/// Starts with a space so it can be appended straight after a link or a phrase.
	/// </summary>
	static string _hashTagTW = " #telveTraMan";
	/// <summary>
	/// Used on its own and inside msg_Download, so a change here reaches every text built with it.
	/// </summary>
	static string _linkWebSite = "game.example/download";

	/// <summary>
	/// FB score titles read name, this phrase, score, level phrase, then a suffix; the suffix
	/// ending in "_2" is the one the game-finish title uses.
	/// </summary>
	static string _first_FB_MessengerPart = " now has a score of ";
	static string _last_FB_MessengerPart = " on telveTra Man.";
	static string _last_FB_MessengerPart_2 = " on Super telveTra Man.";

	/// <summary>
	/// TW score texts read this phrase, score, level phrase, _last_TW_MessengerPart, link, then
	/// hashtag.
	/// </summary>
	static string _first_TW_MessengerPart = "I scored ";
	static string _last_TW_MessengerPart = " Can you beat that? ";



	/// <summary>
	/// These four can be read and replaced through the Msg_ properties at the end of the class.
	/// </summary>
	static string msg_PacScan = "Nice walk test!";
	static string msg_MasterConnect = "You saved Japan’s Internet!";
	static string msg_SmartCell = "Brilliant small cell planning!";
	static string msg_MetroRush = "You are an in-building genius!";
	/// <summary>
	/// Static field initializers run in textual order, so _linkWebSite is already set here; moving
	/// that field below this line would leave this text without the link.
	/// </summary>
	static string msg_Download = "Download the app! " + _linkWebSite;

	/// <summary>
	/// FB texts that need only the player name; both level-up types share one content text.
	/// </summary>
	static string _msg_FB_Title_FirstStartGame = " just started playing telveTra Man!Try it too!";
	static string _msg_FB_Content_FirstStartGame_part1 = "Want to join in? ";
	static string _msg_FB_Content_FirstStartGame_part2 = " just downloaded telveTra Man and is now working up the ranks to become an in-building superhero.";

	static string _msg_FB_Title_TotalHighscore = " on Super telveTra Man! Download the app! ";

	/// <summary>
	/// Level phrases that follow the score in FB titles; each "_2" version adds " 2" to the level
	/// name.
	/// </summary>
	static string _msg_FB_Title_FinishPacScan_1 = " at Wicked Walk Test";
	static string _msg_FB_Title_FinishPacScan_2 = " at Wicked Walk Test 2";
	static string _msg_FB_Title_FinishMasterConnect_1 = " at Wire you here?";
	static string _msg_FB_Title_FinishMasterConnect_2 = " at Wire you here? 2";
	static string _msg_FB_Title_FinishSmartCell_1 = " at I Dream of Small Cells";
	static string _msg_FB_Title_FinishSmartCell_2 = " at I Dream of Small Cells 2";
	static string _msg_FB_Title_FinishMetroRush_3 = " is an in-building superhero with a score of ";

	static string _msg_FB_Title_LevelUpiBwaveMan = " has just become telveTra Man!";
	static string _msg_FB_Title_LevelUpSuperiBwaveMan = " has just become Super telveTra Man!";
	static string _msg_FB_Content_LevelUp_part1 = "Are you up to the challenge? ";
	static string _msg_FB_Content_LevelUp_part2 = " has completed a site survey in an airport, successfully deployed enterprise small cells and connected a DAS network in Super telveTra Man.";

	static string _msg_FB_Content_FinishGame = "Can you beat that?";

	/// <summary>
	/// TW text for a first start, which needs no name or score.
	/// </summary>
	static string _msg_TW_FirstStartGame = "I just started playing telveTra Man!Try it too! ";

	/// <summary>
	/// Level phrases that follow the score in TW texts. The first walk-test phrase uses " on " and
	/// ends in "! ", while the others use " at " and end in a full stop.
	/// </summary>
	static string _msg_TW_FinishPacScan_1 = " on Wicked Walk Test! ";
	static string _msg_TW_FinishPacScan_2 = " at Wicked Walk Test 2 on telveTra Man.";
	static string _msg_TW_FinishMasterConnect_1 = " at Wire you here? on telveTra Man.";
	static string _msg_TW_FinishMasterConnect_2 = " at Wire you here? 2 on telveTra Man.";
	static string _msg_TW_FinishSmartCell_1 = " at I Dream of Small Cells on telveTra Man.";
	static string _msg_TW_FinishSmartCell_2 = " at I Dream of Small Cells 2 on telveTra Man.";
	static string _msg_TW_FinishMetroRush_3 = " at Epileptic Tunnel Rush on telveTra Man.";

	static string _msg_TW_LevelUpiBwaveMan = "I just became telveTra Man! ";
	static string _msg_TW_LevelUpSuperiBwaveMan = "I just became Super telveTra Man! ";
	static string _msg_TW_LevelUpLastPart = "! Are you up to the challenge?";
	static string _msg_TW_TotalHighscore = " on Super telveTra Man! Download the app! ";

	/// <summary>
	/// Joined with the appName argument in the TW game-finish text.
	/// </summary>
	static string _msg_TW_FinishGame_part1 = " on ";


	/// <summary>
	/// Read-only access to the link.
	/// </summary>
	public static string LinkWebSite{
		get{return _linkWebSite;}
	}

	/// <summary>
	/// The score comes straight after the phrase, which ends in "of ". For example, "Ann is an
	/// in-building superhero with a score of 500 on Super telveTra Man."
	/// </summary>
	public static string String_FB_Title_SocialMessenger_MetroRush(string playerName, int score){
		return playerName + _msg_FB_Title_FinishMetroRush_3 + score + _last_FB_MessengerPart_2;
	}

	public static string String_FB_Title_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL type
	                                                     , string playerName, int score){
		// The texts follow one pattern: name, " now has a score of ", score, level title, suffix.
		// For example, "Ann now has a score of 150 at Wicked Walk Test on telveTra Man." Metro
		// Rush's phrase ends in "of ", so its score follows that phrase.
		if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishPacScan_1){
			return playerName + _first_FB_MessengerPart + score + _msg_FB_Title_FinishPacScan_1 + _last_FB_MessengerPart;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishPacScan_2){
			return playerName + _first_FB_MessengerPart + score + _msg_FB_Title_FinishPacScan_2 + _last_FB_MessengerPart;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishMasterConnect_1){
			return playerName + _first_FB_MessengerPart + score + _msg_FB_Title_FinishMasterConnect_1 + _last_FB_MessengerPart;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishMasterConnect_2){
			return playerName + _first_FB_MessengerPart + score + _msg_FB_Title_FinishMasterConnect_2 + _last_FB_MessengerPart;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishSmartCell_1){
			return playerName + _first_FB_MessengerPart + score + _msg_FB_Title_FinishSmartCell_1 + _last_FB_MessengerPart;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishSmartCell_2){
			return playerName + _first_FB_MessengerPart + score + _msg_FB_Title_FinishSmartCell_2 + _last_FB_MessengerPart;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishMetroRush_3){
			return playerName + _msg_FB_Title_FinishMetroRush_3 + score + _last_FB_MessengerPart;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_TotalHighscore_telveTraMan){
			// Uses " scored " in place of the usual score phrase and has no level phrase.
			return playerName + " scored " + score + _msg_FB_Title_TotalHighscore ;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishGame){
			// Has no level phrase, so the score is followed directly by the second suffix.
			return playerName + _first_FB_MessengerPart + score + _last_FB_MessengerPart_2;
		}
		// Any other type, including every TW type, gets a fixed prefix and the score.
		return "telveTra Man : " + score;
	}

	/// <summary>
	/// Builds score-less FB titles: the name followed by the first-start or level-up phrase, or for
	/// any other type the name, " play" and the suffix.
	/// </summary>
	public static string String_FB_Title_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL type, string playerName){
		if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FirstStartGame){
			return playerName + _msg_FB_Title_FirstStartGame;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_LevelUp_telveTraMan){
			return playerName + _msg_FB_Title_LevelUpiBwaveMan;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_LevelUp_SuperiBwaveMan){
			return playerName + _msg_FB_Title_LevelUpSuperiBwaveMan;
		}
		return playerName + " play" + _last_FB_MessengerPart;
	}

	/// <summary>
	/// Builds FB contents. The first-start and level-up texts put the name between two parts, every
	/// finish and total-highscore type shares one challenge line, and any other type gets a fixed
	/// prefix with the link.
	/// </summary>
	public static string String_FB_Content_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL type, string playerName){
		if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FirstStartGame){
			return _msg_FB_Content_FirstStartGame_part1 + playerName + _msg_FB_Content_FirstStartGame_part2;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishPacScan_1){
			return _msg_FB_Content_FinishGame;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishPacScan_2){
			return _msg_FB_Content_FinishGame;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishMasterConnect_1){
			return _msg_FB_Content_FinishGame;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishMasterConnect_2){
			return _msg_FB_Content_FinishGame;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishSmartCell_1){
			return _msg_FB_Content_FinishGame;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishSmartCell_2){
			return _msg_FB_Content_FinishGame;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishMetroRush_3){
			return _msg_FB_Content_FinishGame;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_LevelUp_telveTraMan){
			return _msg_FB_Content_LevelUp_part1 + playerName + _msg_FB_Content_LevelUp_part2;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_LevelUp_SuperiBwaveMan){
			return _msg_FB_Content_LevelUp_part1 + playerName + _msg_FB_Content_LevelUp_part2;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_TotalHighscore_telveTraMan){
			return _msg_FB_Content_FinishGame;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.FB_FinishGame){
			return _msg_FB_Content_FinishGame;
		}
		return "telveTra Man " + _linkWebSite;
	}

	/// <summary>
	/// Builds TW texts without a score. The first-start text takes the bare link, and the level-up
	/// texts take msg_Download, which already contains the link; any other type gets only the
	/// hashtag.
	/// </summary>
	public static string String_TW_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL type){
		if(type == scr_Enums.TYPE_MSG_SOCIAL.TW_FirstStartGame){
			return _msg_TW_FirstStartGame + _linkWebSite + _hashTagTW;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.TW_LevelUp_telveTraMan){
			return _msg_TW_LevelUpiBwaveMan + msg_Download + _hashTagTW;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.TW_LevelUp_SuperiBwaveMan){
			return _msg_TW_LevelUpSuperiBwaveMan + msg_Download + _hashTagTW;
		}
		
		return _hashTagTW;
	}

	public static string String_TW_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL type, int score, string appName = " "){
		if(type == scr_Enums.TYPE_MSG_SOCIAL.TW_FinishPacScan_1){
			return _first_TW_MessengerPart + score + _msg_TW_FinishPacScan_1 + _last_TW_MessengerPart + _linkWebSite + _hashTagTW;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.TW_FinishPacScan_2){
			return _first_TW_MessengerPart + score + _msg_TW_FinishPacScan_2 + _last_TW_MessengerPart + _linkWebSite + _hashTagTW;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.TW_FinishMasterConnect_1){
			return _first_TW_MessengerPart + score + _msg_TW_FinishMasterConnect_1 + _last_TW_MessengerPart + _linkWebSite + _hashTagTW;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.TW_FinishMasterConnect_2){
			return _first_TW_MessengerPart + score + _msg_TW_FinishMasterConnect_2 + _last_TW_MessengerPart + _linkWebSite + _hashTagTW;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.TW_FinishSmartCell_1){
			return _first_TW_MessengerPart + score + _msg_TW_FinishSmartCell_1 + _last_TW_MessengerPart + _linkWebSite + _hashTagTW;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.TW_FinishSmartCell_2){
			return _first_TW_MessengerPart + score + _msg_TW_FinishSmartCell_2 + _last_TW_MessengerPart + _linkWebSite + _hashTagTW;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.TW_FinishMetroRush_3){
			return _first_TW_MessengerPart + score + _msg_TW_FinishMetroRush_3 + _last_TW_MessengerPart + _linkWebSite  +  _hashTagTW;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.TW_TotalHighscore_telveTraMan){
			return _first_TW_MessengerPart + score + _msg_TW_TotalHighscore + _linkWebSite + _hashTagTW;
		}if(type == scr_Enums.TYPE_MSG_SOCIAL.TW_FinishGame){
			// appName sits between " on " and the challenge line, so with the default " " only
			// spaces separate them.
			return _first_TW_MessengerPart + score + _msg_TW_FinishGame_part1 + appName + _last_TW_MessengerPart + msg_Download + _hashTagTW;
		}
		// Fallback for any type not matched above, including every FB type.
		return "telveTra Man : " + score + " " + _hashTagTW;

	}



	/// <summary>
	/// Each setter replaces the stored message for the rest of the run, since the field is static.
	/// </summary>
	public static string Msg_PacScan{
		get{ return msg_PacScan;}
		set{msg_PacScan = value;}
	}

	public static string Msg_MasterConnect{
		get{ return msg_MasterConnect;}
		set{msg_MasterConnect = value;}
	}

	public static string Msg_SmartCell{
		get{ return msg_SmartCell;}
		set{msg_SmartCell = value;}
	}

	public static string Msg_MetroRush{
		get{ return msg_MetroRush;}
		set{msg_MetroRush = value;}
	}
}
