using UnityEngine;

//script de déplacement pour le IENNemis
[RequireComponent(typeof(UnityEngine.NavMeshAgent))]
public class scr_DeplacementEnnemis : MonoBehaviour {

	//liste des sens de déplacement dans le chemin 
	public enum SENS_PATROUILLE{
		ClockWise,
		AntiClockWise
	};
	
	#region Variable interne à la classe
	
	#region Variables publics
	//classe du chemin
	public scr_Path path = null;
	
	//sens du déplacement par défaut
	public SENS_PATROUILLE sensPatrouille;
	
	//distance du point pour changer le waypoint à rejoindre
	public float distanceTouchWayPoint;
	
	//boolean pour savoir si l'objet doit tourner automatiquement ou non
	public bool rotationObjectInMove;
	#endregion
	
	#region Variables Privées
	
	//classe de l'ennemi
	scr_Ennemis _ennemis;
	
	//script gérant les sprites facing camera de l'AI
	scr_AnimationPS _animationSprite = null;
	
	//point de destination
	Vector3  _currentPosToGo;
	
	//position du player quand il est trouvé, utiliser pour aller au dernier point connu par l'agent quand le joueur se cache
	Vector3 _posJumpInAvatar;
	
	//classe de déplacement NAvMEsh
	NavMeshAgent _navMesh;
	
	//permet de savoir si on est arrivé au dernier point de guet
	bool _isInLastPoint;
	
	//permet de savoir si l'ennemi peut changer de point de destination
	bool _canChangeWaypointDestination;
	
	//booleen pour savoir si la stewardess est en animation jump ou non
	bool _StewardessJump;
	
	//booleen pour savoir si la stewardess a perdu he signal de l'avatar
	bool _avatarMissing;

	//valeur du point precedent
	int _compteurPrecedent;
	
	//compteur pour aller à l'avant dernier point et faire un demi tour
	int _compteur;
	
	//nombre de frame avant de calculer la direction dans laquelle il va
	int _nbFrameCalculateDirection = 5;
	
	//nombre de frame en cour avant de calculer la direction
	int _nbFrameCurrentCalculateDirection;
	
	//date de la derniere frame OU l'avatar a ete vu en derniere position en cours
	float _lastTimeLostAvatar;
	
	//nombre aleatoire pour permetter aux avatars de se rappeller que ils ne sont pas arrivés
	float _rndRappelAvatarSpeakWithOther;
	
	//vitesse de deplacement avant le coffee stop, servira à reprendre le deplacement au meme endroit
	float _saveSpeedBeforCoffeeStop;
	
	#endregion
	
	#endregion

	

	#region Methodes monos

	//methode appelée au start du script
	void Start () {
		//donne un laps de temps avant le prochain appel d'un cycle thread à l'avatar
		_rndRappelAvatarSpeakWithOther = Random.Range(0.05f, 0.15f);

		//A faux touch par defaut
		_avatarMissing = false;
		
		//A faux Stewardess jump par defaut
		_StewardessJump = false;

		//On ne peut pas changer pour aller au point suivant au start
		_canChangeWaypointDestination = false;

		//iniatilise valeur de variable pour sauvegarder la nav speed si le user drink son coffee pour reprendre à la bonne vitesse
		_saveSpeedBeforCoffeeStop = -1f;

		//initialise la nav
		InitNavigation();
	}


