/*
 * Runs one scan round. Start spawns the avatar chosen by difficulty at the StartPoint and looks up
 * the camera. It then schedules InitCamera after timeStartZoomIn and creates the end-game GUI far
 * off-screen. InitCamera schedules ActiveGameObject. That call counts the scan points and sets
 * SceneOK on enemies, groups, inputs and the avatar, then starts the timer and the music.
 * LateUpdate ends the round as lost when the timer runs out, or as won when NbScannedPoint reaches
 * the count. After the end it stops the avatar and shows the end GUI once. It then zooms the
 * camera out to cameraZoomStart and schedules GoToScore.
 */
using UnityEngine;

//this component use for sound
[RequireComponent(typeof(AudioSource))]
public class scr_ManagerPacScan : MonoBehaviour {
	public bool pause;
	private bool previousPause;
	
	public GameObject endGame;
	public scr_Enums.TYPE_AVATAR_MENU difficulty;
	public scr_Avatar[] tabObjectsAvatar;
	/// <summary>
	/// Delay between InitCamera and ActiveGameObject, and also the divisor of the zoom speed. With
	/// start 20, in-game 10 and 0.001, the speed is 10000 units per second.
	/// </summary>
	public float timeToActiveAllObject = 0.001f;
	public float timeToWaitEndOfGame = 1f;
	public float maxTimeForWin;
	public float ptsPercentGameFinish = 100;
	public float ptsGameFinish = 50;
	public float ptsRemainingTime = 10;
	public float cameraZoomInGame = 10;
	public float cameraZoomStart;
	public float cameraZoomEnd;
	public bool tutorialScene;
	public float minRand = 1;
	public float maxRand = 2;
	private Camera _camera;
	private float _speedZoomCamera ;
	private bool _gameFinish;
	private bool _gameLost;
	private bool _sceneOK;
	private bool _zoomOutFinish;
	private int _nbScannedPoint;
	private int _nbFindingGroup;
	private int _nbScanPointForFinish;
	public float timeStartZoomIn = 2;
	private scr_Avatar _avatar;
	private scr_Time _time;
	private bool _stopAvatar;
	private GameObject goEndGame;
	
	#region Properties 
	
	public int NbScannedPoint
	{ 
		set{_nbScannedPoint = value;} 
		get{return _nbScannedPoint;}
	}
	
	public int NbFindingGroup
	{ 
		set{_nbFindingGroup = value;} 
		get{return _nbFindingGroup;}
	}
	
	public bool GameFinish { get{ return _gameFinish; } }
	#endregion
	
	#region callback
	
	void Start () {
		GetComponent<AudioSource>().Stop();
		
		Application.targetFrameRate = 60;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		_gameFinish = false;
		_stopAvatar = false;
		_gameLost = false;
		
		if(tabObjectsAvatar == null) Debug.LogError("please assign Avatar");
		
		
		_time = GetComponent<scr_Time>();
		_time.MaxTime = maxTimeForWin;
		
		Invoke("InitCamera",timeStartZoomIn);
		
		InitScene();
		
		//init reference on gui for endGame
		goEndGame = Instantiate(endGame , new Vector3(1000,1000,1000) , Quaternion.identity) as GameObject;
	}
	
	void LateUpdate () {
		// pause is an inspector field; only changes are passed on to the timer.
		if(previousPause != pause){
			if(pause)
				_time.InPause = true;
			
			if(!pause)
				_time.InPause = false;
				
			previousPause = pause;
		}
		
		if(_sceneOK){
			if(!_gameFinish){
				// The timer is checked before the scan count, so a round that meets both in the
				// same frame is lost.
				if(_time.IsFinish){
					_gameFinish = true;
					_gameLost = true;
				}
				else if(_nbScannedPoint >= _nbScanPointForFinish){
					_gameFinish = true;
					_gameLost = false;
					_time.StopTimer();
				}
			}else{
				// On the first frame after the end, the avatar and music stop and the end GUI
				// appears once. It shows a win when time remains.
				if(_stopAvatar == false){
					_avatar.GetComponent<scr_AvatarMotor>().Speed = 0;
					_avatar.AnimationSprite.ChangeAnimationSprite("idleFront");
					_stopAvatar = true;
					
					GetComponent<AudioSource>().Stop();
					
					if(goEndGame != null){
						if(_time.TimeRemaining > 0){
							goEndGame.GetComponentInChildren<scr_EndGame>().ActivateGUI(true,difficulty);
						}
						
						if(_time.TimeRemaining <= 0){
							goEndGame.GetComponentInChildren<scr_EndGame>().ActivateGUI(false,difficulty);
						}
					}else{
						Debug.LogError("Manager PacScan : Game Obect EndGame Missing !!!");
					}
				}else{
					// On later frames the camera zooms out by _speedZoomCamera per second until
					// cameraZoomStart. _zoomOutFinish then schedules GoToScore only once.
					_avatar.AnimationSprite.ChangeAnimationSprite("idleFront");
					if(_camera.orthographicSize < cameraZoomStart){
						_camera.orthographicSize += (_speedZoomCamera * Time.deltaTime);
					}else if(!_zoomOutFinish){
						_zoomOutFinish= true;
						Invoke("GoToScore",timeToWaitEndOfGame);
					}
				}
			}
		}else{
			// Before ActiveGameObject runs, the camera zooms in toward cameraZoomInGame.
			// _speedZoomCamera is 0 until InitCamera finds a camera, so nothing moves before then.
			if(_camera != null && _camera.orthographicSize > cameraZoomInGame)
				_camera.orthographicSize -= (_speedZoomCamera * Time.deltaTime);
		}
	}
	
