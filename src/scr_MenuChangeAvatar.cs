/*
 * Drives an avatar-selection menu whose current choice is kept as a string in PlayerPrefs under
 * "TypeAvatarMenu". The up and down handlers cycle that value through three avatars in opposite
 * directions and swap the avatar and caption sprites. After each change, AfficheIconeLevel
 * recomputes which of the four level buttons are open and stores the result in the _isUnlock
 * flags, and AfficheScore fills the score labels from dataManager. The OnLevel handlers read those
 * flags and the same PlayerPrefs key to pick a scene, so a button press only works after
 * AfficheIconeLevel has run for the current avatar.
 */
using UnityEngine;
using System;
using System.Text;
using System.Xml.Serialization;

public class scr_MenuChangeAvatar : MonoBehaviour
{
	#region variable
	/// <summary>
	/// Supplies high scores through LoadData and unlock state through GetLevelUnlocked; it is used
	/// on every refresh, so it must be assigned before Start runs.
	/// </summary>
	public scr_DataManager dataManager;
	public UISprite	spriteAvatar;
	public UISprite	spriteTexteAvatar;
	public UILabel	labelScorePacScan;
	public UILabel	labalScoreMasterConnect;
	public UILabel	labelScoreSmartCell;
	public UILabel	labelScoreMetroRush;
	public UILabel	labelScoreTotal;
	/// <summary>
	/// Each button's clickability comes from the Collider on its parent transform, which
	/// AfficheIconeLevel switches on and off separately from the sprite's own enabled state.
	/// </summary>
	public UISprite buttonPacScan;
	public UISprite buttonMasterConnect;
	public UISprite buttonSmartCell;
	public UISprite buttonMetroRush;

	/// <summary>
	/// Written only by AfficheIconeLevel, which resets all four to false on every refresh, and read
	/// by the matching OnLevel handler as its gate.
	/// </summary>
	bool 	_isUnlock_PS;
	bool	_isUnlock_MC;
	bool	_isUnlock_SC;
	bool	_isUnlock_MR;
	#endregion

	#region functions
	