	//unity update appelée à un nombre de fois constant (physics)
	void FixedUpdate () {
		//scene OK
		if(_ennemis.SceneOK){
			//si le jeu est fini, on stop
			if(_ennemis.Avatar == null || !_ennemis.Avatar.ManagerPS.GameFinish){
				//si ennemin a un avatar different de null
				if(_ennemis.Avatar != null){
					//si le user drink son coffee, on dit à l'agent de stopper son déplacement sinon, on le lance pour continuer son trajet
					if(_ennemis.Avatar.AnimationSprite.TypeAnimation == scr_Enums.TYPE_ANIMATION_PS.drinkCoffee){
						
						//si précédenet état n est pas à -1 (on lui sauvegarde la derniere vitesse)
						if(_saveSpeedBeforCoffeeStop == -1){
							// -1 means no speed is saved. The speed is saved only on the first
							// coffee frame, so later frames, when the speed is already 0, don't
							// overwrite it with 0.
							_saveSpeedBeforCoffeeStop = _navMesh.speed;
							_navMesh.speed = 0;
						}
					}else{
						//sinon, si nav speed à 0 et une vitesse sauvegardée au coffee stop
						if(_navMesh.speed == 0 && _saveSpeedBeforCoffeeStop != -1){
							//on lui tranfere l'ancienne vitesse
							_navMesh.speed = _saveSpeedBeforCoffeeStop;
							// Reset to -1 so the next coffee stop saves the speed again.
							_saveSpeedBeforCoffeeStop = -1f;
						}
					
						//si l'ennemi tourche l'avatar alors qu'il n'avait pas detecté l'avatar
						if(_ennemis.Avatar.TouchEnnemi && !_ennemis.TouchAvatar){
							//si un autre agent appelle l'agent en cours(detectionAvatardActive)
							if(_ennemis.DetectionAvatarActive && !_ennemis.IsStatic){
								// This agent was called by another one. It stops, and IsStatic
								// keeps this block from running again until AvatarSpeakWithOther
								// clears it near the start point.
								_navMesh.speed = 0;
								//l'ennemi suite au cri d'un autre ennemi
								_ennemis.IsStatic= true;
								
								//lui indiques de retourner à son point de depart
								_currentPosToGo = _ennemis.StartPoint;
								
								//sa detation n'est plus opérationnelle
								_ennemis.DetectionAvatarActive = false;
								_ennemis.AvatarDetected = false;
								// This call re-invokes itself until the agent is back at its start
								// point.
								AvatarSpeakWithOther();
								
								//on anime les l'agent avec une animation idle
								UpdateAnimationIdle();
							}
						}else{
							//si l'ennemi en cours est un Security Guard
							if(Ennemis.TypeEnnemi == scr_Ennemis.TYPE_ENNEMI.SecurityGuard){
								// The three type checks are separate ifs, and each agent matches
								// one type.
								UpdateSecurityGuard();
							}
							//si l'ennemi en cours est un OldWoman
							if(Ennemis.TypeEnnemi == scr_Ennemis.TYPE_ENNEMI.OldWoman){
								UpdateOldWoman();
							}
							//si l'ennemi en cours est une Stewardess
							if(Ennemis.TypeEnnemi == scr_Ennemis.TYPE_ENNEMI.Stewardess){
								UpdateStewardess();
							};
						}
						// The sprite direction is refreshed on every non-coffee frame, whatever
						// the enemy type.
						CalculateDirection();
					}
				}
			}else{
				//an anime l'agent en idle si le jeu est fini (pour stopper au cas ou l'animation de démarre pour le game over)
				UpdateAnimationIdle();
				//on stop la sound
				_ennemis.AnimationSprite.GetComponent<scr_SoundFootStepPS>().PlaySound = false;
				//on enleve toutes destination
				_navMesh.SetDestination(transform.position);
				//la navspeed à 0
				_navMesh.speed = 0;
				
				
			}
		}
	}
	#endregion

	#region Methodes

