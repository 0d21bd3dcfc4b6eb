/*
 * Runs the end-of-level score screen. On wake it hides the next button, picks the title, message
 * and avatar sprites from the "CurrentScene" player pref, and polls for the "ScoreObject" data
 * manager. When that is ready, InitDataManager reads the level's stored high score, saves the new
 * score from "TemporaireScore", plays win or lose music, unlocks the following level and moves
 * both display counters from -1 to 0. That change lets Update count both labels up by eighteen per
 * frame, or jump straight to the final values after PassIncrScoreLevel is called once the
 * half-second skip delay has passed. Button handlers replay, advance or return to the menu, and
 * static helpers turn a time into a score.
 */
using UnityEngine;

public class scr_Score : MonoBehaviour {

	public UILabel labelScorePlayer;
	public UILabel labelScoreLoaded;
	public UILabel labelScoreTotal;
	public UISprite spriteNewScore;
	public UISprite spriteNewScoreTotal;
	public UISprite spriteAvatar;
	public UISprite spriteTexteAvatar;
	public UISprite spriteTitleScore;
	public UISprite spriteMsgSocial;
	public UIButton buttonPassScore;
	public AudioClip musicWin;
	public AudioClip musicLose;

	/// <summary>
	/// Stays null until InitDataManager finds the "ScoreObject" component, and Update does nothing
	/// while it is null.
	/// </summary>
	private scr_DataManager _dataManager;
	/// <summary>
	/// Holds the current level's stored high score as text, read before the new score is saved over
	/// it.
	/// </summary>
	private string  _scoreLoaded = "0";
	/// <summary>
	/// Targets of the two count-ups: the previous level high score and the score just played.
	/// </summary>
	private int _scoreOld;
	private int _scoreNew;
	/// <summary>
	/// Counters shown in the labels during the count-up. The value -1 means not ready and keeps
	/// Update idle; InitDataManager sets both to 0 as its last step, so counting starts only after
	/// every target and unlock has been set.
	/// </summary>
	private int _currentNbOldScore = -1;
	private int _currentNbNewScore = -1;
	private int _previousHighScoreGame;
	private bool _iconeOnScreen;
	/// <summary>
	/// Set once the new-score counter has reached its target, and on every frame after a skip.
	/// </summary>
	private bool _canAfficheIconeNewHighScoreGame;
	/// <summary>
	/// Set by PassIncrScoreLevel; from then on Update writes the final values instead of counting.
	/// </summary>
	private bool _passIncrScore;
	public float delayAfficheHighScore = 1.0f;
	/// <summary>
	/// Stays false for the first 0.5 seconds after Awake, so a skip request in that window is
	/// ignored.
	/// </summary>
	private bool _activePassScore;
	/// <summary>
	/// Set when the following level is, or has just become, reachable; OnNextLevel does nothing
	/// while it is false.
	/// </summary>
	private bool _nextLevelUnlock;
	GameObject buttonNext;

	void Awake(){
		// The button must exist in the scene at wake-up, since it is hidden here and shown again
		// only by the unlock checks in InitDataManager.
		buttonNext = GameObject.Find("ButtonNext");
		buttonNext.SetActive(false);
		// ChangeNameLevel runs before ChangeSpriteAvatarScore because the latter overwrites the
		// message sprite with the try-again one on a low score; swapping them would lose that
		// override.
		ChangeNameLevel();
		ChangeSpriteAvatarScore();
		InitDataManager();
		// Arms the skip after half a second through ActivePasseScore.
		Invoke("ActivePasseScore", 0.5f);
	}

	void Update(){
		if(_dataManager != null && _currentNbNewScore != -1 && _currentNbOldScore != -1){
			// Eighteen IncrScore calls move each counter up by as much as 18 per frame, so a new
			// score of 100 is reached on the sixth frame (5 × 18 = 90, then 10 more).
			if(!_passIncrScore){
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
				IncrScore();
			}else{
				// After a skip the labels show the targets directly, on every frame.
				labelScoreLoaded.text = System.Convert.ToString(_scoreOld);
				labelScorePlayer.text = System.Convert.ToString(_scoreNew);
				_canAfficheIconeNewHighScoreGame = true;
			}
		}
	}

