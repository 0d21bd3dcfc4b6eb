using UnityEngine;

public class scr_ManangerMetroRush : MonoBehaviour {

	/// <summary>
	/// C'est la difficulté pour le prefab UIEndGame.
	/// </summary>
	public scr_Enums.TYPE_AVATAR_MENU difficulty;

	/// <summary>
	/// C'est le  temps max pour faire la reparation.
	/// </summary>
	public float timeMaxForFinish;
	
	/// <summary>
	/// C'est le score du joueur.
	/// </summary>
	[HideInInspector] public float score;
	
	/// <summary>
	/// C'est la fenêtre fin de jeu.
	/// </summary>
	public GameObject UIEndGame;
	
	/// <summary>
	/// C'est le nombre de clic pour reparer la route coter gauche.
	/// </summary>
	public int clickPourReparerRouteurGauche;
	
	/// <summary>
	/// C'est le nombre de clic pour reparer la route coter droite.
	/// </summary>
	public int clickPourReparerRouteurDroite;

	/// <summary>
	/// C'est le nombre total des click necessaire pour reparer toute la route.
	/// </summary>
	[HideInInspector] public int totalClickReparation;
	
	/// <summary>
	/// C'est le temps qu'attend le jeu lorsque le joueur perd apres la scene de mort pour faire apparaitre le score.
	/// </summary>
	public int timeToGoToScoreForRatKill;
	public int timeToGoToScoreForMetroKill;
	
	/// <summary>
	/// C'est le points bonus que le joueur gagne aprés avoir reparer toute la route en le temps imparti.
	/// </summary>
	public int bonusPointIfWin;
	
	/// <summary>
	/// C'est le temps que va montrer la fenêtre de fin de jeu.
	/// </summary>
	public float timeForUIEndGameVisible = 1.5f;
	
	/// <summary>
	/// Ref to scr_Time.
	/// </summary>
	public scr_Time TimeScript;
	
	/// <summary>
	/// Ref to scr_PlayerControls.
	/// </summary>
	public scr_PlayerControls PlayerControls;
	
	/// <summary>
	/// Ref to scr_GotToSceneScore.
	/// </summary>
	public scr_GotToSceneScore GoToSceneScore;

	
	/// <summary>
	/// Ref to scr_RatSettings.
	/// </summary>
	public scr_RatSettings RatSettings;

	private scr_TutorielControls TutorielControls;

	/// <summary>
	/// Si je perd.
	/// </summary>
	[HideInInspector] public bool lose;
	

	private bool _gameRuning;
	private bool isGameOver;
	private bool _win;
	private bool _canShowUIEndGame;
	private bool _canInvoke;

	private GameObject _endGamePanel;
	private int _actualNumberOfTouch;
	private float _pourcent;

	private void Awake(){
		//Je donne ma valeur au timeScript.
		TimeScript.MaxTime = timeMaxForFinish;
		// Computed in Awake from the raw inspector values, before CheckInspectorValues runs in
		// Start, so a negative side count lowers this total even though the side value itself is
		// later made positive.
		totalClickReparation = clickPourReparerRouteurDroite + clickPourReparerRouteurGauche;
	}

	private void Start ()
	{
		if(Application.loadedLevelName == "scn_TutoMetroRush")
		{
			TutorielControls = this.gameObject.GetComponent<scr_TutorielControls>();
		}

		// The end panel is spawned far off screen at start and only filled in by EndGame; once
		// Destroy removes it, _endGamePanel becomes null and a later EndGame would log the missing-object
		// error.
		_endGamePanel = Instantiate(UIEndGame,new Vector3(1000,1000,1000),Quaternion.identity)as GameObject;
		Time.timeScale = 1;
		_canShowUIEndGame = true;
		CheckInspectorValues();
		_gameRuning = true;
		TimeScript.StartTimer();	
		_win = false;
		lose = false;
		GetComponent<AudioListener>().enabled = true;
		_canInvoke = true;
	}