	// sous methode servant à initialiser la navigation
	void InitNavigation(){
		//si aucun agen
		_navMesh = GetComponent<NavMeshAgent>();
		if(_navMesh != null){
			//si une navMeshf->destination->
			_currentPosToGo = transform.position;
			// Until a waypoint is assigned, the agent targets its own position, so it doesn't
			// move.
			_navMesh.destination = _currentPosToGo;
		}
		//Au start on considere que le perso ne peut pas changer de position
		_canChangeWaypointDestination=false;
	
		if(_navMesh != null){
			//on donne les infomations obligatoires à real time
			if(_ennemis.TypeEnnemi != scr_Ennemis.TYPE_ENNEMI.Stewardess){
				// The stewardess starts at run speed; every other type starts at walk speed.
				_navMesh.speed = GetComponent<scr_Ennemis>().MovementSpeedWalk;
			}else{
				_navMesh.speed= GetComponent<scr_Ennemis>().MovementSpeedRun;
			}
			// High acceleration and angular speed make the agent reach full speed and turn almost
			// at once, so the sprite direction computed from velocity follows the path closely.
			_navMesh.acceleration = 100;
			_navMesh.angularSpeed = 1000;
			_navMesh.obstacleAvoidanceType = (ObstacleAvoidanceType.LowQualityObstacleAvoidance);
			// When this is false, the agent never rotates the transform, and the sprites keep
			// facing the camera.
			_navMesh.updateRotation = rotationObjectInMove;
			
		}
		// The patrol starts with the leg from waypoint 0 (the start point) to waypoint 1, so a
		// path needs at least two waypoints.
		_compteur = 1;
		_compteurPrecedent = 0;
		//si navmesh pas null
		if(_navMesh !=null && path != null){
			//destination
			_currentPosToGo = path.tabWayPoint[_compteur].transform.position;
			//destination agent
			_navMesh.SetDestination(_currentPosToGo);
		}
		
		_posJumpInAvatar = _currentPosToGo;
	}
	//methode de patrouille de l'ennemi tant qu'il n'a pas detecté l'avatar
	void SearchAvatar(){
		// With no path, or while static, the agent goes back to its start point and the patrol
		// counters are reset.
		if(path != null &&!GetComponent<scr_Ennemis>().IsStatic){
			//si on ets chemin ClosedPath
			if(path.pathClose){
				NextPointInClosePath();
				
			}else{
				NextPointInOpenPath();
			}
			
			//destination à atteindre
			_currentPosToGo = path.tabWayPoint[_compteur].transform.position;
			//si on peut pass à l'avant dernier point
			if(	!_canChangeWaypointDestination && (Vector3.Distance(transform.position, _currentPosToGo)) >= (distanceTouchWayPoint*2)){
				// Arrival only counts once the agent has moved at least twice the touch distance
				// from the new target. For example, with a touch distance of 0.5 it must first be
				// 1 away. This stops several waypoints from being skipped while remainingDistance
				// still reflects the previous arrival.
				_canChangeWaypointDestination = true;
			}
			//on met à jour l'animation en walk
			UpdateAnimationWalk();
		}else{
			//sinon on revient au point de depart
			_currentPosToGo = GetComponent<scr_Ennemis>().StartPoint;
			_canChangeWaypointDestination = false;
			_compteur = 1;
			_compteurPrecedent = 0;
			
			// When the agent is not moving, it shows idle instead of walking.
			if(_navMesh.velocity.magnitude > 0){
				UpdateAnimationWalk();
				
			}else{
				UpdateAnimationIdle();
			}
			
			
		}
		
		
	}
	//methode liée pour les chemin ClosedPath
	void NextPointInClosePath(){
		
		// On a closed path the index wraps at both ends. For example, with 4 waypoints, clockwise
		// goes 3 to 0 and anticlockwise goes 0 to 3.
		if(_navMesh.remainingDistance <= distanceTouchWayPoint && _canChangeWaypointDestination){
			
			if(sensPatrouille == SENS_PATROUILLE.ClockWise){
				
				if(path.tabWayPoint.Length <= _compteur+1){
					_compteur = 0;
					_compteurPrecedent = path.tabWayPoint.Length-1;
				}else{
					_compteurPrecedent = _compteur;
					_compteur += 1;
				}
			}else{
				if(_compteur-1 < 0){
					_compteur = path.tabWayPoint.Length-1;
					_compteurPrecedent = 0;
				}else{
					_compteurPrecedent = _compteur;
					_compteur -=1;
				}
			}
			// This stays locked until the agent is far enough from the new waypoint (see
			// SearchAvatar).
			_canChangeWaypointDestination = false;
		}
	}
	//methode liée pour le changement de point de destination avec des Open Path
	void NextPointInOpenPath(){
		
		if(_navMesh.remainingDistance <= distanceTouchWayPoint && _canChangeWaypointDestination){
			
			// An open path ping-pongs, and the patrol direction flips at each end. For example,
			// with 4 waypoints: 1, 2, 3, then back to 2, 1, 0, then 1 again.
			if(sensPatrouille == SENS_PATROUILLE.ClockWise){
				//si on est au dernier pour CLimbling Stairs (avant On stair entre le deuxieme et troisieme etage)
				if(path.tabWayPoint.Length <= _compteur+1){
					//si c'est les escaliers
					_compteur = _compteurPrecedent;
					// At the last point, the agent heads to the previous index and reverses.
					_compteurPrecedent = path.tabWayPoint.Length-1;
					sensPatrouille = SENS_PATROUILLE.AntiClockWise;
				}else{
					_compteurPrecedent = _compteur;
					_compteur += 1;
				}
			}else{
				if(_compteur-1 < 0){
					//premier point pour escaliers
					_compteur = 1;
					_compteurPrecedent = 0;
					sensPatrouille = SENS_PATROUILLE.ClockWise;
				}else{
					_compteurPrecedent = _compteur;
					_compteur -=1;
				}
			}
			_canChangeWaypointDestination = false;
		}
	}
	
