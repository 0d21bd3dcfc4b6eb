using UnityEngine;

//script gérant les ennemis
public class scr_Ennemis : MonoBehaviour {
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
    //type d'ennemi disponible
	public enum TYPE_ENNEMI{
		/// <summary>
		/// The integer values are used in StopAvatar with a +1 offset into scr_Avatar.TYPE_ENNEMI,
		/// so the order must stay aligned.
		/// </summary>
		SecurityGuard,
		OldWoman,
		Stewardess
	};
	
	
	
	#region Variables internes à la classe
	

	//type d'ennemi
	public TYPE_ENNEMI typeEnnemi; 
	
	#region Variable AI
	
	//temps d'animation de stop en second
	public float timeAnimationStopAvatar;
	
	//temps pour animation lost avatar
	public float timeAnimationLostAvatar;
	
	//vitesse autorisée en walk par navMeshAgent
	public float movementSpeedWalk;
	
	//vitesse de run
	public float movementSpeedRun;
	
	//distance d'atteinte de l'avatar
	public float distanceTouchAvatar;
	//distance de detection impact trigger
	public float distanceDetectionAvatar;
	
	//distance en cas de valeur small pour la stewardess
	public float distanceSmallStewardess;
	
	#endregion
	
	//sound for sript
	public AudioClip sndSpeakWhitAvatar;
	
	public AudioClip sndGuardLostAvatar;
	
	public AudioClip sndGuardRun;
	
	public AudioClip sndStewadessHello;
	
	#region Référence Classe
	
	//script gérant l'avatar
	scr_Avatar _avatar;
	
	//script gérant les sprites facing camera de l'AI
	scr_AnimationPS _animationSprite;
	
	//camera
	Transform _transformCamera;
	
	#endregion
	
	#region Point Déplacement
	
	//position de depart
	Vector3 _startPoint;
	
	//position lorsque l'avatar est perdu de vue par l'ennemi
	Vector3 _pointLostAvatar;
	
	#region Boolean pour detection
	
	//attribut pour le trigger AvatarDetection servira à activetr si l'ennemi s arrete instanztement en Touche avatar
	bool _touchAvatar;
	
	//booleen d'activation de recherche de Detection
	bool _detectionAvatarActive;
	
	//booleen pour savoir si l'ennemi est statique
	bool _isStatic;
	
		//attribut pour l'agentDetection
		//l'avatar a été détecté
		bool _avatarDetected;
		
		//perdu point de vue, ca servira à ce que lennemi retourn au dernier point
		bool _avatarLost;
	#endregion
	
	//attribut pour savoir si le sprite voit le gameobjecteseen
	bool _seeDonuts;
	
	//boolean pour savoir si la scene est ok pour l'ennemi
	bool _sceneOK;
	#endregion
	//origin orientation du sprite
	DIRECTION_SPRITE _directionSprite;
	
	#endregion
	#region Methodes monos
	
	//methode appelée au start du script
	void Start () {
		_avatarLost = false;
		_avatarDetected = false;
		_pointLostAvatar =Vector3.zero;
		_detectionAvatarActive = true;
		// The start point is waypoint 0, which matches the patrol starting toward waypoint 1.
		if(GetComponentInChildren<scr_DeplacementEnnemis>().path != null)_startPoint = GetComponentInChildren<scr_DeplacementEnnemis>().path.tabWayPoint[0].transform.position;
		else _startPoint = this.transform.position;
		
		// The camera may come up after Start; until then the reference stays null.
		GameObject goCamera = GameObject.FindGameObjectWithTag("MainCamera");
		_transformCamera = goCamera != null ? goCamera.transform : null;//camera est referencée
		
		//on initialise des elements indispensables
		InitAvatar();
		
		//on transfere les reférence par sous methode
		GetComponent<scr_DeplacementEnnemis>().Ennemis = GetComponent<scr_Ennemis>();
		// scr_DeplacementEnnemis.Start reads Ennemis.TypeEnnemi, so the reference must be set here
		// before that Start runs.
		GetComponent<scr_DetectionAvatar>().Ennemis = GetComponent<scr_Ennemis>();
		
		if(TypeEnnemi == TYPE_ENNEMI.OldWoman){
			// The old woman detects the avatar only by distance in UpdateOldWoman, not through the
			// trigger.
			GetComponent<scr_DetectionAvatar>().enabled = false;
		}
		//on transforme le collider en trigger
		GetComponent<SphereCollider>().isTrigger = true;
		//et on lui attribut un radius
		GetComponent<SphereCollider>().radius = this.distanceDetectionAvatar;
		
		//on recupere le script animationSprite
		_animationSprite = GetComponentInChildren<scr_AnimationPS>();
		// The sprite component is found first, because ChangeOritentationSprite and the SceneOK
		// setter use it.
		_animationSprite.ChangeAnimationSprite("idle");//on lance l'idle
		
	
	}
	//methode appelée pour dessiner le gizmo dans l'inspector
	void OnDrawGizmos() {
		// The sphere shows the trigger radius given to the SphereCollider in Start.
		Color gizmoColor = Color.red;
		gizmoColor.a = 0.4f;
		Gizmos.color = gizmoColor;
		Gizmos.DrawSphere (transform.position, distanceDetectionAvatar);
		
	}
	#endregion
	#region Methodes Private de la class
	
