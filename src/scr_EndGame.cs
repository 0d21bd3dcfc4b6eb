using UnityEngine;

/// <summary>
/// End-of-game panel. The managers spawn it hidden at start and call ActivateGUI with the result.
/// </summary>
public class scr_EndGame : MonoBehaviour {
	
	//panneau caché jusqu'à la fin de partie
	public GameObject panelEndGame;
	
	//image de l'avatar, content ou triste
	public UISprite spriteAvatar;
	
	// Awake runs inside Instantiate, so the panel is hidden before any ActivateGUI.
	void Awake(){
		panelEndGame.SetActive(false);
	}
	
	/// <summary>
	/// Shows the panel with the avatar of the tier, sad on a loss, named as on the score screen
	/// (e.g. tex_ScoreAvatarRookie and tex_ScoreAvatarRookie_Sad).
	/// </summary>
	public void ActivateGUI(bool win, scr_Enums.TYPE_AVATAR_MENU difficulty){
		string nameAvatar = "Rookie";
		if(difficulty == scr_Enums.TYPE_AVATAR_MENU.telveTraMan) nameAvatar = "Man";
		if(difficulty == scr_Enums.TYPE_AVATAR_MENU.superiBwaveMan) nameAvatar = "Super";
		
		spriteAvatar.spriteName = "tex_ScoreAvatar" + nameAvatar + (win ? "" : "_Sad");
		panelEndGame.SetActive(true);
	}
}