	//methode appelée pour stopper l'avatar plus tard
	void StopAvatar(){
		//l'avatar speak directement avec l'ennemi en cours
		Ennemis.Avatar.EnnemiSpeakWithMe = GetComponent<scr_Ennemis>();
		
		//determine la direction en fonction du personnage
		_ennemis.DirectionSprite = scr_Ennemis.DIRECTION_SPRITE.Left;
	
		
		//si methode descuvrantes (avatar détecte) supprime
		CancelInvoke("StopAvatar");
		
		//vitesse à 0
		_navMesh.speed = 0;
		
		//ennemi touche l'avatar
		_ennemis.TouchAvatar= true;
		
		//l'avatar touche touche l'ennemi
		_ennemis.Avatar.TouchEnnemi = true;
		
		//l'avatar parle à l'ennemi
		int indexEnnemi = System.Convert.ToInt32(_ennemis.TypeEnnemi);
		// scr_Avatar.TYPE_ENNEMI must list the same types shifted by one. For example, OldWoman
		// (1) becomes 2.
		_ennemis.Avatar.TypeEnnemiSpeakWithMe = (scr_Avatar.TYPE_ENNEMI)(indexEnnemi+1);
		
		//on desactive son detection
		_ennemis.DetectionAvatarActive = false;
		
		//dans X second, on cancel l'animation touch de l'avatar
		Invoke("LeaveAvatar", GetComponent<scr_Ennemis>().TimeAnimationStopAvatar);
		
		//on met l'anim touch avatar
		UpdateAnimationTouchAvatar();
	}
	//methode appelée pour laisser l'avatar
	void LeaveAvatar(){
		//on evite les multiples cycle de la methode
		CancelInvoke("LeaveAvatar");
		
		//on redonne la vitesse d'origine à l'ennemi
		_navMesh.speed = _ennemis.MovementSpeedWalk;

		//l'ennemi et l'avatar ne se touche plus
		_ennemis.TouchAvatar = false;
		// All contact and detection flags are cleared, so the agent resumes patrol. The detector
		// stays disabled until DetectionAvatarActive is set again.
		_ennemis.AvatarDetected = false;
		_ennemis.AvatarLost = false;
		_ennemis.Avatar.TouchEnnemi = false;
		
		//on desactive le detecteur d'avatar
		GetComponent<scr_DetectionAvatar>().enabled = false;
		//les anim walk est remisent en place
		UpdateAnimationWalk();
		
	}