	public void ActivePasseScore(){
		_activePassScore = true;
	}

	/// <summary>
	/// Turns a skip request into an immediate jump to the final values, but only once
	/// ActivePasseScore has run.
	/// </summary>
	public void PassIncrScoreLevel(){
		if(_activePassScore){
			_passIncrScore = true;
		}
	}

	/// <summary>
	/// Moves each counter one step toward its target. Because the counters start at 0, a target of
	/// 0 or below is never counted toward: with a new score of -5 the label stays at 0 and the flag
	/// is set on the first call.
	/// </summary>
	void IncrScore(){
		if(_currentNbNewScore < _scoreNew){
			_currentNbNewScore ++;
		}else{
			_canAfficheIconeNewHighScoreGame = true;
		}

		if(_currentNbOldScore < _scoreOld ){
			_currentNbOldScore ++;
		}

		labelScoreLoaded.text = System.Convert.ToString(_currentNbOldScore);
		labelScorePlayer.text = System.Convert.ToString(_currentNbNewScore);
	}

	void InitDataManager(){
		_dataManager = GameObject.Find("ScoreObject").GetComponent<scr_DataManager>();
		
		// Retries every 0.1 seconds while the data manager is missing or its PathComplete still
		// reads "&&&", so the rest of this method runs only once that data is ready.
		if(_dataManager == null || _dataManager.PathComplete == "&&&"){
			Invoke("InitDataManager", 0.1f);
		}else{
			CancelInvoke("InitDataManager");
			string str = string.Empty;

			// Reads the game-wide high score stored under the avatar element before this level's
			// score is saved.
			_dataManager.LoadData(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.highScore
			                      , out str);
			_previousHighScoreGame = System.Convert.ToInt32(str); 
			
			// Reading the old high score before SaveScore makes the "loaded" label show the best
			// of earlier runs, not a value that may already include this run.
			_dataManager.LoadData(FindElement(PlayerPrefs.GetString("CurrentScene")), scr_Enums.SAVE_ATTRIBUT.highScore
			                      , out _scoreLoaded);
			_scoreOld = System.Convert.ToInt32(_scoreLoaded);
			_scoreNew = PlayerPrefs.GetInt("TemporaireScore");
			_dataManager.SaveScore(FindElement(PlayerPrefs.GetString("CurrentScene")),_scoreNew);
			// Shows the total high score after delayAfficheHighScore seconds, by which time
			// SaveScore has already run.
			Invoke("AfficheHightScore", delayAfficheHighScore);

			// A score of 0 or below plays the lose clip, and any positive score plays the win
			// clip.
			if(_scoreNew <= 0){
				GetComponent<AudioSource>().clip = musicLose;
				GetComponent<AudioSource>().Play();
			}else{
				GetComponent<AudioSource>().clip = musicWin;
				GetComponent<AudioSource>().Play();
			}

			// Each block handles one step of the chain pacScanRookie, masterConnectRookie,
			// smartCellRookie, pacScanCYVEFEN, masterConnectCYVEFEN, smartCellCYVEFEN,
			// metroRushSIBWM. The next button shows if the following level is already unlocked, or
			// if this run scored above 0, in which case that level's unlock flag is written as
			// "true". A score of 0 with the next level still locked keeps the button hidden.
			if(PlayerPrefs.GetString("CurrentScene") == "pacScanRookie"){
				if(_dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.masterConnectRookie)){
					buttonNext.SetActive(true);
					_nextLevelUnlock = true;
				}else{
					if(_scoreNew > 0){
						_dataManager.WriteData(scr_Enums.SAVE_ELEMENT.masterConnectRookie,scr_Enums.SAVE_ATTRIBUT.unlock
						                       , "true");
						buttonNext.SetActive(true);
						_nextLevelUnlock = true;
					}else{
						buttonNext.SetActive(false);
					}
				}	
			}

			if(PlayerPrefs.GetString("CurrentScene") == "masterConnectRookie"){
				if(_dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.smartCellRookie)){
					buttonNext.SetActive(true);
					_nextLevelUnlock = true;
				}else{
					if(_scoreNew > 0){
						_dataManager.WriteData(scr_Enums.SAVE_ELEMENT.smartCellRookie,scr_Enums.SAVE_ATTRIBUT.unlock
						                       , "true");
						buttonNext.SetActive(true);
						_nextLevelUnlock = true;
					}else{
						buttonNext.SetActive(false);
					}
				}	
			}

