using UnityEngine;
using System.Collections.Generic;

public class scr_MetroSettings : MonoBehaviour {
	
	private int _thresholdIndex;
	private int _prev = 0;
	private int _next;
	private bool _giveSpeed;
	private bool _dieByForce;
	private bool _MetroInWait;
	
	private GameObject startPosition;
	private GameObject limiteForPlayer;
	
	
	/// <summary>
	/// Le son du métro.
	/// </summary>
	[HideInInspector] public AudioSource trainSound;

	/// <summary>
	/// Le start métro.
	/// </summary>
	[HideInInspector] public GameObject StartMetro;
	
	/// <summary>
	/// Le end métro.
	/// </summary>
	[HideInInspector] public GameObject EndMetro;
	
	/// <summary>
	/// Le joueur.
	/// </summary>
	[HideInInspector] public GameObject Player;
	
	/// <summary>
	/// Vitesse des métro.
	/// </summary>
	public float vitesse;
	
	/// <summary>
	/// C'est la ligne pour activer la mort par force.
	/// </summary>
	public float dieByForceLine;
	private float distanceBetweenMetroAndPlayer;

	/// <summary>
	/// Si la clarté du métro est activé.
	/// </summary>
	[HideInInspector] public bool isMetro;

	/// <summary>
	/// Le script des mouvements du joueur.
	/// </summary>
	[HideInInspector] public scr_PlayerControls PlayerControls;

	/// <summary>
	/// Le script pour enlever la clarté.
	/// </summary>
	[HideInInspector] public scr_LightEnclave LightEnclave;
	
	/// <summary>
	/// Le script pour les mouvements du rat.
	/// </summary>
	[HideInInspector] public scr_RatSettings Rat;
	
	/// <summary>
	/// Le script pour la clarté du métro.
	/// </summary>
	[HideInInspector] public scr_LightMetro LightMetro;
	
	/// <summary>
	/// Le script de gestion du jeu.
	/// </summary>
	[HideInInspector] public scr_ManangerMetroRush Mananger;

	/// <summary>
	/// Le nombre de click pour que le métro se déplace.
	/// </summary>
	public List<int> nbrClicPourApparaitre = new List<int>();

	void Start () 
	{
		_thresholdIndex =0;
		_prev =0;
		_next=1;
		gameObject.GetComponent<BoxCollider>().enabled = true;
		// The force is applied once at start and never again, so movement after that depends on
		// the rigidbody's own physics.
		rigidbody.AddForce(0,0,-vitesse);
		isMetro = false;
		CheckInspectorValues();
		
		//Je trouves les objets.
		startPosition = GameObject.Find("StartMetro");
		
		trainSound = startPosition.GetComponent<AudioSource>();
		
		limiteForPlayer = GameObject.Find("LimitePlayerBack");

	}

	private int ploc;
	void Update()
	{
		if(Application.loadedLevelName != "scn_TutoMetroRush")
		{
			distanceBetweenMetroAndPlayer = transform.position.z-Player.transform.position.z;
			//Je teste pour voir si le métro peu me tuer en passant sur moi.
			if( distanceBetweenMetroAndPlayer >= dieByForceLine && distanceBetweenMetroAndPlayer <= dieByForceLine+1)
			{
				if(!PlayerControls.moveLeft && !PlayerControls.moveRight)
				{
					gameObject.GetComponent<BoxCollider>().enabled = true;
					_dieByForce = true;
				}
				else if(PlayerControls.moveLeft || PlayerControls.moveRight)
				{
					gameObject.GetComponent<BoxCollider>().enabled = false;
				}
			}
			else if(distanceBetweenMetroAndPlayer <= Player.transform.position.z-12)
			{
				gameObject.GetComponent<BoxCollider>().enabled = true;
				_dieByForce = false;
			}
			
			// _dieByForce holds until the train has passed, so a sideways move in that time sets
			// metroTouched.
			if(_dieByForce)
			{
				if(PlayerControls.moveRight || PlayerControls.moveLeft)
				{
					PlayerControls.metroTouched = true;
				}
			}
		}
		
		// Equality on the tap count: the train comes only when numberOfTouch equals the next entry
		// exactly. A list that is empty, or _thresholdIndex past its end, throws here.
		if(!_MetroInWait && !isMetro && PlayerControls.numberOfTouch == nbrClicPourApparaitre[_thresholdIndex])
		{			
			transform.position = new Vector3(-0.9f,-0.5f,startPosition.transform.position.z+10);
			_thresholdIndex++;
		}		
		
		// A threshold reached while a train is still on screen is kept waiting and released once
		// isMetro goes false.
		if(isMetro && PlayerControls.numberOfTouch == nbrClicPourApparaitre[_thresholdIndex])
		{
			_MetroInWait = true;
			Debug.Log("Metro in wait ");
		}
		
		if(_MetroInWait && !isMetro)
		{
			transform.position = new Vector3(-0.9f,-0.5f,startPosition.transform.position.z+10);
			_thresholdIndex++;
			_MetroInWait = false;
		}
		
		// The list grows by one entry each time the index passes its end, so thresholds never run
		// out.
		if(_thresholdIndex >= nbrClicPourApparaitre.Count)
		{
			DefaultSequence();
		}
		
		if(Mananger.lose)
		{
			gameObject.transform.position = new Vector3(100,0,0);
		}
	}

	private void OnTriggerEnter(Collider Coll)
	{
		if(Coll.gameObject == StartMetro)
		{
			if(Application.loadedLevelName != "scn_TutoMetroRush")
			{
				gameObject.GetComponent<BoxCollider>().enabled = false;
				isMetro = true;
			}
			trainSound.Play();
			LightEnclave.ChangeSequence();
			Rat.ChangeSequence();
			LightMetro.ChangeSequence();
		}
		
		if(Coll.gameObject.name == EndMetro.name)
		{
			LightEnclave.ChangeSequence();
			Rat.ChangeSequence();
			Rat.ratCanMove = true;
			LightMetro.ChangeSequence();
		}
		
        if (Coll.gameObject == limiteForPlayer)
        {
        	isMetro = false;
			Rat.ratCanMove = false;
			PlayerControls.canWalk = true;
			PlayerControls.canPauseSequence = true;
        }
	}

	private void DefaultSequence()
	{
		// This repeats the earlier gaps in order. For example, {5,12,20} adds 20+(12-5)=27, then
		// 27+(20-12)=35, and so on. It needs at least two entries.
		nbrClicPourApparaitre.Add(nbrClicPourApparaitre[nbrClicPourApparaitre.Count-1]+
		(nbrClicPourApparaitre[_next]-nbrClicPourApparaitre[_prev]));
		_next++;
		_prev++;
		
	}
	
	private void CheckInspectorValues()
	{
		// Negative tap counts are made positive, but the list order is not checked.
		for(int i = 0; i < nbrClicPourApparaitre.Count; i++)
		{
			if(nbrClicPourApparaitre[i] < 0)
			{
				nbrClicPourApparaitre[i] = Mathf.Abs (nbrClicPourApparaitre[i]);
			}
		}
		if(vitesse < 0)
		{
			vitesse = Mathf.Abs (vitesse);
		}
	}

}