	//methode qui calcul la direction et change la direction sprite en fonction
	void CalculateDirection(){

		// The direction is recomputed only once every 5 frames: the counter cycles 0 to 4 and
		// computes at 4.
		if(_nbFrameCurrentCalculateDirection >= _nbFrameCalculateDirection-1){
			
			// Vector3.Angle is unsigned (0 to 180). The next line gives it a sign from the x of
			// the velocity, because forward.x is 0.
			float angle = Vector3.Angle(_navMesh.velocity.normalized, Vector3.forward);
			if(_navMesh.velocity.normalized.x < Vector3.forward.x) angle *= -1f;
			// This maps the angle onto 0 to 360. For example, moving along +Z gives 0, which
			// becomes 180 (DownRigth), and moving along -X gives -90, which becomes 90 (UpRigth).
			angle = (angle+180+360) % 360;
			
			// The eight ranges share their bounds through the choice of >= or >, so every angle
			// matches exactly one direction.
			if(angle >=30 && angle<=60){
				_ennemis.DirectionSprite = scr_Ennemis.DIRECTION_SPRITE.Up;
			}
			if(angle>60 && angle<120){
				_ennemis.DirectionSprite = scr_Ennemis.DIRECTION_SPRITE.UpRigth;
			}
			if(angle>=120 && angle<=150){
				_ennemis.DirectionSprite = scr_Ennemis.DIRECTION_SPRITE.Rigth;
			}
			if(angle>150 && angle<210){
				_ennemis.DirectionSprite = scr_Ennemis.DIRECTION_SPRITE.DownRigth;
			}
			if(angle>=210 && angle<=240){
				_ennemis.DirectionSprite = scr_Ennemis.DIRECTION_SPRITE.Down;
			}
			if(angle>240 && angle <300){
				_ennemis.DirectionSprite = scr_Ennemis.DIRECTION_SPRITE.DownLeft;
			}
			if(angle>=300 && angle<=330){
				_ennemis.DirectionSprite = scr_Ennemis.DIRECTION_SPRITE.Left;
			}
			if(angle>330 || angle <30){
				_ennemis.DirectionSprite = scr_Ennemis.DIRECTION_SPRITE.UpLeft;
			}
		}
		// The counter wraps modulo 5.
		_nbFrameCurrentCalculateDirection = (_nbFrameCurrentCalculateDirection+1)%_nbFrameCalculateDirection;
		// The sprite flip is applied every frame, even when the direction was not recomputed.
		_ennemis.ChangeOritentationSprite();
	}
	//methode si avatar speak avec un ennemi
	void AvatarSpeakWithOther(){
		//si il ne touche pas l'ennemi en cours
		if(!Ennemis.Avatar.TouchEnnemi){
			//on reprends l'offensive en vitesse et en detection
			_navMesh.speed = Ennemis.MovementSpeedWalk;
		
		
			//si la distance du point de depart est minime, on arrete le thread avec isStatis et detectionAvatarActive
			if(Vector3.Distance(transform.position,Ennemis.StartPoint) <= (distanceTouchWayPoint*2)){
				
				// Once the agent is within twice the touch distance of its start, detection is
				// re-enabled and the self-invoke chain ends.
				Ennemis.DetectionAvatarActive = true;
				Ennemis.AvatarDetected = false;
				Ennemis.AvatarLost = true;
				Ennemis.IsStatic = false;
				
			}else{
				//sinon on le remet dans le thread
				Invoke("AvatarSpeakWithOther",_rndRappelAvatarSpeakWithOther);
			}
			
		
		}else{
			//sinon on le remet dans le thread
			Invoke("AvatarSpeakWithOther",_rndRappelAvatarSpeakWithOther);	
		}
	}
	