	void OnDrawGizmos(){
		Color color = Color.green;
		color.a = 0.7f;
        Gizmos.color = color;
        Gizmos.DrawCube(transform.position, transform.localScale);
	}
	
	#endregion
	
	void InitCamera(){
		Invoke("ActiveGameObject",timeToActiveAllObject);
		if(_camera != null){
			_camera.orthographicSize = cameraZoomStart ;
			_speedZoomCamera = (cameraZoomStart - cameraZoomInGame) / timeToActiveAllObject;
		}else{
			InstanctiateCamera(); 
		}
	}
	
	void GoToScore(){
		// A tutorial win loads the rookie scene and a loss reloads the tutorial. Other scenes
		// report a score from the remaining time, or 0 on a loss.
		if(tutorialScene){
			if(!_gameLost)
				Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_PacScanRookie));
			else
				Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_PacScanTUTO));
		}else{
			if(!_gameLost){
				//get the score for packScan
				this.GetComponent<scr_GotToSceneScore>().GoToSceneScore(scr_Score.CalculeScorePacScan(_time.TimeRemaining));
					//based on the remaining time
			}else{
				this.GetComponent<scr_GotToSceneScore>().GoToSceneScore(0);
			}
		}
	}
	
	void InstanctiateCamera(){
		// Cancels any pending retry so only one is scheduled. It retries every 0.05 s until an
		// object tagged MainCamera exists.
		CancelInvoke("InstanctiateCamera");
		GameObject goCamera = GameObject.FindGameObjectWithTag("MainCamera");
		_camera = goCamera != null ? goCamera.camera : null;
		if(_camera != null){
			_camera.orthographicSize = cameraZoomStart ;
		}else{
			Invoke("InstanctiateCamera",0.05f); 
		}
	}
	
	void InitScene(){
		// Needs an object tagged StartPoint.
		Vector3 posAvatar =  GameObject.FindGameObjectWithTag("StartPoint").transform.position;
		
		// Difficulty picks avatar slot 0 for telveTraRookie and slot 1 for telveTraMan, after a substring
		// check on the prefab name.
		if(difficulty == scr_Enums.TYPE_AVATAR_MENU.telveTraRookie){
			if(tabObjectsAvatar[0].name.Contains("ookie")){
				_avatar = Instantiate(tabObjectsAvatar[0] , posAvatar , Quaternion.identity ) as scr_Avatar;
			}else{
				Debug.LogError("Manager PacScan : Wrong avatar!!");
			}
		}if(difficulty == scr_Enums.TYPE_AVATAR_MENU.telveTraMan){
			if(tabObjectsAvatar[1].name.Contains("CYVEFEN")){
				_avatar = Instantiate(tabObjectsAvatar[1] , posAvatar , Quaternion.identity ) as scr_Avatar;
			}else{
				Debug.LogError("Manager PacScan : Wrong avatar!!");
			}
		}
		
		// For any other difficulty, or a name mismatch, _avatar stays null and this wiring is
		// skipped.
		if(_avatar != null){
			_avatar.ManagerPS = this.GetComponent<scr_ManagerPacScan>();
			this.GetComponent<scr_Inputs>().Avatar = _avatar;
		}
		
		//The rest will be done after that the camera has zommed in
		InstanctiateCamera();
	}
	
	public void AllPointsScanned(){
		_gameFinish = true;
	}
	
	public void ActiveGameObject(){
		// Only ScanPoint-tagged objects carrying scr_ScanPoint add to the win target that
		// LateUpdate compares with NbScannedPoint.
		GameObject[] tabScanPoints = GameObject.FindGameObjectsWithTag("ScanPoint");
		GameObject[] tabEnnemis = GameObject.FindGameObjectsWithTag("Ennemis");
		GameObject[] tabGroupScanPoint = GameObject.FindGameObjectsWithTag("GroupScanPoint");
		
		//init scan point
		foreach(GameObject tempPoint in tabScanPoints){
			if(tempPoint.GetComponent<scr_ScanPoint>() != null){
				_nbScanPointForFinish ++;
			}
		}
		
		//init ennemis
		foreach(GameObject tempEnnemi in tabEnnemis){
			if(tempEnnemi.GetComponent<scr_Ennemis>() != null){
				tempEnnemi.GetComponent<scr_Ennemis>().SceneOK = true;
			}
		}
		
		//init group scanPoint
		foreach(GameObject tempGroupScanPoint in tabGroupScanPoint){
			tempGroupScanPoint.GetComponent<scr_GroupScanPoint>().SceneOK = true;
		}
		
		this.GetComponent<scr_Inputs>().SceneOK = true;
		_avatar.SceneOK = true;
		_sceneOK = true;
		
		_time.StartTimer();
		
		GetComponent<AudioSource>().Play();
	}
}
