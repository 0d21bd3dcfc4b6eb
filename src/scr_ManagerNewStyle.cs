/*
 * Runs the two-board cable puzzle. Initialization picks the cables (tagged objects on the first
 * call, Tableau2Cables afterwards), shuffles board-one positions, and redraws the port-to-cable ID
 * sequence while the current layout already matches it. Update raises the static TimeIsUp,
 * AllPortsAreConnected and CheckingIsOver events that scr_Light handles. Once every port is in
 * use, it waits _LateSyncdelay, and AreCableWellConnectedToSocles grades each port, lighting wrong
 * ones and releasing their cables. The public wait flags, cleared through ConnectionEvent,
 * DeconnectionEvent and from scr_Light, keep the check from repeating until they are cleared.
 * Initleft clears ports and lights before rerunning Initialization for the next board.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 168
#pragma warning disable 219
public class scr_ManagerNewStyle : MonoBehaviour {
	
	public delegate void AllportconnectedEventHandler();
	public delegate void AllGreatConnectedEventHandler();
	public delegate void CheckingOverEventHandler();
	public delegate void TimeupEventHandler();
	
	public static event AllportconnectedEventHandler AllPortsAreConnected;
	public static event AllGreatConnectedEventHandler AllThePortsAreWellConnected;
	public static event CheckingOverEventHandler CheckingIsOver;
	public static event TimeupEventHandler TimeIsUp;


	[HideInInspector]
	public enum Tableau {Tableau1, Tableau2};	
	[HideInInspector]
	public Tableau TableauActuel;
	
	public scr_Enums.TYPE_AVATAR_MENU difficulty;

	public Vector2 GamesTime;

	public scr_Port[] PortsList;
	
	[HideInInspector]
	public int[] CorrectIdSequence;
	public GameObject[] Tableau2Cables;

	public GameObject[] tableau1Cables;

	public float Penality;
	public Transform TransFrom;

	[HideInInspector]
	public float ConnectedSpriteOffset;


	[HideInInspector]
	public bool run = true;
	[HideInInspector]
	public bool runnable = true;
	[HideInInspector]
	public bool waitingfornextconnectionevent;
	[HideInInspector]
	public bool waitingfornextdeconnectionevent;
	
	/// <summary>
	/// Counts matching ports but drops to 0 at any wrong port, so it equals PortsList.Length only
	/// when every port matches.
	/// </summary>
	int NumberOfOkPorts;
	
	int ReadingCount;
	

	[HideInInspector]
	public bool waitfornextevent;
	
	[HideInInspector]
	public GameObject[] DispositionOrderedPorts;

	[HideInInspector]
	public bool gamedone;
	
	public int NextLoadingDelay = 3;
	public scr_Cable[] UniqueTable2CablesList; //Specify only the cable we need to use
	scr_Cable[] _CableList;
	
	scr_Time _timeref;
	GameObject[] _DispositionOrderedCable;

	int _completionratio;
	int _backupratio;
	
	int _roll = 5;
	
	bool _runit;
	float _timetrap;
	GameObject[] _CableGameObjectList;
	/// <summary>
	/// 0 before the first Initialization, then 1, then 2 and up; 0 picks the tagged cables, and
	/// from 2 the second-board rules apply.
	/// </summary>
	int _step;
	

	[HideInInspector]
	public bool GameWon;
	
	ArrayList goodports = new ArrayList();
	ArrayList wrongports = new ArrayList();
	
	/// <summary>
	/// Cast to int at Start, .4 becomes 0, so Penality drops only by _LateSyncdelay: 3 becomes 2.8.
	/// </summary>
	double Syncdelay = .4;
	public float _LateSyncdelay=.2f;
	int _timeupleft=1;
	
	[HideInInspector]
	public bool AllPortsLockables = true;
	
	[HideInInspector]
	public Vector3 CableSpriteOffset;
	
	bool _readonce = true;
	
	void Awake()
	{
		Initialization();
		
		_timeref = GetComponent<scr_Time>();

	}
	
	void Start () {
		Input.multiTouchEnabled=false;
		Penality -= (_LateSyncdelay+(int)Syncdelay);
		
		

		StartCoroutine("MoveUpward");
		
	}

	public void Initialization(){

		#region cablesassigning
		int i = 0;
		
		GetComponent<scr_Time>().MaxTime = GamesTime.x;

		if (_step==0)			
		{
			_CableGameObjectList = GameObject.FindGameObjectsWithTag("Cable");
			_step++;			
		} 
		else 
		{
			_CableGameObjectList = Tableau2Cables;	
			_step++;
		}

		
		// CorrectIdSequence starts as the cables' IDs in array order; SequenceSort then shuffles
		// it.
		_CableList = new scr_Cable[_CableGameObjectList.Length];
		CorrectIdSequence = new int[_CableGameObjectList.Length];
		
		foreach (GameObject obj in _CableGameObjectList) {
						
			_CableList [i] = obj.GetComponent<scr_Cable> ();
			CorrectIdSequence[i] = _CableList[i].GetId();
			_CableList[i].SetInSequence();
			i++;
		}
		
		// Only the first call, on board one, swaps positions, and it does so for both boards'
		// cables.
		if (TableauActuel==Tableau.Tableau1 && _step==1)
		{
			RandomizeCablePosition(_CableGameObjectList);

			RandomizeCablePosition(Tableau2Cables);
		}
		#endregion
		
		#region portsassigning
		
		bool alreadysolved;
		do
		{
		// SequenceSort shuffles this array in place and hands back the same array.
		CorrectIdSequence = SequenceSort(CorrectIdSequence);
		
		int j = 0;


		// Ports take IDs in PortsList order, so CorrectIdSequence must be at least as long as
		// PortsList.
		foreach(scr_Port p in PortsList) {
			
			p.googid = CorrectIdSequence[j];
			j++;
		}
		
		// On the second board, the cable whose ID was drawn last is taken out of the sequence, after
		// the one an earlier draw took out is put back.
		if (_step ==2)
		{
		foreach (GameObject obj in _CableGameObjectList) {obj.GetComponent<scr_Cable>().SetInSequence();}
		foreach (GameObject obj in _CableGameObjectList) {
			if (obj.GetComponent<scr_Cable>().ID == CorrectIdSequence[_CableGameObjectList.Length-1]) {				
				obj.GetComponent<scr_Cable>().UnsetFromSequence();
				break;			
			
			}
		
		}
		}
		
		// This is the same array, not a copy: sorting cables by ascending x here also reorders
		// _CableGameObjectList.
		_DispositionOrderedCable =_CableGameObjectList;

		for (int a=0; a<_DispositionOrderedCable.Length; a++)
		{
			for (int b = 0; b<_DispositionOrderedCable.Length-1; b++)
			if (_DispositionOrderedCable[b].transform.position.x > _DispositionOrderedCable[b+1].transform.position.x)
			{
				GameObject temp = _DispositionOrderedCable[b];
				_DispositionOrderedCable[b] = _DispositionOrderedCable[b+1];
				_DispositionOrderedCable[b+1] = temp;
				
			}
		}
		
		
		int k = 0;
		int[] ordreports = new int[DispositionOrderedPorts.Length];
		
		foreach (GameObject obj in DispositionOrderedPorts) {
			ordreports[k] = obj.GetComponent<scr_Port>().googid;
			k++;
		}
		
		int d = 0;
		int[] ordrecable = new int[_DispositionOrderedCable.Length];
		
		foreach(GameObject obj in _DispositionOrderedCable) {
			ordrecable[d] = obj.GetComponent<scr_Cable>().ID;
			d++;
			
		}
		
		int ok = 0;
		
		int variabletoiterate=0;
		
		// From the second board on, the last cable position is left out of the comparison.
		if ( _step > 1) {variabletoiterate = ordrecable.Length-1;}
		else {variabletoiterate = ordrecable.Length;}
		
		for (int test = 0; test < variabletoiterate; test++) {

			if (ordrecable[test] == ordreports[test]) {
				ok++;
			}						
		}
		
		// _roll is never restored, so the first five passes across all calls count as ok = 4; with
		// four ports, each of them is redrawn.
		if (_roll>0) {ok = 4; _roll--;}
		
		// Redraws while every compared position already holds its port's cable: with four ports,
		// cables ordered [3,1,4,2] and port IDs [3,1,4,2] give ok 4 and another draw.
		alreadysolved = (ok == PortsList.Length);
		}
		while (alreadysolved);

		#endregion
		
	}
	
	public bool IsGameDone() {return gamedone;}
	
	public void SetRunnable()
	{runnable=true;}
	
	public void SetGamebool()
	{gamedone = true;GameWon = true;}	
	
	public void Reset_completionratio()
	{_completionratio = 0;}
	
	public int GetNumberOfWellConnectedPorts() {
		
		return _completionratio;
	}
	
	
	public void AllowChecking()
	{
		_timeupleft++;
	}
	
	GameObject[] RandomizeCablePosition(GameObject[] tableau) {
		int randnbr;
		float choosetheparity;
		
		GameObject[] ret = tableau;
		
		// Goes through the array's adjacent pairs and swaps each pair's positions with a 50% chance.
		for (int a = 0; a<ret.Length-1; a++)
		{	
			choosetheparity = UnityEngine.Random.value;		
			if (choosetheparity >=.5f)
				randnbr=1;
			else
				randnbr=0;	
			
			if (randnbr==1)
			{
				// The array order stays the same while positions move, so one position can travel
				// several steps: A, B, C at x 0, 1, 2 with both swaps end at 1, 2, 0.
				Vector3 temppos = ret[a].transform.position;
				
				ret[a].transform.position = ret[a+1].transform.position;
				
				ret[a+1].transform.position = temppos;
			}
			
		}
		
		return (ret);
	}
	
	/// <summary>
	/// True only when every port is in use; an empty PortsList also gives true.
	/// </summary>
	bool AreAllPortsConnected() {
		
		bool IsAllConnect = true;
		
		int checkingtoken = 0;
		for (int i = 0; i < PortsList.Length; i++) {
						
			if (!PortsList [i].IsInUse ()) {
				
				checkingtoken = 0;
				
				IsAllConnect = false;
				
			} 
			else checkingtoken++;
		}
		
		if (IsAllConnect&&checkingtoken==PortsList.Length) {
			
			return (true);
		} else {
			
			return (false);
		}
	}
	
	void AreCableWellConnectedToSocles() {
		
		goodports.Clear();
		wrongports.Clear();
		NumberOfOkPorts=0;

		// On the first grading after a connection, the ratio drops by the last stored count and
		// gains this pass's matches: stored 2, now 3 matching, gives 2 - 2 + 3 = 3. Repeat
		// gradings leave it unchanged.
		if (!waitfornextevent)
			_completionratio= _completionratio - _backupratio;
		
		for (int i=0; i<	PortsList.Length; i++)
		{			
			// A port passes only if its cable's ID matches and that cable is still in the
			// sequence.
			if (PortsList[i].CableConnectedId == CorrectIdSequence[i] && PortsList[i].GetConnectedCable().IsInSequence)
				{	
				PortsList[i].GetLightAnimator().GetComponent<scr_Light>().CheckingOver();							
				
				NumberOfOkPorts ++;
				
				if (!waitfornextevent) {_completionratio ++;}								
				
								
			}			
			else
			{
				
				Animator am= PortsList[i].GetLightAnimator();
					
				scr_Light LightScript = am.GetComponent<scr_Light>();		
				
				// A wrong cable from the sequence shows yellow with switch 2, and one outside it
				// shows red with switch 1, so lightswitch can later repeat the colour.
				if (PortsList[i].GetConnectedCable().IsInSequence)
				{		
				LightScript.AllumerJaune();
				LightScript.SetSwitch(2);
				LightScript.SetJumpState(true);	
					
				}

				else {LightScript.AllumerRouge();
					LightScript.SetSwitch(1);
					LightScript.SetJumpState(true);	
				}
				
				wrongports.Add(PortsList[i]);
				
				// The cable is released from the port before Move and Reposition are called on it.
				PortsList[i].realeasecable();
				PortsList[i].GetConnectedCable().Move();
				PortsList[i].GetConnectedCable().Reposition();
				
				NumberOfOkPorts=0;
					
			} 
		}
		
		if (!waitfornextevent)
			{_backupratio = _completionratio;
			}
		
		if (NumberOfOkPorts == PortsList.Length) {
	
			if (AllThePortsAreWellConnected != null) {
				
				ReadingCount++;
				
				AllThePortsAreWellConnected();
				
				
				// _readonce makes the GoodSequence bool go on for every light just once per board;
				// Initleft sets it again.
				if (_readonce) {
				
					foreach (scr_Port p in PortsList) {
						
						p.RelatedLight.GetComponent<Animator>().SetBool("GoodSequence",true);
					}
					_readonce=false;
				}
				
				if (ReadingCount>4) {		
					waitingfornextdeconnectionevent=true;				
				}
				
			}
		}

		
		
		// _runit tells persistentcolor that a grading has run; waitfornextevent blocks ratio
		// changes until the next connection.
		_runit=true;
		waitfornextevent=true;
	}
	
	/// <summary>
	/// Unlike grading, this counts matching IDs without checking IsInSequence.
	/// </summary>
	public int CompletionCheck() {
		
		int i = 0, comple=0;
		
		foreach (scr_Port p in PortsList ) {
			if (p.CableConnectedId == CorrectIdSequence[i]) {comple ++;}
			i++;
		}
		return (comple);
		
	}
	
	void CaptureTheTime(float actualtime) {
		
		_timetrap = actualtime;
		
	}
	
	int[] SequenceSort(int[] tableau)
	{
		
		// Swaps each slot with a random one from the whole array. From the second board on, it
		// retries until the last ID belongs to UniqueTable2CablesList, which needs at least one
		// such cable among the IDs or it never returns.
		while (true)
		{
		
		int t;
		int[] tableauav = tableau;
		int r;
		bool validatesort = false;
		
		for (int i = 0; i < tableau.Length; i++) {
			
			r = UnityEngine.Random.Range (0, tableau.Length);					
			
			t = tableauav[i];
			tableauav[i] = tableauav[r];
			tableauav[r] = t;
		
		}	
		
		if (_step >1) {
			foreach(scr_Cable c in UniqueTable2CablesList)
				if (tableauav[tableauav.Length-1]==c.ID)
				{
				validatesort=true;
				}
			
			if (validatesort) {
				return (tableauav);
			}
		}	

		else return (tableauav);
		}
	}
	
	
	public void ConnectionEvent() { 
		
		waitingfornextconnectionevent = false;
	}
	
	public void DeconnectionEvent() {
		
		waitingfornextdeconnectionevent = false;
		ReadingCount=0;
	}
	
	/// <summary>
	/// Captures the time once; later calls do nothing until SetRunnable.
	/// </summary>
	public void synclauching() {
		if (runnable)
		{CaptureTheTime (Time.timeSinceLevelLoad);
			runnable = false;}
	}
	
	public void persistentcolor() {
		
		if (_runit) {
			
			goodports.Clear();
		}
		
		_runit = false;
	}
	
	public void ResetPort() {
		
		GetComponent<scr_Time>().StopTimer();
		
		gamedone=false;
		
	}
	
	public void Initleft() {
		
		// Every port is emptied and its animator bools and light reset before Initialization
		// builds the next board's sequence from Tableau2Cables.
		foreach (scr_Port p in PortsList) {
			
			AllPortsLockables=false;
			
			if (p.IsInUse()) {
				p.GetConnectedCable().connected = false;
				p.realeasecable();

				
			}
			
			p.GetLightAnimator().SetBool("JumpState",false);
			p.GetLightAnimator().SetBool("IsChecking",false);
			p.GetLightAnimator().SetBool("CheckingOver",false);
			p.GetLightAnimator().SetBool("GoodSequence",false);
			
			p.RelatedLight.Eteindre();
			p.RelatedLight.FlowRewire();			
			p.CableConnectedId=0;			
			p.AlreadyConnected=false;			
			
		}
		
		_completionratio = 0;
		_backupratio = 0;
		
		Initialization();

		_readonce=true;
		AllPortsLockables=false;

		ReadingCount=0;
		
	}

	public void DestroyOldCables()
	{
		foreach (GameObject obj in tableau1Cables) {		
			
			Destroy(obj);
			
		}
	}
	
	/// <summary>
	/// Sets each first-board cable's start position to TransFrom's height, one cable every 0.1 s,
	/// then sets the flicker frame count.
	/// </summary>
	IEnumerator MoveUpward() 
	{foreach (GameObject obj in tableau1Cables) {
		
		obj.GetComponent<scr_Cable>().SetInitialPosition(new Vector3(obj.transform.position.x, TransFrom.position.y, obj.transform.position.z));
		yield return new WaitForSeconds(0.1f);	}		
		
		
		GameObject.Find("pre_CableT1_flk").transform.GetChild(1).GetComponent<scr_SpriteFliker>().frameForFlik=3;
	
	}

	void Update ()
	{
		
		// A full ratio ends the board once, like the timeout below.
		if (_completionratio == PortsList.Length && TimeIsUp != null && _timeupleft>0)
		{TimeIsUp();
			_timeref.StopTimer();
			_timeupleft--;

		}
		
		// _timeupleft limits TimeIsUp to firing once per board; AllowChecking adds to it again.
		if (GetComponent<scr_Time>().IsFinish == true && TimeIsUp != null && _timeupleft>0) {
			
			gamedone = true;
			TimeIsUp();
			
			_timeupleft--;
			
		}	
		
		if (AreAllPortsConnected()) 
		{
			// Only the first frame of a full connection gets here: it stamps the time, opens
			// grading and sets the connection wait until ConnectionEvent clears it.
			if (AllPortsAreConnected != null && !waitingfornextconnectionevent) {
				
				
				synclauching();
				
				AllPortsAreConnected();


								
				CaptureTheTime(Time.timeSinceLevelLoad);
				
				waitfornextevent = false;
				waitingfornextconnectionevent =true;
				
			}
			
			
			
			// Grades once _LateSyncdelay has passed: full at 5.0 s with .2 means the first frame
			// from 5.2 s. The deconnection wait then blocks repeats, and ReadingCount caps
			// readings at 10 until DeconnectionEvent resets it.
			if (Time.timeSinceLevelLoad >= _timetrap + _LateSyncdelay && CheckingIsOver != null && !waitingfornextdeconnectionevent && ReadingCount<10) {
				
				CheckingIsOver ();
				AreCableWellConnectedToSocles ();
				
				
				waitingfornextdeconnectionevent = true;
				
				ReadingCount++;
				
			}
			
			
		}
		
	}	

}