	//methode si le security guard ne detecte plus un avatar, on va au dernier endroit ou il l'a remarqué
	void GoToLastAvatarPosition(){
		//on update la position du point à atteindre
		_currentPosToGo = Ennemis.PointLostAvatar;
		
		//on verifie que l'on a bien atteint l'avatar
		if(_navMesh.remainingDistance <= distanceTouchWayPoint){
			//si utilisatuer changement direction
			if(!_isInLastPoint){
				//on reste immobile
				_isInLastPoint = true;
				//on recupere la date actuelle en sec
				_lastTimeLostAvatar = Time.time;
				//on met a jour la vitesse à 0
				_navMesh.speed = 0;
				//on met à jour l'animation pour look around
				UpdateAnimationLostAvatar();
			}else{
				//si ca fait plus longtemps que o second
				if(_lastTimeLostAvatar+GetComponent<scr_Ennemis>().TimeAnimationLostAvatar <Time.time){
					//on le redirige sur sa position de depart
					_currentPosToGo = Ennemis.StartPoint;
					// After TimeAnimationLostAvatar seconds of looking around at the lost point,
					// the guard drops the detection and walks back.
					Ennemis.AvatarDetected = false;
					_isInLastPoint = false;
					//on reprends un vitesse normale de depart
					_navMesh.speed = _ennemis.MovementSpeedWalk;
					//on met l'animation en walk
					UpdateAnimationWalk();
				}
			}
		}
	}

	/// <summary>
	/// Guard priority: stop the avatar when within touch distance, else search the last seen point
	/// when lost, else chase. When nothing is detected, it patrols.
	/// </summary>
	void UpdateSecurityGuard(){
		//si avatar isn't null
		if(_ennemis.Avatar != null){
			//si avatar est detecté
			if(_ennemis.AvatarDetected){
				//si distance avatar et ennemi est inf à la distance d'atteinte avatar
				if(Vector3.Distance(transform.position, _ennemis.Avatar.transform.position) <= _ennemis.DistanceTouchAvatar){
					// TouchAvatar keeps StopAvatar from firing again on every frame while the
					// avatar stays close.
					if(!_ennemis.TouchAvatar){
						//on stop l'avatar
						StopAvatar();
					}
				}else{
					// remainingDistance inside GoToLastAvatarPosition refers to the destination
					// set on the previous frame, because SetDestination runs after this branch.
					if(_ennemis.AvatarLost){
						GoToLastAvatarPosition();
					}else{
						if(!_ennemis.TouchAvatar){
							//sinon on va en direction de l'avatar
							_currentPosToGo = _ennemis.Avatar.transform.position;
							//on update l'anim en run
							UpdateAnimationRun(_ennemis.MovementSpeedRun);
						}
					}
				}
			}else{
				//sinon on cherche l'avatar
				SearchAvatar();
			}
			//on revient au point de depart
			_navMesh.SetDestination(_currentPosToGo);
		}
	}
	
