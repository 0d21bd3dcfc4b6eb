/*
 * Handles NGUI button clicks for the title, menu, story, score, level-up and exit scenes. The
 * inspector value currentLevel picks both the setup run in Start and the handler run in OnClick,
 * and the GameObject's name or tag then picks the action. Start creates the shared static Facebook
 * and Twitter bridges when needed. It also hides, locks or unlocks buttons, often after a delay
 * using Invoke. A click either loads nextLevel, directly or behind a loading screen with a delayed
 * async load, or builds a share message from PlayerPrefs and save data and posts it. Static fields
 * keep the social objects and the Facebook player name across scene loads and across every
 * instance of this script.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using Twitter;

/// <summary>
/// Scr_ menu manager.
/// Script for each scene button. 
/// Invoke by UIButton message.
/// add script to UIButton with "GameObject.SendMessage"
/// </summary>
public class scr_MenuManager : MonoBehaviour
{
	/// <summary>
	/// Seconds StartLevel waits before it begins the async load, so an instantiated loading screen
	/// stays up at least this long (2 by default).
	/// </summary>
	public float	minTimeLoadingScreen	= 2f;
	
	/// <summary>
	/// Set per button in the inspector; it selects the Start initialisation branch and the OnClick
	/// handler.
	/// </summary>
	public scr_Enums.LIST_LEVEL currentLevel;
	/// <summary>
	/// The enum member name is passed to Application.LoadLevel as the scene name, so members must
	/// match scene names exactly. InitialisationTitleScreen overwrites it at runtime.
	/// </summary>
	public scr_Enums.LIST_LEVEL nextLevel;
	
	/// <summary>
	/// Delay in seconds before a hidden button is reactivated (OnButtonStartVisible) or a
	/// score-screen button is unlocked (OnActiveButton).
	/// </summary>
	public float			timerButtonActive;
	
	/// <summary>
	/// Optional prefab that StartLevel instantiates before the delayed load.
	/// </summary>
	public GameObject		loadingScreen;

	public GameObject		pinInputField;
	
	/// <summary>
	/// Receives the saved high score of the level this menu button represents.
	/// </summary>
	public UILabel			labelScoreLevel;
	
	/// <summary>
	/// Resolved differently per scene: from the "Panel" object on the menu, "ButtonPlay" on the
	/// title, or this object for skip and StartLevel. Menu paths that use it without resolving it
	/// rely on InitialisationMenuScreen having run in Start.
	/// </summary>
	private scr_DataManager _dataManager;
	/// <summary>
	/// Reset to false in Start; the menu and score-screen click handlers ignore level-loading and
	/// sharing clicks until something sets it true.
	/// </summary>
	private bool			_buttonUnlock;
	/// <summary>
	/// Refreshed from PlayerPrefs on every score-screen click, before any share message reads it.
	/// </summary>
	private int				_score;
	
	/// <summary>
	/// Static, so one instance is shared by every button and survives scene loads; the score
	/// screen's share button replaces it with a fresh one.
	/// </summary>
	static FacebookInteract		fbInteract;
    static PlayerInfo			player;
	/// <summary>
	/// Null until OnLoggedInCallback caches the name; while null, the share buttons log in instead
	/// of posting.
	/// </summary>
	static string				fbPlayerName;
	/// <summary>
	/// Only the presence of this PlayerPrefs key matters; it marks that the first-start Facebook
	/// post has been made.
	/// </summary>
	private static readonly string FACEBOOKCONNECT_KEY = "ConnectToFacebook";
	/// <summary>
	/// Only its presence is checked; it marks that Twitter has been used at least once.
	/// </summary>
	private static readonly string TWITTERCONNECT_KEY = "ConnectToTwitter";
	/// <summary>
	/// File name CaptureScreenshot writes to in captureScreen.
	/// </summary>
	public static string		screenshotFilename = "telvetra.png";

	GameObject					twitterPinField;
	
	static TwitterInteract		twInteract;
	
	/// <summary>
	/// Handle to a Java class whose static SendTweet method posts the tweet; static so the handle
	/// is reused across scenes.
	/// </summary>
	static AndroidJavaClass		TwitterSDK;
	
	/// <summary>
	/// Runs before any Start, so the frame cap and landscape lock apply before scene setup.
	/// </summary>
	void Awake()
	{
		Application.targetFrameRate = 60;
		
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
	
	/// <summary>
	/// Order matters: the social bridges are created first so later setup and clicks can use them,
	/// then the unlock flag is reset, then one scene branch runs, and finally skip-button setup
	/// runs for any scene.
	/// </summary>
	void Start ()
	{
		if (twInteract == null)
		{
			if (currentLevel == scr_Enums.LIST_LEVEL.scn_MenuScreen ||
				currentLevel == scr_Enums.LIST_LEVEL.scn_ScoreScreen ||
				currentLevel == scr_Enums.LIST_LEVEL.scn_LevelUpCYVEFEN ||
				currentLevel == scr_Enums.LIST_LEVEL.scn_LevelUpSIBWM)
			{
				// The calling thread must be attached to the Java VM before AndroidJavaClass is
				// created.
				AndroidJNI.AttachCurrentThread();
				TwitterSDK = new AndroidJavaClass("com.telvetra.SuperiBwaveMan.TwitterSDK");
			}
		}
		
		if (fbInteract == null)
		{
			if (currentLevel == scr_Enums.LIST_LEVEL.scn_ScoreScreen ||
				currentLevel == scr_Enums.LIST_LEVEL.scn_MenuScreen ||
				currentLevel == scr_Enums.LIST_LEVEL.scn_LevelUpCYVEFEN ||
				currentLevel == scr_Enums.LIST_LEVEL.scn_LevelUpSIBWM)
			{
	        	// HideThis becomes the visibility callback; the login callback is assigned after
	        	// Init so OnLoggedInCallback receives the login result.
	        	fbInteract = new FacebookInteract(HideThis);
	        	
		        fbInteract.Init();

				fbInteract.CustomLoginCallback = OnLoggedInCallback;
			}
		}
		
		MiniGame = "SmartCell";
			
		_buttonUnlock = false;	
		 
		if (currentLevel == scr_Enums.LIST_LEVEL.scn_TitleScreen)
		{
			InitialisationTitleScreen();
		}
	
		if (currentLevel == scr_Enums.LIST_LEVEL.scn_MenuScreen)
		{
			InitialisationMenuScreen();
		}
		
		if (currentLevel == scr_Enums.LIST_LEVEL.scn_ScoreScreen)
		{
			if(this.gameObject.name == "ButtonShareFB")
			{
				// Replaces the shared instance for the share button; OnMenuScoreScene sets the
				// login callback on it before logging in.
				fbInteract = new FacebookInteract(HideThis);
		        
				fbInteract.Init();
			}
				
			
			if(this.gameObject.name == "ButtonShareTW")
			{
			}
			
			if (this.gameObject.tag == "ButtonSendPin")
			{
			}
				
			// Score-screen buttons stay locked for timerButtonActive seconds; with 1.5, clicks in
			// the first 1.5 s are ignored.
			Invoke("OnActiveButton", timerButtonActive);
		}
		
		if (currentLevel == scr_Enums.LIST_LEVEL.scn_LevelUpCYVEFEN)
		{
			InitialisationLevelUpCYVEFEN();
		}

		if (currentLevel == scr_Enums.LIST_LEVEL.scn_LevelUpSIBWM)
		{
			InitialisationLevelUpSIBWM();
		}		
		
		// Matches any object whose name contains this substring, such as "ButtonSkip", whatever
		// the scene.
		if (name.Contains("Ski"))
		{
			InitialisationButtonSkip();
		}
	}
	
    /// <summary>
    /// Invoke target that reactivates an object hidden by the title or level-up initialisers.
    /// </summary>
    private void OnButtonStartVisible()
	{
        gameObject.SetActive(true);
    }
	
	/// <summary>
	/// Invoke target scheduled from the score-screen branch of Start.
	/// </summary>
	void OnActiveButton()
	{
		_buttonUnlock = true;
	}

	/// <summary>
	/// Received from UIButton by message; any scene value not listed here makes the click do
	/// nothing.
	/// </summary>
	void OnClick()
	{
		// Choix du menu
		switch (currentLevel)
		{
			case scr_Enums.LIST_LEVEL.scn_TitleScreen:
				OnTitleScreen();
			break;
			
			case scr_Enums.LIST_LEVEL.scn_MenuScreen:
				OnMenuScreen();
			break;
			
			case scr_Enums.LIST_LEVEL.scn_StoryPacScanScreen:
				OnPacScan();
			break;
			case scr_Enums.LIST_LEVEL.scn_StorySmartCellScreen:
				OnSmartCell();
			break;
			case scr_Enums.LIST_LEVEL.scn_StoryMasterConnectScreen:
				OnMasterConnect();
			break;
			case scr_Enums.LIST_LEVEL.scn_StoryMetroRushScreen:
				OnMetroRush();
			break;
			
			case scr_Enums.LIST_LEVEL.scn_ScoreScreen:
				OnMenuScoreScene();
			break;
			
			case scr_Enums.LIST_LEVEL.scn_LevelUpCYVEFEN:
				OnLevelUpCYVEFEN();
			break;
			
			case scr_Enums.LIST_LEVEL.scn_LevelUpSIBWM:
				OnLevelUpSIBWM();
			break;

			case scr_Enums.LIST_LEVEL.scn_ExitGame:
				ExitGame();
			break;
			case scr_Enums.LIST_LEVEL.scn_CongrateScreen:
				StartLevel();
			break;
		}
	}
	
	void OnTitleScreen()
	{
		// Convert.ToString of the enum yields the member name, such as "scn_MenuScreen", which is
		// loaded synchronously.
		Application.LoadLevel(System.Convert.ToString(nextLevel));
	}
	
	/// <summary>
	/// Without a cached Facebook name this logs in first; OnLoggedInCallback then posts through
	/// SendFacebookRightMessage because currentLevel is a level-up scene. The mail button does
	/// nothing, and any other name starts the next level behind the loading screen.
	/// </summary>
	void OnLevelUpCYVEFEN()
	{
		if (gameObject.name == "ButtonConnectFacebook")
		{
			if (fbPlayerName == null)
			{
				Debug.Log("Remy: Getting Facebook player name");
				
				fbInteract.CustomLoginCallback = OnLoggedInCallback;
				
				fbInteract.Login("email,publish_actions");
			}
			else
			{					
				SendFacebookRightMessage();
			}
		}

		else if (gameObject.name == "ButtonConnectTwitter")
		{
			string	twStatus = TwitterRightMessage();
			
			Debug.Log("Remy: Twitter message LevelUPIBWaveMan = " + twStatus);
				
			PostTweet(twStatus);
		}

		else if (gameObject.name == "ButtonConnectMail")
		{
			
		}
		
		else
        {
			StartLevel();
        }
	}
	
	/// <summary>
	/// Same flow as the other level-up handler; the posted texts differ only because
	/// TwitterRightMessage and SendFacebookRightMessage branch on currentLevel.
	/// </summary>
	void OnLevelUpSIBWM()
	{
		if (gameObject.name == "ButtonConnectFacebook")
		{
			if (fbPlayerName == null)
			{
				Debug.Log("Remy: Getting Facebook player name");
				
				fbInteract.CustomLoginCallback = OnLoggedInCallback;
				
				fbInteract.Login("email,publish_actions");
			}
			else
			{					
				SendFacebookRightMessage();
			}
		}

		else if (gameObject.name == "ButtonConnectTwitter")
		{
			string	twStatus = TwitterRightMessage();
			
			Debug.Log("Remy: Twitter message LevelUPIBWaveMan = " + twStatus);
				
			PostTweet(twStatus);
		}

		else if (gameObject.name == "ButtonConnectMail")
		{
			
		}
		
		else
        {
			StartLevel();
        }
	}
	
	/// <summary>
	/// Facebook and Twitter buttons post directly; any other button loads nextLevel only if
	/// InitialisationMenuScreen found its level unlocked.
	/// </summary>
	void OnMenuScreen()
	{
		if (gameObject.name == "ButtonConnectFacebook")
		{
			if (fbInteract == null)
			{
				fbInteract = new FacebookInteract(HideThis);
	        
				fbInteract.Init();
				
				Debug.Log("MenuScreen OnClick: Facebook Initialize");
			}
			
			// The bridge is shared, so the callback is pointed at this instance on each click; the
			// last button to set it receives the login result.
			fbInteract.CustomLoginCallback = OnLoggedInCallback;
			
			if (!fbInteract.IsLoggedIn)
            {
				Debug.Log("Remy: Login to facebook OnMenuScreen");
				
				fbInteract.Login("email,publish_actions");
			}
			else
			{
				Debug.Log("Remy: Facebook already connected and player sending message");
				
				if (fbPlayerName != null)
				{
    				// With the key present the first-start post has already happened, so the saved
    				// avatar high score is posted instead; int.Parse throws if the stored value is
    				// not an integer string.
    				if (PlayerPrefs.HasKey(FACEBOOKCONNECT_KEY))
    				{
    					string	avatarHighscore = string.Empty;
    					
    					_dataManager.LoadData(scr_Enums.SAVE_ELEMENT.avatar,
    						scr_Enums.SAVE_ATTRIBUT.highScore,
    						out avatarHighscore);
    					
    					SendFacebookStatus(scr_SocialMessenger.String_FB_Title_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_TotalHighscore_telveTraMan,
    							fbPlayerName,int.Parse(avatarHighscore)),
    						scr_SocialMessenger.String_FB_Content_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_TotalHighscore_telveTraMan,
    							fbPlayerName),
    						scr_SocialMessenger.LinkWebSite);
    				}
    				else
    				{
    					// The key is written only in OnLoggedInCallback, so this branch repeats
    					// the first-start post until a menu login callback has run.
    					SendFacebookStatus(scr_SocialMessenger.String_FB_Title_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_FirstStartGame,fbPlayerName),
    						scr_SocialMessenger.String_FB_Content_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_FirstStartGame,fbInteract.PlayerInfo.PlayerName),
    						scr_SocialMessenger.LinkWebSite);
    				}
				}
				else
				{
					// Logged in but no cached name, as after a fresh launch: logging in again lets
					// the callback fill fbPlayerName and post.
					fbInteract.Login("email,publish_actions");
				}				
            }				
		}
		
		else if (gameObject.name == "ButtonConnectTwitter")
		{	
			PostTweet(TwitterRightMessage());
		}
		
		else if (gameObject.tag == "TwitterPinButton")
		{
		}
		
		else if (_buttonUnlock)
        {
			// _buttonUnlock is true here only for levels that InitialisationMenuScreen found
			// unlocked.
			Application.LoadLevel(System.Convert.ToString(nextLevel));
        }
	}

	void OnMenuScoreScene()
	{
		// GetInt returns 0 when the key is absent, so sharing then reports a score of 0.
		_score = PlayerPrefs.GetInt("TemporaireScore");
	
		if (_buttonUnlock)
		{
			if (gameObject.name == "ButtonReplay")
			{
			}
			
			if (gameObject.name == "ButtonNext")
			{
			}
			
			// Without a cached name, the login callback posts once login finishes; otherwise the
			// message is posted immediately.
			if(gameObject.name == "ButtonShareFB")
			{
				if (PlayerPrefs.HasKey("CurrentScene"))
				{
					Debug.Log("Remy: CurrentScene = " + PlayerPrefs.GetString("CurrentScene"));
				}
				
				if (fbPlayerName == null)
				{
					Debug.Log("Remy: Getting Facebook player name");
					
					fbInteract.CustomLoginCallback = OnLoggedInCallback;
					
					fbInteract.Login("email,publish_actions");
				}
				else
				{					
					SendFacebookRightMessage();
				}
			}
			
			if(gameObject.name == "ButtonShareTW")
            {	
				PostTweet(TwitterRightMessage());
			}
			
			if(this.gameObject.name == "ButtonShareMAIL")
            {
				
			}

            // Any button whose name contains "_BackMenu" returns to the menu scene.
            if (gameObject.name.Contains("_BackMenu"))
            {
                Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_MenuScreen));
            }
		}
	}
	
	/// <summary>
	/// Picks the tweet text from currentLevel. Level-up scenes use fixed message types, and the
	/// menu alternates between first-start and high-score messages. Any other scene, in practice
	/// the score screen, reads "CurrentScene" from PlayerPrefs. Returns an empty string when
	/// nothing matches.
	/// </summary>
	private string TwitterRightMessage()
	{	string	twStatus = string.Empty;
		
		if (currentLevel == scr_Enums.LIST_LEVEL.scn_LevelUpCYVEFEN)
		{
			twStatus = scr_SocialMessenger.String_TW_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.TW_LevelUp_telveTraMan);
		}

		else if (currentLevel == scr_Enums.LIST_LEVEL.scn_LevelUpSIBWM)
		{
			// Records that Twitter has been used; the SIBWM level-up text is the same either way.
			if (!PlayerPrefs.HasKey(TWITTERCONNECT_KEY))
			{
				PlayerPrefs.SetString(TWITTERCONNECT_KEY, "KeySet");
				PlayerPrefs.Save();
			}

			twStatus = scr_SocialMessenger.String_TW_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.TW_LevelUp_SuperiBwaveMan);
		}

		else if(currentLevel == scr_Enums.LIST_LEVEL.scn_MenuScreen)
		{
			// The first menu tweet sets the key and sends the first-start text; later tweets load
			// the avatar high score, for example "1200", and post it as 1200.
			if (!PlayerPrefs.HasKey(TWITTERCONNECT_KEY))
			{	
				PlayerPrefs.SetString(TWITTERCONNECT_KEY, "KeySet");
				PlayerPrefs.Save();
				
				twStatus = scr_SocialMessenger.String_TW_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.TW_FirstStartGame);
			}
			else
			{	string	avatarHighscore = string.Empty;
				
				_dataManager.LoadData(scr_Enums.SAVE_ELEMENT.avatar,
					scr_Enums.SAVE_ATTRIBUT.highScore,
					out avatarHighscore);
			
				twStatus = scr_SocialMessenger.String_TW_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.TW_TotalHighscore_telveTraMan,int.Parse(avatarHighscore), " ");
			}
		}

        else
		{	string	currentPlayedScene = PlayerPrefs.GetString("CurrentScene");
			// Parsing ignores case, so "PacScanRookie" maps to pacScanRookie; an empty or unknown
			// string makes Enum.Parse throw.
			scr_Enums.CURRENT_SCENE_GTS	currentScene = (scr_Enums.CURRENT_SCENE_GTS)System.Enum.Parse(typeof(scr_Enums.CURRENT_SCENE_GTS),currentPlayedScene , true);
			
			switch (currentScene)
			{
				
				case scr_Enums.CURRENT_SCENE_GTS.pacScanRookie:
					twStatus = scr_SocialMessenger.String_TW_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.TW_FinishGame, _score," the Wicked Walk Test!");
				break;
				
				case scr_Enums.CURRENT_SCENE_GTS.smartCellRookie:
					twStatus = scr_SocialMessenger.String_TW_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.TW_FinishGame, _score, "GOT COVERAGE?");
				break;
				
				case scr_Enums.CURRENT_SCENE_GTS.masterConnectRookie:
					twStatus = scr_SocialMessenger.String_TW_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.TW_FinishGame, _score, "Master Connect!");
				break;
				
				
				case scr_Enums.CURRENT_SCENE_GTS.pacScanCYVEFEN:
					twStatus = scr_SocialMessenger.String_TW_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.TW_FinishGame, _score, "the Wicked Walk Test!");
				break;
				
				
				case scr_Enums.CURRENT_SCENE_GTS.smartCellCYVEFEN:
					twStatus = scr_SocialMessenger.String_TW_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.TW_FinishGame, _score, "GOT COVERAGE?");
				break;
				
				
				case scr_Enums.CURRENT_SCENE_GTS.masterConnectCYVEFEN:
					twStatus = scr_SocialMessenger.String_TW_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.TW_FinishGame, _score, "Master Connect!");
				break;
				
				
				case scr_Enums.CURRENT_SCENE_GTS.metroRushSIBWM:
					string metroRushHighScore = string.Empty;
					
					// Requires a scene object named "ScoreObject" carrying scr_DataManager; Find
					// returns null otherwise and the next line throws.
					GameObject scoreObject = GameObject.Find("ScoreObject");
					
					scr_DataManager dataManager = scoreObject.GetComponent<scr_DataManager>();
					
					dataManager.LoadData(scr_Enums.SAVE_ELEMENT.avatar,
						scr_Enums.SAVE_ATTRIBUT.highScore,
						out metroRushHighScore);
			
					// Built inline rather than through scr_SocialMessenger, inserting the saved
					// high-score string unchanged.
					twStatus = "I just conquered all levels of Super telveTra Man and reached a high score of " + metroRushHighScore + "! Download the app! bit.ly/1fzdRTO #telveTraMan";
				break;
				
				default:
					// twStatus stays empty, and callers still pass it to PostTweet.
					Debug.Log("Remy: No Match Scene");
				break;
			}		
		}
		
		return twStatus;
	}
	
	/// <summary>
	/// Facebook counterpart of TwitterRightMessage; every branch reads fbPlayerName, so callers
	/// reach it only after the name is cached. The score branch compares the raw "CurrentScene"
	/// string, so its case must match exactly.
	/// </summary>
	private void SendFacebookRightMessage()
	{
		if (currentLevel == scr_Enums.LIST_LEVEL.scn_LevelUpCYVEFEN)
		{
			SendFacebookStatus(scr_SocialMessenger.String_FB_Title_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_LevelUp_telveTraMan,fbPlayerName),
				scr_SocialMessenger.String_FB_Content_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_LevelUp_telveTraMan,fbPlayerName),
				scr_SocialMessenger.LinkWebSite);
		}

		else if (currentLevel == scr_Enums.LIST_LEVEL.scn_LevelUpSIBWM)
		{
			SendFacebookStatus(scr_SocialMessenger.String_FB_Title_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_LevelUp_SuperiBwaveMan,fbPlayerName),
				scr_SocialMessenger.String_FB_Content_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_LevelUp_SuperiBwaveMan,fbPlayerName),
				scr_SocialMessenger.LinkWebSite);
		}

		else
		{
			string	currentPlayedScene = PlayerPrefs.GetString("CurrentScene");
			
			if ( currentPlayedScene != "metroRushSIBWM")
			{
				SendFacebookStatus(scr_SocialMessenger.String_FB_Title_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_FinishGame,fbPlayerName, _score),
					scr_SocialMessenger.String_FB_Content_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_FinishGame,fbPlayerName),
					scr_SocialMessenger.LinkWebSite);
			}
			else
			{
				string metroRushHighScore = string.Empty;
			
				GameObject scoreObject = GameObject.Find("ScoreObject");
				
				scr_DataManager dataManager = scoreObject.GetComponent<scr_DataManager>();
				
				dataManager.LoadData(scr_Enums.SAVE_ELEMENT.avatar,
					scr_Enums.SAVE_ATTRIBUT.highScore,
					out metroRushHighScore);
			
				// Convert.ToInt32 returns 0 for null and throws FormatException for non-numeric
				// text.
				SendFacebookStatus(scr_SocialMessenger.String_FB_Title_SocialMessenger_MetroRush(fbPlayerName,System.Convert.ToInt32(metroRushHighScore)),
					scr_SocialMessenger.String_FB_Content_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_FinishGame,fbPlayerName),
					scr_SocialMessenger.LinkWebSite);
			}
		}	
	}
	
	/// <summary>
	/// Runs when Facebook login completes. It caches the player name, then posts the message for
	/// the scene this instance belongs to.
	/// </summary>
	void OnLoggedInCallback()
	{	 
		if (fbInteract.PlayerInfo.PlayerName != null)
		{
			fbPlayerName = fbInteract.PlayerInfo.PlayerName;		
			
			Debug.Log("(Remy) Facebook PlayerName: " + fbPlayerName);
		}
		else
		{
			Debug.Log("(Remy) Facebook Player info is null");
		}
		
		if (currentLevel == scr_Enums.LIST_LEVEL.scn_MenuScreen)
		{
			Debug.Log("Remy: Custom Callback on MenuScreen");
			
			// The key is set before posting, so the next menu login posts the high-score message
			// instead of the first-start one.
			if (!PlayerPrefs.HasKey(FACEBOOKCONNECT_KEY))
			{
				PlayerPrefs.SetInt(FACEBOOKCONNECT_KEY, 1);
				PlayerPrefs.Save();
				
				SendFacebookStatus(scr_SocialMessenger.String_FB_Title_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_FirstStartGame,fbInteract.PlayerInfo.PlayerName),
					scr_SocialMessenger.String_FB_Content_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_FirstStartGame,fbInteract.PlayerInfo.PlayerName),
					scr_SocialMessenger.LinkWebSite);
			}
			else
			{
				string	avatarHighscore = string.Empty;
				
				_dataManager.LoadData(scr_Enums.SAVE_ELEMENT.avatar,
					scr_Enums.SAVE_ATTRIBUT.highScore,
					out avatarHighscore);
				
				SendFacebookStatus(scr_SocialMessenger.String_FB_Title_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_TotalHighscore_telveTraMan,fbPlayerName,int.Parse(avatarHighscore)),
					scr_SocialMessenger.String_FB_Content_SocialMessenger(scr_Enums.TYPE_MSG_SOCIAL.FB_TotalHighscore_telveTraMan,fbPlayerName),
					scr_SocialMessenger.LinkWebSite);
			}
		}
		else if (currentLevel == scr_Enums.LIST_LEVEL.scn_ScoreScreen ||
			currentLevel == scr_Enums.LIST_LEVEL.scn_LevelUpCYVEFEN ||
			currentLevel == scr_Enums.LIST_LEVEL.scn_LevelUpSIBWM)
		{
			Debug.Log("Remy: Custom Callback on " + currentLevel);
			
			SendFacebookRightMessage();
		}
	}
	
	/// <summary>
	/// Creates the Java handle on first use when Start did not, then calls the static SendTweet
	/// method with the status text.
	/// </summary>
	public void PostTweet(string status)
	{
		if (TwitterSDK == null)
		{
			AndroidJNI.AttachCurrentThread();
			TwitterSDK = new AndroidJavaClass("com.ixvibex.telvetra.TwitterSDK");
		}
		
		if (TwitterSDK != null)
		{
			Debug.Log ("Remy: Access To TwitterPlugin Class");
			
			TwitterSDK.CallStatic("SendTweet", status);
		}
	}
	
	/// <summary>
	/// Visibility callback given to FacebookInteract; it only logs which way the flag went and
	/// pauses nothing.
	/// </summary>
	void HideThis(bool isGameShown)
	{
        Debug.Log("(Remy)Method: HideThis, Message: HideThis Launch");
        if (isGameShown)
		{
            Debug.Log("(Remy)Method: HideThis, Message: Facebook interface going!!!");
		}
        else
		{
            Debug.Log("(Remy)Method: HideThis, Message: Facebook interface showing!!!");
		}
    }
	
	void SendFacebookInvite(string message, string title)
	{	
		if (!fbInteract.IsLoggedIn)
		{
			fbInteract.Login("email,publish_actions");
		}
		
		fbInteract.SendInviteToFriends(message, title);
	}
	
	/// <summary>
	/// Requests login when not logged in, then issues the feed update in the same call.
	/// </summary>
	void SendFacebookStatus(string title, string content, string link)
	{
		if (!fbInteract.IsLoggedIn)
		{
			fbInteract.Login("email,publish_actions");
		}
		
		fbInteract.UpdateStatusFeed(title ,content, link, "");
	}
	
	/// <summary>
	/// Writes a screenshot of the current frame under screenshotFilename.
	/// </summary>
	void captureScreen()
	{
    	print ("Get Screen Shot"); 
    	Application.CaptureScreenshot(screenshotFilename);
    }

	/// <summary>
	/// Yielding the AsyncOperation keeps the coroutine alive until the scene has loaded.
	/// </summary>
	IEnumerator LoadLevel()
	{
		yield return Application.LoadLevelAsync(System.Convert.ToString(nextLevel));
	}

	/// <summary>
	/// CancelInvoke drops any other pending call, so repeated clicks that each scheduled one start
	/// the load only once.
	/// </summary>
	void StartLoadingLevel()
	{
		CancelInvoke("StartLoadingLevel");
		StartCoroutine("LoadLevel");
	}
	
	/// <summary>
	/// Shows the loading screen immediately and defers the load by minTimeLoadingScreen, so the
	/// screen stays up at least that long.
	/// </summary>
	void StartLevel()
	{		
		if(loadingScreen != null)
		{
			GameObject screen = Instantiate(loadingScreen, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
			// Placed at z -1 after instantiation.
			screen.transform.position = new Vector3(0,0,-1);
		}
		
		if (nextLevel == scr_Enums.LIST_LEVEL.scn_MetroRushSIBWM)
		{			
			string	rushAvatarHighscore = string.Empty;
					
			// Taken from this object, so the button must carry scr_DataManager; Convert.ToInt32
			// throws if the saved value is not numeric.
			_dataManager = GetComponent<scr_DataManager>();
					
			_dataManager.LoadData(scr_Enums.SAVE_ELEMENT.metroRushSIBWM,
				scr_Enums.SAVE_ATTRIBUT.highScore,
				out rushAvatarHighscore);
	
			if (System.Convert.ToInt32(rushAvatarHighscore) > 0)
			{
				nextLevel = scr_Enums.LIST_LEVEL.scn_MetroRushSIBWM;
			}
			else
			{
				nextLevel = scr_Enums.LIST_LEVEL.scn_MetroRushSIBWM;
			}
		}
	
		// With the default of 2, StartLoadingLevel fires two seconds after the click.
		Invoke("StartLoadingLevel", minTimeLoadingScreen);
	}
	
	/// <summary>
	/// Maps the "CurrentScene" value to its scene and reloads it after forcing a garbage
	/// collection. Each comparison is independent; if none matches, nothing loads.
	/// </summary>
	void ReplayLevel()
	{
		System.GC.Collect();
		
		if (PlayerPrefs.GetString("CurrentScene") == System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.pacScanRookie))
		{
			Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_PacScanRookie));
		}
		
		if (PlayerPrefs.GetString("CurrentScene") == System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.pacScanCYVEFEN))
		{
			Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_PacScanCYVEFEN));
		}	
		
		if (PlayerPrefs.GetString("CurrentScene") == System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.smartCellRookie))
		{
			Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_SmartCellRookie));
		}
		
		if (PlayerPrefs.GetString("CurrentScene") == System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.smartCellCYVEFEN))
		{
			Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_SmartCellCYVEFEN));
		}	
		
		if (PlayerPrefs.GetString("CurrentScene") == System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.masterConnectRookie))
		{
			Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_MasterConnectRookie));
		}
		
		if (PlayerPrefs.GetString("CurrentScene") == System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.masterConnectCYVEFEN))
		{
			Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_MasterConnectCYVEFEN));
		}	
		
		if (PlayerPrefs.GetString("CurrentScene") == System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.metroRushSIBWM))
		{
			Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_MetroRushSIBWM));
		}	
	}
	
    /// <summary>
    /// Hides and disables the skip button first. It reveals the button only if the story before
    /// nextLevel has already been played, then starts CheckPosGrid polling. On a first viewing it
    /// marks the story as played, so skip is offered next time.
    /// </summary>
    private void InitialisationButtonSkip()
    {
		GetComponent<Collider>().enabled = false;
		GetComponent<UIButton>().GetComponentInChildren<UISprite>().enabled = false;
		
        _dataManager = GetComponent<scr_DataManager>();
		
		if (_dataManager != null)
		{
	        if (nextLevel == scr_Enums.LIST_LEVEL.scn_PacScanRookie)
	        {
	            if (_dataManager.GetAlreadyPlayed(scr_Enums.SAVE_ELEMENT.pacScanRookie))
	            {
					GetComponent<Collider>().enabled = true;
					GetComponent<UIButton>().GetComponentInChildren<UISprite>().enabled = true;
					
					Invoke("CheckPosGrid",0.1f);
	            }
	            else
	            {
	                Debug.Log("pacScanRookie");
	                _dataManager.SetAlreadyPlayed(scr_Enums.SAVE_ELEMENT.pacScanRookie);
	            }
	        }
	
	        if (nextLevel == scr_Enums.LIST_LEVEL.scn_MasterConnectRookie)
	        {
	            if (_dataManager.GetAlreadyPlayed(scr_Enums.SAVE_ELEMENT.masterConnectRookie))
	            {
					GetComponent<Collider>().enabled = true;
					GetComponent<UIButton>().GetComponentInChildren<UISprite>().enabled = true;
					
					Invoke("CheckPosGrid",0.1f);
	            }
	            else
	            {
	                Debug.Log("masterConnectRookie");
	                _dataManager.SetAlreadyPlayed(scr_Enums.SAVE_ELEMENT.masterConnectRookie);
	            }
	        }
	
	        if (nextLevel == scr_Enums.LIST_LEVEL.scn_SmartCellRookie)
	        {
	            if (_dataManager.GetAlreadyPlayed(scr_Enums.SAVE_ELEMENT.smartCellRookie))
	            {
					GetComponent<Collider>().enabled = true;
					GetComponent<UIButton>().GetComponentInChildren<UISprite>().enabled = true;
					
					Invoke("CheckPosGrid",0.1f);
	            }
	            else
	            {
	                Debug.Log("smartCellRookie");
	                _dataManager.SetAlreadyPlayed(scr_Enums.SAVE_ELEMENT.smartCellRookie);
	            }
			}
			
			if (nextLevel == scr_Enums.LIST_LEVEL.scn_MetroRushSIBWM)
	        {
	            if (_dataManager.GetAlreadyPlayed(scr_Enums.SAVE_ELEMENT.metroRushSIBWM))
	            {
					GetComponent<Collider>().enabled = true;
					GetComponent<UIButton>().GetComponentInChildren<UISprite>().enabled = true;
					
					Invoke("CheckPosGrid",0.1f);
	            }
	            else
	            {
	                Debug.Log("metroRushSIBWM");
	                _dataManager.SetAlreadyPlayed(scr_Enums.SAVE_ELEMENT.metroRushSIBWM);
	            }
	        }
		}
		else
		{
			Debug.LogWarning("DataManger Not init in button Skip");
			
			// The data manager may not be ready yet, so setup retries every 0.1 s until it is
			// found.
			Invoke("InitialisationButtonSkip",0.1f);
		}
    }
	
	/// <summary>
	/// Derives a save-element name from this button's name and tests it against each SAVE_ELEMENT
	/// name with Contains; the first match wins. An unlocked level unlocks the button and appends
	/// its high score to the label. The Facebook and Twitter buttons are unlocked unconditionally.
	/// </summary>
	void InitialisationMenuScreen()
	{
		if (labelScoreLevel == null)
			 labelScoreLevel = new UILabel();
		
		// init label
		labelScoreLevel.text = string.Empty;
	
		string levelScore = string.Empty;
		// Requires a scene object named "Panel" with scr_DataManager; the later menu clicks reuse
		// this reference.
		_dataManager = GameObject.Find("Panel").GetComponent<scr_DataManager>();
		
		string levelName = LevelNameOnXML();
		
		// Contains tests whether the derived name is a substring of the enum name; "pacScanRookie"
		// matches pacScanRookie exactly.
		if (System.Convert.ToString(scr_Enums.SAVE_ELEMENT.pacScanRookie).Contains(levelName))
		{
			if (_dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.pacScanRookie))
			{
				_buttonUnlock = true;
				
				levelScore = string.Empty;
				_dataManager.LoadData(scr_Enums.SAVE_ELEMENT.pacScanRookie,
					scr_Enums.SAVE_ATTRIBUT.highScore,
					out levelScore);
				
				labelScoreLevel.text+=levelScore;
			}
		}
		
		else if (System.Convert.ToString(scr_Enums.SAVE_ELEMENT.pacScanCYVEFEN).Contains(levelName))
		{
			if (_dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.pacScanCYVEFEN))
			{
				_buttonUnlock = true;
				
				levelScore = string.Empty;
				_dataManager.LoadData(scr_Enums.SAVE_ELEMENT.pacScanCYVEFEN,
					scr_Enums.SAVE_ATTRIBUT.highScore,
					out levelScore);
				
				labelScoreLevel.text+=levelScore;
			}
		}
		
		else if (System.Convert.ToString(scr_Enums.SAVE_ELEMENT.smartCellRookie).Contains(levelName))
		{
			if (_dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.smartCellRookie))
			{
				_buttonUnlock = true;
				
				levelScore = string.Empty;
				_dataManager.LoadData(scr_Enums.SAVE_ELEMENT.smartCellRookie,
					scr_Enums.SAVE_ATTRIBUT.highScore,
					out levelScore);
				
				labelScoreLevel.text+=levelScore;
			}
		}
		
		else if (System.Convert.ToString(scr_Enums.SAVE_ELEMENT.smartCellCYVEFEN).Contains(levelName))
		{
			if (_dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.smartCellCYVEFEN))
			{
				_buttonUnlock = true;
				
				levelScore = string.Empty;
				_dataManager.LoadData(scr_Enums.SAVE_ELEMENT.smartCellCYVEFEN,
					scr_Enums.SAVE_ATTRIBUT.highScore,
					out levelScore);
				
				labelScoreLevel.text+=levelScore;
			}
		}
		
		else if (System.Convert.ToString(scr_Enums.SAVE_ELEMENT.masterConnectRookie).Contains(levelName))
		{
			if (_dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.masterConnectRookie))
			{
				_buttonUnlock = true;
				
				levelScore = string.Empty;
				_dataManager.LoadData(scr_Enums.SAVE_ELEMENT.masterConnectRookie,
					scr_Enums.SAVE_ATTRIBUT.highScore,
					out levelScore);
				
				labelScoreLevel.text+=levelScore;
			}
		}
		
		else if (System.Convert.ToString(scr_Enums.SAVE_ELEMENT.masterConnectCYVEFEN).Contains(levelName))
		{
			if (_dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.masterConnectCYVEFEN))
			{
				_buttonUnlock = true;
				
				levelScore = string.Empty;
				_dataManager.LoadData(scr_Enums.SAVE_ELEMENT.masterConnectCYVEFEN,
					scr_Enums.SAVE_ATTRIBUT.highScore,
					out levelScore);
				
				labelScoreLevel.text+=levelScore;
			}
		}
		else if (System.Convert.ToString(scr_Enums.SAVE_ELEMENT.metroRushSIBWM).Contains(levelName))
		{
			if (_dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.metroRushSIBWM))
			{
				_buttonUnlock = true;
				
				levelScore = string.Empty;
				_dataManager.LoadData(scr_Enums.SAVE_ELEMENT.metroRushSIBWM,
					scr_Enums.SAVE_ATTRIBUT.highScore,
					out levelScore);
				
				labelScoreLevel.text+=levelScore;
			}
		}
		
		// The social buttons need no unlocked level, so they are always clickable on the menu.
		if (gameObject.name == "ButtonConnectFacebook")
		{
			Debug.Log("Remy: Has Facebook Key");
			
			if (gameObject.name == "ButtonConnectFacebook")
			{
				Debug.Log("Remy: Facebook not connected!!!!!!!!!!!!!!!!!!");
				
				_buttonUnlock = true;
			}
		}
		
		if (gameObject.name == "ButtonConnectTwitter")
        {
			if(this.gameObject.name == "ButtonConnectTwitter")
			{
				_buttonUnlock = true;
			}
        }
	}

	/// <summary>
	/// Hides the start button for timerButtonActive seconds, then routes by save state: no save or
	/// a version mismatch creates a new save and goes to the first story, otherwise to the menu.
	/// </summary>
	void InitialisationTitleScreen()
	{
		// Requires an object named "ButtonPlay" carrying scr_DataManager.
		_dataManager = GameObject.Find("ButtonPlay").GetComponent<scr_DataManager>();
		_dataManager.GetDataSaveVersion();

		gameObject.SetActive(false);
        Invoke("OnButtonStartVisible", timerButtonActive);
		
		// A save with an outdated version number is recreated, which resets progress.
		if (!_dataManager.SaveFileExist() || _dataManager.VersionDataSave != _dataManager.GetDataSaveVersion())
		{
			_dataManager.CreateSaveGame();
			
			Debug.Log("Title screen: creation SaveGame");
			
			nextLevel = scr_Enums.LIST_LEVEL.scn_StoryPacScanScreen;
		}
		else
		{
			Debug.Log("Title screen: saveFile Existe");
			nextLevel = scr_Enums.LIST_LEVEL.scn_MenuScreen;
		}
	}
	
	// sort name of level end to save file
	private string LevelNameOnXML()
	{
		// For "Button_Pac_Scan_Rookie": dropping six characters gives "_Pac_Scan_Rookie", removing
		// underscores gives "PacScanRookie", and lowercasing the first letter gives
		// "pacScanRookie". Names of six or fewer characters make Remove throw.
		string nameTemp = name.Remove(0,6);
		nameTemp = nameTemp.Replace("_", "");
		
		string firstLetter = nameTemp.Remove(1).ToLower();
		
		string levelName = nameTemp.Remove(0,1);
		levelName = firstLetter + levelName;
		
		return levelName;
	}

	private string MiniGame {
		get;
		set;
	}

	/// <summary>
	/// Hides every button at start. The back-menu button reappears only on a repeat visit; the
	/// first visit records the flag and leaves it hidden. All other buttons reappear after
	/// timerButtonActive.
	/// </summary>
	private void InitialisationLevelUpCYVEFEN()
	{
		gameObject.SetActive(false);
		
		if (name.Contains("_BackMenu"))
        {
            if (GetComponent<scr_DataManager>().GetAlreadyLevelUpCYVEFEN())
            {
				Invoke("OnButtonStartVisible", timerButtonActive);
            }
            else
            {
                GetComponent<scr_DataManager>().SetAlreadyLevelUpCYVEFEN();
            }
        }
		else
		{
        	Invoke("OnButtonStartVisible", timerButtonActive);
		}
	}

	/// <summary>
	/// Same as the CYVEFEN version, using the SIBWM level-up flag.
	/// </summary>
	private void InitialisationLevelUpSIBWM()
	{
		gameObject.SetActive(false);
		
		if (name.Contains("_BackMenu"))
        {
            if (GetComponent<scr_DataManager>().GetAlreadyLevelUpSIBWM())
            {
				Invoke("OnButtonStartVisible", timerButtonActive);
            }
            else
            {
                GetComponent<scr_DataManager>().SetAlreadyLevelUpSIBWM();
            }
        }
		else
		{
        	Invoke("OnButtonStartVisible", timerButtonActive);
		}		
	}
	
	/// <summary>
	/// Matches substrings, so "ButtonNo" returns to the menu and "ButtonYes" quits;
	/// Application.Quit has no effect in the editor.
	/// </summary>
	private void ExitGame()
	{
		if (name.Contains("tonNo"))
		{
			Application.LoadLevel("scn_MenuScreen");
		}
		
		if (name.Contains("tonYes"))
		{
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Jumps the story grid to a fixed x while keeping its y and z; requires an object named
	/// "GridStory".
	/// </summary>
	private void SkipStory()
	{
		GameObject	gridStory = GameObject.Find("GridStory");
		
		// -9.684277 lies below the -7.32 threshold in CheckPosGrid, so the skip button hides
		// itself on the next poll.
		gridStory.transform.position = new Vector3(-9.684277f,gridStory.transform.position.y,gridStory.transform.position.z);
	}

	/// <summary>
	/// The four story handlers share this pattern: a skip button jumps the story, and any other
	/// button starts the level.
	/// </summary>
	void OnPacScan()
	{
		if (name.Contains("Ski"))
		{
			SkipStory();
		}
		else
		{
			StartLevel();
		}
	}

	void OnMasterConnect()
	{
		if (name.Contains("Ski"))
		{
			SkipStory();
		}
		else
		{
			StartLevel();
		}
	}
	
	void OnSmartCell()
	{
		if (name.Contains("Ski"))
		{
			SkipStory();
		}
		else
		{
			StartLevel();
		}
	}
	
	void OnMetroRush()
	{
		if (name.Contains("Ski"))
		{
			SkipStory();
		}
		else
		{
			StartLevel();
		}
	}
	
	/// <summary>
	/// Polls every 0.1 s for as long as the object lives. The button is shown while the grid's x is
	/// at or above -7.32 and hidden below it; for example, x = -8 hides it and x = -5 shows it.
	/// </summary>
	void CheckPosGrid()
	{	
		GameObject	gridStory = GameObject.Find("GridStory");
		
		// lock button if this button under minimum limite
		if (gridStory.transform.position.x < -7.32f)
		{
			GetComponent<Collider>().enabled = false;
			GetComponentInChildren<UISprite>().enabled = false;
		}
		
		if(gridStory.transform.position.x >= -7.32f)
		{
			GetComponent<Collider>().enabled = true;
			GetComponentInChildren<UISprite>().enabled = true;
		}
		
		Invoke("CheckPosGrid",0.1f);
	}
}
