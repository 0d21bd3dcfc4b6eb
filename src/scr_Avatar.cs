using UnityEngine;

//script gérant l'avatar du Pac Scan
public class scr_Avatar : MonoBehaviour {
	public enum DIRECTION_SPRITE{//facing direction du sprite
		Up,
		Down, 
		Left,
		Rigth, 
		UpLeft, 
		UpRigth,
		DownLeft,
		DownRigth
	};
	
	/// <summary>
	/// scr_Ennemis.TYPE_ENNEMI shifted by one: scr_DeplacementEnnemis casts its index + 1.
	/// </summary>
	public enum TYPE_ENNEMI{
		none,
		SecurityGuard,
		OldWoman,
		Stewardess
	};
	
	#region Variables internes à la classe
	
	//manager de la scene
	scr_ManagerPacScan _managerPS;
	
	//script gérant les sprites facing camera de l'avatar
	scr_AnimationPS _animationSprite;
	
	//moteur de déplacement
	scr_AvatarMotor _motor;
	
	//ennemi qui stoppe l'avatar et son type
	scr_Ennemis _ennemiSpeakWithMe;
	TYPE_ENNEMI _typeEnnemiSpeakWithMe;
	
	//l'avatar est stoppé par un ennemi
	bool _touchEnnemi;
	
	//boolean pour savoir si la scene est ok pour l'avatar
	bool _sceneOK;
	
	//vecteur de mouvement et orientation du sprite
	Vector3 _directionMove;
	DIRECTION_SPRITE _directionSprite;
	
	#endregion
	
	#region Methodes monos
	
	// Awake runs inside Instantiate, so the scanner knows the avatar before any scan.
	void Awake () {
		_animationSprite = GetComponentInChildren<scr_AnimationPS>();
		_motor = GetComponent<scr_AvatarMotor>();
		GetComponentInChildren<scr_ScannerAvatar>().Avatar = this;
	}
	
	void Update () {
		if(_touchEnnemi){
			//l'avatar parle avec l'ennemi qui le stoppe
			switch(_typeEnnemiSpeakWithMe){
				case TYPE_ENNEMI.SecurityGuard : UpdateAnimation(scr_Enums.TYPE_ANIMATION_PS.speakWithGuard, "speakWithGuard"); break;
				case TYPE_ENNEMI.OldWoman : UpdateAnimation(scr_Enums.TYPE_ANIMATION_PS.speakWithOldW, "speakWithOldW"); break;
				case TYPE_ENNEMI.Stewardess : UpdateAnimation(scr_Enums.TYPE_ANIMATION_PS.speakWithStew, "speakWithStew"); break;
			}
		}else if(_sceneOK && _motor.Speed > 0 && _directionMove != Vector3.zero){
			//walk dans le sens du mouvement
			if(_directionSprite == DIRECTION_SPRITE.Down){
				UpdateAnimation(scr_Enums.TYPE_ANIMATION_PS.walkFront, "walkFront");
			}else if(_directionSprite == DIRECTION_SPRITE.Up){
				UpdateAnimation(scr_Enums.TYPE_ANIMATION_PS.walkBack, "walkBack");
			}else{
				UpdateAnimation(scr_Enums.TYPE_ANIMATION_PS.walkLeftRight, "walkLeftRight");
			}
		}else{
			UpdateAnimation(scr_Enums.TYPE_ANIMATION_PS.idleFront, "idleFront");
		}
	}
	#endregion
	
	#region Methodes
	
	//l'animation ne change (et ne repart au debut) que si elle est differente
	void UpdateAnimation(scr_Enums.TYPE_ANIMATION_PS type, string animationName){
		if(_animationSprite.TypeAnimation != type){
			_animationSprite.ChangeAnimationSprite(animationName);
		}
	}
	
	//methode changeant le sens d'orientation du sprite par rapport au vecteur de mouvement
	public void ChangeOritentationSprite(){
		// The sprite is mirrored to look left for every direction except the three Right ones.
		bool lookAtLeft = _directionSprite != DIRECTION_SPRITE.Rigth && _directionSprite != DIRECTION_SPRITE.UpRigth && _directionSprite != DIRECTION_SPRITE.DownRigth;
		if(_animationSprite.SpriteLookAtLeft != lookAtLeft){
			_animationSprite.SpriteLookAtLeft = lookAtLeft;
		}
	}
	#endregion
	
	#region Accessors & Mutators
	public scr_ManagerPacScan ManagerPS { get{ return _managerPS; } set{ _managerPS = value; } }
	
	public bool SceneOK { get{ return _sceneOK; } set{ _sceneOK = value; } }
	
	public bool TouchEnnemi { get{ return _touchEnnemi; } set{ _touchEnnemi = value; } }
	
	public scr_Ennemis EnnemiSpeakWithMe { get{ return _ennemiSpeakWithMe; } set{ _ennemiSpeakWithMe = value; } }
	
	public TYPE_ENNEMI TypeEnnemiSpeakWithMe { get{ return _typeEnnemiSpeakWithMe; } set{ _typeEnnemiSpeakWithMe = value; } }
	
	public Vector3 DirectionMove { get{ return _directionMove; } set{ _directionMove = value; } }
	
	public DIRECTION_SPRITE DirectionSprite { get{ return _directionSprite; } set{ _directionSprite = value; } }
	
	public scr_AnimationPS AnimationSprite { get{ return _animationSprite; } }
	#endregion
}