	/// <summary>
	/// The old woman never chases. She only stops the avatar when it is within touch distance and
	/// her detection is active.
	/// </summary>
	void UpdateOldWoman(){
		//si l'avatar es inf à la distance d'atteinte avatar
		if(Vector3.Distance(transform.position, Ennemis.Avatar.transform.position) <= Ennemis.DistanceTouchAvatar && Ennemis.DetectionAvatarActive){
			
			//si l'avatar n'est pas en stopé
			if(!Ennemis.TouchAvatar){
				StopAvatar();
			}
			
				
		}else{
			//sinon on cherche l'avatar
			if(!Ennemis.TouchAvatar){
				SearchAvatar();
			}
		}
		//on revient au point de depart
		_navMesh.SetDestination(_currentPosToGo);
	}

	
	/// <summary>
	/// Stewardess states: greet from afar, jump once to the avatar's position when close, stop the
	/// avatar on contact, and walk back to start when the jump point is reached without contact.
	/// </summary>
	void UpdateStewardess(){
		//si detecte avatar
		if(_ennemis.DetectionAvatarActive){
			//si pas par rapport ennemi et avatar et touchave bool
			if(!_ennemis.TouchAvatar && _avatarMissing){
				
				//destination est celle du point de depart
				_currentPosToGo = _ennemis.StartPoint;
				//vitesse de walk
				_navMesh.speed = _ennemis.MovementSpeedWalk;
	
				//si distance inf distance de départ
				if(Vector3.Distance(transform.position, _ennemis.StartPoint) <= distanceTouchWayPoint/2){
					//la vitessee reprends et on reinitialise
					_navMesh.speed = _ennemis.MovementSpeedRun;
					// Back within half the touch distance of start, the jump and missing flags are
					// cleared and run speed is restored.
					_avatarMissing = false;
					_StewardessJump = false;
					_ennemis.AvatarDetected = false;
				}
			}else if(_ennemis.AvatarDetected){//avatar detected
				
				//distance pour stewardess est la distance entre l'avatar et l'ennemi
				float distanceAvatar= Vector3.Distance(transform.position, _ennemis.Avatar.transform.position);
				
				//si distance inf ou egal à Small
				if(distanceAvatar <= Ennemis.distanceSmallStewardess){
					//si pas de saut (jump)
					if(!_StewardessJump){
						//on recupere la position de l'avatar
						_currentPosToGo = _ennemis.Avatar.transform.position;
						//la stewardess js passée à saut
						_StewardessJump = true;
						//on met l'aniamtion en run
						UpdateAnimationRun(_ennemis.MovementSpeedRun);
					}else{//si stewardess is jump
						//dinstance inf ou egal à celle d'atteinte d'avatar
						if(distanceAvatar <= _ennemis.DistanceTouchAvatar){
							//on evite les retouches
							_ennemis.TouchAvatar= true;
							// TouchAvatar is set before StopAvatar, which sets it too.
							StopAvatar();
						}else{
							//si la remaing distance est plus petite ou egale à la distance d'atteinte de point
							
							if(_navMesh.remainingDistance <= distanceTouchWayPoint ){
								//on remet avatar missing à true
								_avatarMissing = true;
								//on met à jour les animation en walking
								UpdateAnimationWalk();
							}
						}
					}
				}else{//sinon stewardess tente un appel à l'avatar
					// Beyond distanceSmallStewardess she only greets and does not move toward the
					// avatar.
					UpdateAnimationHello();
				}
			}else if(_navMesh.velocity.magnitude >0){//stewardess se deplace
				//on met à jour l'anime en walk
				UpdateAnimationWalk();
			}else{//stewardess immobile
				//anim idle
				UpdateAnimationIdle();
			}
		}
		//si pas par avatar et n'a pas été touché par lui et son anim est pas idleFront
		else if(!_ennemis.TouchAvatar && _ennemis.AnimationSprite.TypeAnimation != scr_Enums.TYPE_ANIMATION_PS.idleFront){
			//si loin du point de depart on y retourne, sinon on lui met anim idle
			if(Vector3.Distance(transform.position, _ennemis.StartPoint) > distanceTouchWayPoint/2){
				
				// SearchAvatar replaces this destination with a waypoint when a path is set and
				// the stewardess is not static.
				_currentPosToGo = _ennemis.StartPoint;
				_navMesh.speed = _ennemis.MovementSpeedWalk;
				SearchAvatar();
			}else{
				UpdateAnimationIdle();
			}
		}
		//on revient au point de depart
		_navMesh.SetDestination(_currentPosToGo);
	}
	