	private void Update ()
	{
		_actualNumberOfTouch = PlayerControls.numberOfTouch;
		
		#region si le joueur gagne
		
		//Je teste si je suis encore dans le jeu.
		if(_gameRuning)
		{
			//Je teste pour voir si le temps est finit.
			if(TimeScript.IsFinish)
			{
				lose = true;
				_win = false;
				EndGame();
				// Update keeps running while _gameRuning is true, so these branches fire on every
				// frame until GameOver clears it; EndGame is guarded by _canShowUIEndGame, and
				// _canInvoke queues GameOver once.
				if(_canInvoke)
				{
					Invoke("GameOver",1.5f);
					_canInvoke = false;
				}
			}
			else if (_actualNumberOfTouch >= totalClickReparation)
			{
				PlayerControls.canCount = false;
				_win = true;
				TimeScript.StopTimer();
				EndGame();
				if(_canInvoke)
				{
					Invoke("GameOver",1.5f);
					_canInvoke = false;
				}
			}
			else if (PlayerControls.metroTouched)
			{
				PlayerControls.canCount = false;
				lose = true;
				_win = false;
				//Je stop le temps.
				TimeScript.StopTimer();
				
				GameOverMetro();
				if(_canInvoke)
				{
					// EndGame waits for the death scene, and GameOver follows
					// timeForUIEndGameVisible later, matching the Destroy delay of the panel. With
					// 3 and 1.5, the panel shows at 3 s and the score at 4.5 s.
					Invoke("EndGame",timeToGoToScoreForMetroKill);
					Invoke("GameOver",timeForUIEndGameVisible+timeToGoToScoreForMetroKill);
					_canInvoke = false;
				}
				
			}
						
			else if(PlayerControls.playerIsLeft && RatSettings.ratIsLeft || PlayerControls.playerIsRight && RatSettings.ratIsRight)
			{
				PlayerControls.canCount = false;
				lose = true;
				_win = false;
				PlayerControls.working.mute = true;
				//Je stop le temps.
				TimeScript.StopTimer();
				
				GameOverRat();
				if(_canInvoke)
				{
					Invoke("EndGame",timeToGoToScoreForRatKill);
					Invoke("GameOver",timeForUIEndGameVisible+timeToGoToScoreForRatKill);
					_canInvoke = false;
				}
			}
		}
		#endregion

		// Checked on every frame, outside _gameRuning, so the listener stays off for the rest of
		// the scene once any loss is set.
		if(lose)
		{
			GetComponent<AudioListener>().enabled = false;
		}
	}

	private void GameOverMetro()
	{
		// isGameOver makes sure the additive death scene is loaded once, although the caller runs
		// on every frame.
		if(!isGameOver)
			{
				gameObject.GetComponent<Camera>().enabled = false;

				Application.LoadLevelAdditive("scn_MetroRushGameOverMetro");

				isGameOver = true; 
			}
	}
	
	private void GameOverRat()
	{
		// The sounds are turned off on every call, before the isGameOver guard.
		PlayerControls.GetComponent<AudioSource>().enabled = false;
		GameObject.Find("StartMetro").GetComponent<AudioSource>().enabled = false;
		if(!isGameOver)
			{
				gameObject.GetComponent<Camera>().enabled = false;

				Application.LoadLevelAdditive("scn_MetroRushGameOverRat");
				
				isGameOver = true; 
			}
	}

	public void GameOver()
	{
		if(_win)
		{
			// A win scores from the remaining time; every other path passes 0.
			GetComponent<scr_GotToSceneScore>().GoToSceneScore(scr_Score.CalculeScore(GetComponent<scr_Time>().TimeRemaining));
			_gameRuning = false;
			TimeScript.StopTimer();
		}
		else
		{
			GetComponent<scr_GotToSceneScore>().GoToSceneScore(0);
			_gameRuning = false;
			TimeScript.StopTimer();
		}
	}

	private void EndGame()
	{
		// _canShowUIEndGame makes the panel show once, whichever path reaches here first.
		if(_canShowUIEndGame)
		{
			if(_endGamePanel != null)
			{
				if(_win)
				{
					_endGamePanel.GetComponentInChildren<scr_EndGame>().ActivateGUI(true,difficulty);
					Destroy(_endGamePanel,timeForUIEndGameVisible);
				}
				else
				{
					_endGamePanel.GetComponentInChildren<scr_EndGame>().ActivateGUI(false,difficulty);
					Destroy(_endGamePanel,timeForUIEndGameVisible);
				}
			}
			else
			{
				Debug.LogError("Manager PacScan : Game Obect EndGame Missing !!!");
			}

			_canShowUIEndGame = false;
		}
	}


	/// <summary>
	/// Negative inspector values are mirrored to positive; zero is kept.
	/// </summary>
	private void CheckInspectorValues()
	{
		if(timeMaxForFinish < 0)
		{
			timeMaxForFinish = Mathf.Abs(timeMaxForFinish);
		}
		if(clickPourReparerRouteurGauche < 0)
		{
			clickPourReparerRouteurGauche = Mathf.Abs(clickPourReparerRouteurGauche);
		}
		if(clickPourReparerRouteurDroite < 0)
		{
			clickPourReparerRouteurDroite = Mathf.Abs(clickPourReparerRouteurDroite);
		}
	}
}