	/// <summary>
	/// Always opens on the rookie avatar and overwrites any value stored earlier. The key is
	/// written before the two refresh calls because both of them read it.
	/// </summary>
	void Start(){
		spriteAvatar.spriteName			= "tex_MenuAvatarRookie";
		spriteTexteAvatar.spriteName	= "tex_TextRookie";
		PlayerPrefs.SetString("TypeAvatarMenu", Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraRookie));
		AfficheIconeLevel();
		AfficheScore();
	}
	
	/// <summary>
	/// Cycles rookie to man to super to rookie. The else-if chain matters: with separate ifs, the
	/// value just written would match the next test and advance again in the same call. If the
	/// stored string matches none of the three, nothing changes here, and the refresh below leaves
	/// every level button locked.
	/// </summary>
	public void OnFlecheUp(){
		if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraRookie)){
			PlayerPrefs.SetString("TypeAvatarMenu", Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraMan));
			spriteAvatar.spriteName			= "tex_MenuAvatarMan";
			spriteTexteAvatar.spriteName	= "tex_TextMan";
		}else if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraMan)){
			PlayerPrefs.SetString("TypeAvatarMenu", Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.superiBwaveMan));
			spriteAvatar.spriteName			= "tex_MenuAvatarSuper";
			spriteTexteAvatar.spriteName	= "tex_TextSuper";
		}else if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.superiBwaveMan)){
			PlayerPrefs.SetString("TypeAvatarMenu", Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraRookie));
			spriteAvatar.spriteName			= "tex_MenuAvatarRookie";
			spriteTexteAvatar.spriteName	= "tex_TextRookie";
		}
		Debug.Log("Menu Flech : " + PlayerPrefs.GetString("TypeAvatarMenu"));
		AfficheIconeLevel();
		AfficheScore();
	}

	/// <summary>
	/// Same cycle in reverse: rookie to super to man to rookie, refreshing buttons and scores
	/// afterwards.
	/// </summary>
	public void OnFlecheDown(){
		if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraRookie)){
			PlayerPrefs.SetString("TypeAvatarMenu", Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.superiBwaveMan));
			spriteAvatar.spriteName			= "tex_MenuAvatarSuper";
			spriteTexteAvatar.spriteName	= "tex_TextSuper";
		}else if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.superiBwaveMan)){
			PlayerPrefs.SetString("TypeAvatarMenu", Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraMan));
			spriteAvatar.spriteName			= "tex_MenuAvatarMan";
			spriteTexteAvatar.spriteName	= "tex_TextMan";
		}else if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraMan)){
			PlayerPrefs.SetString("TypeAvatarMenu", Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraRookie));
			spriteAvatar.spriteName			= "tex_MenuAvatarRookie";
			spriteTexteAvatar.spriteName	= "tex_TextRookie";
		}
		Debug.Log("Menu Flech : " + PlayerPrefs.GetString("TypeAvatarMenu"));
		AfficheIconeLevel();
		AfficheScore();
	}

	/// <summary>
	/// Does nothing unless AfficheIconeLevel unlocked PacScan. Rookie loads the story scene, man
	/// loads the CYVEFEN scene, and super only logs a warning. Scene names come from enum member
	/// names via Convert.ToString, so each name must match a scene in the build.
	/// </summary>
	public void OnLevelPacScan(){
		if(_isUnlock_PS == true){
			if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraRookie)){
				Application.LoadLevel(Convert.ToString(scr_Enums.LIST_LEVEL.scn_StoryPacScanScreen));
			}
			if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraMan)){
				Application.LoadLevel(Convert.ToString(scr_Enums.LIST_LEVEL.scn_PacScanCYVEFEN));
			}
			if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.superiBwaveMan)){
				Debug.LogWarning("Menu : Pas de Scene pour cela");
			}
		}
	}

	/// <summary>
	/// Same pattern as OnLevelPacScan, using the MasterConnect flag and scenes.
	/// </summary>
	public void OnLevelMasterConnect(){
		if(_isUnlock_MC == true){
			if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraRookie)){
				Application.LoadLevel(Convert.ToString(scr_Enums.LIST_LEVEL.scn_StoryMasterConnectScreen));
			}
			if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraMan)){
				Application.LoadLevel(Convert.ToString(scr_Enums.LIST_LEVEL.scn_MasterConnectCYVEFEN));
			}
			if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.superiBwaveMan)){
				Debug.LogWarning("Menu : Pas de Scene pour cela");
			}
		}
	}
	
	/// <summary>
	/// Same pattern as OnLevelPacScan, using the SmartCell flag and scenes.
	/// </summary>
	public void OnLevelSmartCell(){
		if(_isUnlock_SC == true){
			if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraRookie)){
				Application.LoadLevel(Convert.ToString(scr_Enums.LIST_LEVEL.scn_StorySmartCellScreen));
			}
			if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraMan)){
				Application.LoadLevel(Convert.ToString(scr_Enums.LIST_LEVEL.scn_SmartCellCYVEFEN));
			}
			if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.superiBwaveMan)){
				Debug.LogWarning("Menu : Pas de Scene pour cela");
			}
		}
	}

	/// <summary>
	/// The reverse of the other three: only the super avatar loads a scene here, while rookie and
	/// man just log a warning.
	/// </summary>
	public void OnLevelMetroRush(){
		if(_isUnlock_MR == true){
			if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraRookie)){
				Debug.LogWarning("Menu : Pas de Scene pour cela");
			}
			if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraMan)){
				Debug.LogWarning("Menu : Pas de Scene pour cela");
			}
			if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.superiBwaveMan)){
				Application.LoadLevel(Convert.ToString(scr_Enums.LIST_LEVEL.scn_StoryMetroRushScreen));
			}
		}
	}

	/// <summary>
	/// Resets the four game labels to "0" first, then overwrites only those for the current avatar.
	/// A label the avatar doesn't use keeps "0", and it is also hidden through enabled. The same
	/// out variable is reused for each LoadData call.
	/// </summary>
	void AfficheScore(){
		string scoreInString = string.Empty;

		labelScorePacScan.text		= "0";
		labalScoreMasterConnect.text = "0";
		labelScoreSmartCell.text	= "0";
		labelScoreMetroRush.text	= "0";

		if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraRookie)){
			dataManager.LoadData(scr_Enums.SAVE_ELEMENT.pacScanRookie,		scr_Enums.SAVE_ATTRIBUT.highScore, out scoreInString);
			labelScorePacScan.text = scoreInString;
			dataManager.LoadData(scr_Enums.SAVE_ELEMENT.masterConnectRookie,scr_Enums.SAVE_ATTRIBUT.highScore, out scoreInString);
			labalScoreMasterConnect.text = scoreInString;
			dataManager.LoadData(scr_Enums.SAVE_ELEMENT.smartCellRookie,	scr_Enums.SAVE_ATTRIBUT.highScore, out scoreInString);
			labelScoreSmartCell.text = scoreInString;
			// Rookie and man show the three PacScan, MasterConnect and SmartCell scores and hide
			// MetroRush; the super branch below does the opposite.
			labelScorePacScan.enabled		= true;
			labalScoreMasterConnect.enabled = true;
			labelScoreSmartCell.enabled		= true;
			labelScoreMetroRush.enabled		= false;
		}
		if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraMan)){
			dataManager.LoadData(scr_Enums.SAVE_ELEMENT.pacScanCYVEFEN,		scr_Enums.SAVE_ATTRIBUT.highScore, out scoreInString);
			labelScorePacScan.text = scoreInString;
			dataManager.LoadData(scr_Enums.SAVE_ELEMENT.masterConnectCYVEFEN,	scr_Enums.SAVE_ATTRIBUT.highScore, out scoreInString);
			labalScoreMasterConnect.text = scoreInString;
			dataManager.LoadData(scr_Enums.SAVE_ELEMENT.smartCellCYVEFEN,		scr_Enums.SAVE_ATTRIBUT.highScore, out scoreInString);
			labelScoreSmartCell.text = scoreInString;
			labelScorePacScan.enabled		= true;
			labalScoreMasterConnect.enabled = true;
			labelScoreSmartCell.enabled		= true;
			labelScoreMetroRush.enabled		= false;
		}
		if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.superiBwaveMan)){
			dataManager.LoadData(scr_Enums.SAVE_ELEMENT.metroRushSIBWM,		scr_Enums.SAVE_ATTRIBUT.highScore, out scoreInString);
			labelScoreMetroRush.text = scoreInString;
			labelScorePacScan.enabled		= false;
			labalScoreMasterConnect.enabled = false;
			labelScoreSmartCell.enabled		= false;
			labelScoreMetroRush.enabled		= true;
		}

		// The total is read from the avatar element whatever the selection, so it does not change
		// when the avatar is cycled unless the stored data changes.
		string scoreTotal = string.Empty;
		dataManager.LoadData(scr_Enums.SAVE_ELEMENT.avatar,		scr_Enums.SAVE_ATTRIBUT.highScore, out scoreTotal);
		labelScoreTotal.text = scoreTotal;
	}

	/// <summary>
	/// First puts every button into the locked state: lock sprite, parent collider off, sprite
	/// hidden and flag false. Then it unlocks per avatar. Resetting first stops a button opened for
	/// the previous avatar from staying clickable after a switch.
	/// </summary>
	void AfficheIconeLevel(){
		buttonPacScan.spriteName		= "tex_LockLevel";
		buttonMasterConnect.spriteName	= "tex_LockLevel";
		buttonSmartCell.spriteName		= "tex_LockLevel";
		buttonMetroRush.spriteName		= "tex_LockLevel";
		
		// With its parent collider off, the button object cannot take clicks, so the OnLevel
		// handlers are never reached for a locked level.
		buttonPacScan.transform.parent.GetComponent<Collider>().enabled		= false;
		buttonMasterConnect.transform.parent.GetComponent<Collider>().enabled 	= false;
		buttonSmartCell.transform.parent.GetComponent<Collider>().enabled 	= false;
		buttonMetroRush.transform.parent.GetComponent<Collider>().enabled 	= false;
		buttonPacScan.enabled		= false;
		buttonMasterConnect.enabled	= false;
		buttonSmartCell.enabled		= false;
		buttonMetroRush.enabled		= false;

		_isUnlock_PS = false;
		_isUnlock_MC = false;
		_isUnlock_SC = false;
		_isUnlock_MR = false;

		// For rookie, PacScan is opened without asking dataManager. MasterConnect and SmartCell
		// depend on GetLevelUnlocked. All three sprites are then shown, with any still-locked one
		// keeping the lock sprite.
		if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraRookie)){
			_isUnlock_PS = true;
			buttonPacScan.spriteName = "tex_PS_Unlock";
			buttonPacScan.transform.parent.GetComponent<Collider>().enabled = true;
			if(dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.masterConnectRookie) == true){
				_isUnlock_MC = true;
				buttonMasterConnect.spriteName = "tex_MC_Unlock";
				buttonMasterConnect.transform.parent.GetComponent<Collider>().enabled = true;
			}
			if(dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.smartCellRookie) == true){
				_isUnlock_SC = true;
				buttonSmartCell.spriteName = "tex_SC_Unlock";
				buttonSmartCell.transform.parent.GetComponent<Collider>().enabled = true;
			}
			
			buttonPacScan.enabled		= true;
			buttonMasterConnect.enabled	= true;
			buttonSmartCell.enabled		= true;
		}
		// For man, all three levels depend on GetLevelUnlocked with the CYVEFEN elements. The
		// three sprites are shown either way, and MetroRush stays hidden.
		if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.telveTraMan)){
			if(dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.pacScanCYVEFEN) == true){
				_isUnlock_PS = true;
				buttonPacScan.spriteName = "tex_PS_Unlock";
				buttonPacScan.transform.parent.GetComponent<Collider>().enabled = true;
			}
			if(dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.masterConnectCYVEFEN) == true){
				_isUnlock_MC = true;
				buttonMasterConnect.spriteName = "tex_MC_Unlock";
				buttonMasterConnect.transform.parent.GetComponent<Collider>().enabled = true;
			}
			if(dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.smartCellCYVEFEN) == true){
				_isUnlock_SC = true;
				buttonSmartCell.spriteName = "tex_SC_Unlock";
				buttonSmartCell.transform.parent.GetComponent<Collider>().enabled = true;
			}
			
			buttonPacScan.enabled		= true;
			buttonMasterConnect.enabled	= true;
			buttonSmartCell.enabled		= true;
		}
		// For super, only the MetroRush button is shown, unlocked if dataManager reports
		// metroRushSIBWM as open; the other three stay hidden and disabled.
		if(PlayerPrefs.GetString("TypeAvatarMenu") == Convert.ToString(scr_Enums.TYPE_AVATAR_MENU.superiBwaveMan)){
			if(dataManager.GetLevelUnlocked(scr_Enums.SAVE_ELEMENT.metroRushSIBWM) == true){
				_isUnlock_MR = true;
				buttonMetroRush.spriteName = "tex_MR_Unlock";
				buttonMetroRush.transform.parent.GetComponent<Collider>().enabled = true;
			}
			
			buttonMetroRush.enabled	= true;
		}
		
	}
	#endregion
}