			if(PlayerPrefs.GetString("CurrentScene") == "smartCellRookie"){
				if(_dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.pacScanCYVEFEN)){
					buttonNext.SetActive(true);
					_nextLevelUnlock = true;
				}else{
					if(_scoreNew > 0){
						_dataManager.WriteData(scr_Enums.SAVE_ELEMENT.pacScanCYVEFEN,scr_Enums.SAVE_ATTRIBUT.unlock
						                       , "true");
						buttonNext.SetActive(true);
						_nextLevelUnlock = true;
					}else{
						buttonNext.SetActive(false);
					}
				}	
			}

			if(PlayerPrefs.GetString("CurrentScene") == "pacScanCYVEFEN"){
				if(_dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.masterConnectCYVEFEN)){
					buttonNext.SetActive(true);
					_nextLevelUnlock = true;
				}else{
					if(_scoreNew > 0){
						_dataManager.WriteData(scr_Enums.SAVE_ELEMENT.masterConnectCYVEFEN,scr_Enums.SAVE_ATTRIBUT.unlock
						                       , "true");
						buttonNext.SetActive(true);
						_nextLevelUnlock = true;
					}else{
						buttonNext.SetActive(false);
					}
				}	
			}

			if(PlayerPrefs.GetString("CurrentScene") == "masterConnectCYVEFEN"){
				if(_dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.smartCellCYVEFEN)){
					buttonNext.SetActive(true);
					_nextLevelUnlock = true;
				}else{
					if(_scoreNew > 0){
						_dataManager.WriteData(scr_Enums.SAVE_ELEMENT.smartCellCYVEFEN,scr_Enums.SAVE_ATTRIBUT.unlock
						                       , "true");
						buttonNext.SetActive(true);
						_nextLevelUnlock = true;
					}else{
						buttonNext.SetActive(false);
					}
				}	
			}

			if(PlayerPrefs.GetString("CurrentScene") == "smartCellCYVEFEN"){
				if(_dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.metroRushSIBWM)){
					buttonNext.SetActive(true);
					_nextLevelUnlock = true;
				}else{
					if(_scoreNew > 0){
						_dataManager.WriteData(scr_Enums.SAVE_ELEMENT.metroRushSIBWM,scr_Enums.SAVE_ATTRIBUT.unlock
						                       , "true");
						buttonNext.SetActive(true);
						_nextLevelUnlock = true;
					}else{
						buttonNext.SetActive(false);
					}
				}	
			}

			// The last level has no following level to unlock, so the button leads on if either
			// the stored high score, read after SaveScore above, or this run's score is positive.
			if(PlayerPrefs.GetString("CurrentScene") == "metroRushSIBWM"){
				string s = string.Empty;
				_dataManager.LoadData(scr_Enums.SAVE_ELEMENT.metroRushSIBWM, scr_Enums.SAVE_ATTRIBUT.highScore, out s);
				if(System.Convert.ToInt32(s) > 0 || _scoreNew > 0){
					buttonNext.SetActive(true);
					_nextLevelUnlock = true;
				}else{
					buttonNext.SetActive(false);
				}
			}
			// Setting the counters last starts the count-up in Update, after all targets are in
			// place.
			_currentNbNewScore = 0;
			_currentNbOldScore = 0;
		}
	}

	/// <summary>
	/// Picks the avatar set by scene name: names containing "ookie" first, then "SIBWM", otherwise
	/// the third set. A "TemporaireScore" of 1 or less gives the sad avatar and the try-again
	/// message.
	/// </summary>
	void ChangeSpriteAvatarScore(){
		if(PlayerPrefs.GetString("CurrentScene").Contains("ookie")){
			if(PlayerPrefs.GetInt("TemporaireScore") <= 1){
				spriteAvatar.spriteName = "tex_ScoreAvatarRookie_Sad";
				spriteMsgSocial.spriteName = "tex_MsgTryAgain";
			}else{
				spriteAvatar.spriteName = "tex_ScoreAvatarRookie";
			}
			spriteTexteAvatar.spriteName = "tex_TextRookie";
		}else if(PlayerPrefs.GetString("CurrentScene").Contains("SIBWM")){
			if(PlayerPrefs.GetInt("TemporaireScore") <= 1){
				spriteAvatar.spriteName = "tex_ScoreAvatarSuper_Sad";
				spriteMsgSocial.spriteName = "tex_MsgTryAgain";
			}else{
				spriteAvatar.spriteName = "tex_ScoreAvatarSuper";
			}spriteTexteAvatar.spriteName = "tex_TextSuper";
		}else{
			if(PlayerPrefs.GetInt("TemporaireScore") <= 1){
				spriteAvatar.spriteName = "tex_ScoreAvatarMan_Sad";
				spriteMsgSocial.spriteName = "tex_MsgTryAgain";
			}else{
				spriteAvatar.spriteName = "tex_ScoreAvatarMan";
			}spriteTexteAvatar.spriteName = "tex_TextMan";
		}
	}

	/// <summary>
	/// Puts the game-wide high score stored under the avatar element into the total label, using
	/// the stored text as it is.
	/// </summary>
	void AfficheHightScore(){
		CancelInvoke("AfficheHightScore");
		int highScoreGame = 0;
		string hsgStr = string.Empty;

		_dataManager.LoadData(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.highScore, out hsgStr);
		highScoreGame = System.Convert.ToInt32(hsgStr); 
		labelScoreTotal.text = hsgStr;
	}

	/// <summary>
	/// The four checks are independent ifs, so a scene name containing two of the substrings gets
	/// the sprites of the later check, and a name with none keeps the sprites set in the scene.
	/// </summary>
	void ChangeNameLevel(){
		if(PlayerPrefs.GetString("CurrentScene").Contains("pacScan")){
			spriteTitleScore.spriteName = "tex_TitrePacScan";
			spriteMsgSocial.spriteName = "tex_MsgPacScan";
		}if(PlayerPrefs.GetString("CurrentScene").Contains("smartCell")){
			spriteTitleScore.spriteName = "tex_TitreSmartCell";
			spriteMsgSocial.spriteName = "tex_MsgSmartCell";
		}if(PlayerPrefs.GetString("CurrentScene").Contains("masterConnect")){
			spriteTitleScore.spriteName = "tex_TitreMasterConnect";
			spriteMsgSocial.spriteName = "tex_MsgMasterConnect";
		}if(PlayerPrefs.GetString("CurrentScene").Contains("metroRush")){
			spriteTitleScore.spriteName = "tex_TitreMetroRush";
			spriteMsgSocial.spriteName = "tex_MsgMetroRush";
		}
	}

	public void OnMenuScreen(){
		// Scene names come from the enum member names through Convert.ToString.
		Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_MenuScreen));
	}
	
	public void OnReplayLevel(){
		// Compares the current scene name with each CURRENT_SCENE_GTS member name and loads the
		// matching LIST_LEVEL scene; a name with no match loads nothing.
		System.GC.Collect();
		if(PlayerPrefs.GetString("CurrentScene") == 
		   System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.pacScanRookie)){
			Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_PacScanRookie));
		}if(PlayerPrefs.GetString("CurrentScene") ==
		   System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.pacScanCYVEFEN)){
			Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_PacScanCYVEFEN));
		}
		
		if(PlayerPrefs.GetString("CurrentScene") ==
		   System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.smartCellRookie)){
			Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_SmartCellRookie));
		}if(PlayerPrefs.GetString("CurrentScene") ==
		   System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.smartCellCYVEFEN)){
			Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_SmartCellCYVEFEN));
		}
		
		if(PlayerPrefs.GetString("CurrentScene") ==
		   System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.masterConnectRookie)){
			Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_MasterConnectRookie));
		}if(PlayerPrefs.GetString("CurrentScene") ==
		   System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.masterConnectCYVEFEN)){
			Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_MasterConnectCYVEFEN));
		}
		
		if(PlayerPrefs.GetString("CurrentScene") ==
		   System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.metroRushSIBWM)){
			Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_MetroRushSIBWM));
		}
	}

	public void OnNextLevel(){
		// Ignored until InitDataManager has set _nextLevelUnlock. The last level leads to the
		// congratulation scene, and every other level loads the scene named by the "NextScene"
		// player pref.
		if(_nextLevelUnlock){
			if(PlayerPrefs.GetString("CurrentScene") == 
			   System.Convert.ToString(scr_Enums.CURRENT_SCENE_GTS.metroRushSIBWM)){
				Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_CongrateScreen));
			}else{
				Application.LoadLevel(PlayerPrefs.GetString("NextScene"));
			}
		}
	}

	/// <summary>
	/// Maps a scene name to its save element by comparing it with enum member names. pacScanRookie
	/// has no test of its own and is reached as the fallback, as is any unknown name.
	/// </summary>
	scr_Enums.SAVE_ELEMENT FindElement(string str){
		if(str == System.Convert.ToString(scr_Enums.SAVE_ELEMENT.pacScanCYVEFEN)){
			return scr_Enums.SAVE_ELEMENT.pacScanCYVEFEN;
		}if(str == System.Convert.ToString(scr_Enums.SAVE_ELEMENT.masterConnectRookie)){
			return scr_Enums.SAVE_ELEMENT.masterConnectRookie;
		}if(str == System.Convert.ToString(scr_Enums.SAVE_ELEMENT.masterConnectCYVEFEN)){
			return scr_Enums.SAVE_ELEMENT.masterConnectCYVEFEN;
		}if(str == System.Convert.ToString(scr_Enums.SAVE_ELEMENT.metroRushSIBWM)){
			return scr_Enums.SAVE_ELEMENT.metroRushSIBWM;
		}if(str == System.Convert.ToString(scr_Enums.SAVE_ELEMENT.smartCellRookie)){
			return scr_Enums.SAVE_ELEMENT.smartCellRookie;
		}if(str == System.Convert.ToString(scr_Enums.SAVE_ELEMENT.smartCellCYVEFEN)){
			return scr_Enums.SAVE_ELEMENT.smartCellCYVEFEN;
		}
		return scr_Enums.SAVE_ELEMENT.pacScanRookie;
	}

	/// <summary>
	/// Each score helper adds a base to time times a factor, and the int cast truncates toward
	/// zero. Here 12.5 gives 100 + (int)62.5 = 162, and -1.5 gives 100 + (int)-7.5 = 93.
	/// </summary>
	public static int CalculeScorePacScan(float time){
		int res = 0;
		
		res += 100;
		res += (int)(time * 5.0f);
		
		return res;
	}

	
	/// <summary>
	/// With factor 7, a time of 10 gives 100 + 70 = 170.
	/// </summary>
	public static int CalculeScoreMasterConnect(float time){
		int res = 0;
		
		res += 100;
		res += (int)(time * 7.0f);
		
		return res;
	}
	
	
	/// <summary>
	/// With factor 2, a time of 10.9 gives 100 + (int)21.8 = 121.
	/// </summary>
	public static int CalculeScoreSmartCell(float time){
		int res = 0;
		
		res += 100;
		res += (int)(time * 2.0f);
		
		return res;
	}
	
	
	/// <summary>
	/// With factor 3, a time of 20 gives 100 + 60 = 160.
	/// </summary>
	public static int CalculeScoreMetroRush(float time){
		int res = 0;
		
		res += 100;
		res += (int)(time * 3.0f);
		
		return res;
	}

	/// <summary>
	/// With base 1000 and factor 100, a time of 2.5 gives 1000 + 250 = 1250.
	/// </summary>
	public static int CalculeScore(float time){
		int res = 0;
		
		res += 1000;
		res += (int)(time * 100.0f);
		
		return res;
	}

}