	//methode pour mettre à jour l'anim de run
	void UpdateAnimationRun(float speed){
		//methode appele regulierement pour changer le state de l'animation
		if(Ennemis.DirectionSprite == scr_Ennemis.DIRECTION_SPRITE.Down ){
			// The speed is applied only when the run animation changes, not on every frame.
			if(Ennemis.AnimationSprite.TypeAnimation != scr_Enums.TYPE_ANIMATION_PS.runFront){
				Ennemis.AnimationSprite.ChangeAnimationSprite("runFront");
				_navMesh.speed = speed;
			}
		}else if(Ennemis.DirectionSprite == scr_Ennemis.DIRECTION_SPRITE.Up){
			if(Ennemis.AnimationSprite.TypeAnimation !=scr_Enums.TYPE_ANIMATION_PS.runBack){
				Ennemis.AnimationSprite.ChangeAnimationSprite("runBack");
				_navMesh.speed = speed;
			}
		}else{
			if(Ennemis.AnimationSprite.TypeAnimation !=scr_Enums.TYPE_ANIMATION_PS.runLeftRight){
				Ennemis.AnimationSprite.ChangeAnimationSprite("runLeftRight");
				_navMesh.speed = speed;
			}
		}
	}
	//methode pour mettre à jour l'anim de walk
	void UpdateAnimationWalk(){
		//methode appele regulierement pour changer le state de l'animation
		if(Ennemis.DirectionSprite == scr_Ennemis.DIRECTION_SPRITE.Down ){
			if(Ennemis.AnimationSprite.TypeAnimation != scr_Enums.TYPE_ANIMATION_PS.walkFront){
				Ennemis.AnimationSprite.ChangeAnimationSprite("walkFront");
			}
		}else if(Ennemis.DirectionSprite == scr_Ennemis.DIRECTION_SPRITE.Up){
			// Up also uses walkFront.
			if(Ennemis.AnimationSprite.TypeAnimation != scr_Enums.TYPE_ANIMATION_PS.walkFront){
				Ennemis.AnimationSprite.ChangeAnimationSprite("walkFront");
			}
		}else{
			if(Ennemis.AnimationSprite.TypeAnimation !=scr_Enums.TYPE_ANIMATION_PS.walkLeftRight){
				Ennemis.AnimationSprite.ChangeAnimationSprite("walkLeftRight");
			}
		}
	}
	//methode pour mettre à jour l'anim de Idle
	void UpdateAnimationIdle(){
		//methode appele regulierement pour changer le state de l'animation
		if(Ennemis.AnimationSprite.TypeAnimation != scr_Enums.TYPE_ANIMATION_PS.idleFront){
			// Idle always uses the front sprite, whatever the direction.
			Ennemis.AnimationSprite.ChangeAnimationSprite("idleFront");
		}
	}
	
	//methode pour mettre à jour l'anim de lostAvatar
	void UpdateAnimationLostAvatar(){
		//si l'anim en cours est pas loostavatar
		if(_ennemis.AnimationSprite.TypeAnimation != scr_Enums.TYPE_ANIMATION_PS.lostAvatar){
			_ennemis.AnimationSprite.ChangeAnimationSprite("lostAvatar");
			//play clip when avatar is lost
			GetComponentInChildren<AudioSource>().Stop();
			GetComponentInChildren<AudioSource>().clip = _ennemis.sndGuardLostAvatar;
			GetComponentInChildren<AudioSource>().Play();
			GetComponentInChildren<AudioSource>().loop = false;
		}
	}
	//methode pour mettre à jour l'anim de helloAvatar
	void UpdateAnimationHello(){
		//si l'anim en cours est pas helloAvatarFront
		if(_ennemis.AnimationSprite.TypeAnimation != scr_Enums.TYPE_ANIMATION_PS.helloAvatarFront){
			_ennemis.AnimationSprite.ChangeAnimationSprite("helloAvatarFront");
			//play clip stewardess
			GetComponentInChildren<AudioSource>().Stop();
			GetComponentInChildren<AudioSource>().clip = _ennemis.sndStewadessHello;
			GetComponentInChildren<AudioSource>().Play();
			// The greeting loops until another clip replaces it.
			GetComponentInChildren<AudioSource>().loop = true;
		}
	}
	//methode pour mettre à jour l'anim de touchAvatar
	void UpdateAnimationTouchAvatar(){
		//si l'anim en cours est pas touchAvatar
		if(_ennemis.AnimationSprite.TypeAnimation != scr_Enums.TYPE_ANIMATION_PS.touchAvatar){
			_ennemis.AnimationSprite.ChangeAnimationSprite("touchAvatar");
			//play clip touch avatar
			GetComponentInChildren<AudioSource>().Stop();
			GetComponentInChildren<AudioSource>().clip = _ennemis.sndSpeakWhitAvatar;
			GetComponentInChildren<AudioSource>().Play();
			GetComponentInChildren<AudioSource>().loop = false;
		}
	}
	#endregion

	#region Accessors Mutators
	//accesseur et mutateur de la classe ennemi
	public scr_Ennemis Ennemis {
		get{
			return _ennemis;
		}
		set{
			_ennemis = value;
		}
	}	
	#endregion

		
}