	//methode recherchant la reference du player
	void InitAvatar(){
		//tableau d'objets aves avatar
		GameObject[] tabPlayers = GameObject.FindGameObjectsWithTag("Player");
		//on cherche avatar par sa balise sinon on relance le methode au bout de 0.1 secondes
		foreach(GameObject goPlayer in tabPlayers){
			// When several Player objects have scr_Avatar, the last one found wins.
			if(goPlayer.GetComponent<scr_Avatar>() != null) Avatar = goPlayer.GetComponent<scr_Avatar>();
		}
		if(Avatar == null ){
			// The search retries every 0.1 seconds until an avatar exists.
			Invoke("InitAvatar",0.1f);
		}
	}
	
	#endregion
	#region Methodes Public de la class
	//methode changeant le sens d'orientation du sprite par rapport au vecteur de mouvement
	public void ChangeOritentationSprite(){
		//update rotation
		if(_directionSprite != scr_Ennemis.DIRECTION_SPRITE.Rigth && _directionSprite != scr_Ennemis.DIRECTION_SPRITE.UpRigth && _directionSprite != scr_Ennemis.DIRECTION_SPRITE.DownRigth){
			// The sprite is mirrored to look left for every direction except the three Right ones.
			// The flag is written only when it changes.
			if(!_animationSprite.SpriteLookAtLeft){
				_animationSprite.SpriteLookAtLeft = true;
			}
		}else{
			if(_animationSprite.SpriteLookAtLeft){
				_animationSprite.SpriteLookAtLeft = false;
			}
		}
	}

	#endregion
	#region Accessors & Mutators
	//accesseur et mutateur de l'attribut booleen _detectionAvatarActive
	public bool DetectionAvatarActive {
		get {
			return _detectionAvatarActive;
		}
		set {
			_detectionAvatarActive = value;
			// The detector component's enabled state follows this value on every assignment.
			GetComponent<scr_DetectionAvatar>().enabled = _detectionAvatarActive;
		}
	}
	//accesseur et mutateur de l'attribut _startpoint
	public Vector3 StartPoint {
		get {
			return _startPoint;
		}
		set {
			_startPoint = value;
		}
	}
	//accesseur et mutateur del'attribut _touch avatar
	public bool TouchAvatar {
		get {
			return _touchAvatar;
		}
		set {
			_touchAvatar = value;
		}
	}
	//accesseur et mutateur du movementSpeedWalk
	public float MovementSpeedWalk {
		get {
			return movementSpeedWalk;
		}
		set {
			// Negative speeds are ignored. A valid value is also pushed to the agent at once.
			if(value >=0){//on evite toutes les vitesses inf à 0
				movementSpeedWalk = value;
				GetComponent<NavMeshAgent>().speed = value;
			}
		}
	}
	//accesseur du time lost Avatar en float
	public float TimeAnimationLostAvatar {
		get {
			return timeAnimationLostAvatar;
		}
	}
	//accesseur time stop avatar en float
	public float TimeAnimationStopAvatar {
		get {
			return timeAnimationStopAvatar;
		}
	}
	//accesseur et mutateur du booleen statis
	public bool IsStatic {
		get {
			return _isStatic;
		}
		set {
			_isStatic = value;
		}
	}
	//accesseur et mutateur de la direction sprite
	public DIRECTION_SPRITE DirectionSprite {
		get {
			return _directionSprite;
		}
		set {
			_directionSprite = value;
		}
	}
	//accesseur et mutateur de la camera
	public Transform TransformCamera {
		get {
			return _transformCamera;
		}
		set {
			_transformCamera = value;
		}
	}
	//accesseur et mutateur de l'attribut _avatarDetetcted
	public bool AvatarDetected {
		get {
			return _avatarDetected;
		}
		set {
			_avatarDetected = value;
		}
	}
	//accesseur et mutateur de l'attribut _avatarLost
	public bool AvatarLost {
		get {
			return _avatarLost;
		}
		set {
			_avatarLost = value;
		}
	}
	//accesseur et mutateur de l'attribut PointLostAvatar
	public Vector3 PointLostAvatar {
		get {
			return _pointLostAvatar;
		}
		set {
			_pointLostAvatar = value;
		}
	}
	//accesseur de type d'ennemi
	public TYPE_ENNEMI TypeEnnemi {
		get {
			return typeEnnemi;
			
		}
	}
	//accesseur et mutateur de la distance d'atteinte
	public float DistanceTouchAvatar {
		get {
			return distanceTouchAvatar;
		}
		set {
			distanceTouchAvatar = value;
		}
	}
	//accesseur et mutateur de l'attribut avatar
	public scr_Avatar Avatar {
		get {
			return this._avatar;
		}
		set {
			_avatar = value;
		}
	}
	//accesseur et mutateur de la vitesse _run
	public float MovementSpeedRun {
		get {
			return movementSpeedRun;
		}
		set {
			movementSpeedRun = value;
		}
	}
	//accesseur et mutateur de l'attribut sprite mainSprite
	public scr_AnimationPS AnimationSprite {
		get {
			return _animationSprite;
		}
		set {
			_animationSprite = value;
		}
	}
	//accesseur et mutateur de l'attribut scene ok
	public bool SceneOK {
		get {
			return _sceneOK;
		}
		set {
			_sceneOK = value;
			// The footstep sound follows the value. This needs _animationSprite, which Start
			// assigns.
			_animationSprite.GetComponent<scr_SoundFootStepPS>().PlaySound = _sceneOK;
		}
	}
	#endregion
}
