/*
 * Drives the end of each table and the move from table 1 to table 2. OverTimeOut listens to the
 * manager's all-ports-connected and time-up events, scores the table and either shows the end
 * screen or leaves the game-over state for Update. Update then schedules LoadNextTable, scrolls
 * the camera to NextCameraPosition and, on arrival, activates table 2, re-arms OverTimeOut and
 * restarts the timer. The static persistentscore carries a score across scene loads until
 * LoadNextScene resets it.
 */
using UnityEngine;
using System;
using System.Linq;

// classe principale, instance du jeu-----------------------------------------------------

public class scr_SceneNav : MonoBehaviour
{
	private Boolean GameIsOver;						
	private scr_Time timeref;
    private int scr;
    private scr_ManagerNewStyle manager;
    private int totalscore;
    public scr_GotToSceneScore SceneScript;
    private int timetrap;
    private Animator Anime;
    [HideInInspector] public GameObject ContinueButton;
    private string score;
    public Transform NextCameraPosition;
    private bool move;
    private bool run=true;
    private int i=1;
    private int j=1;
    [HideInInspector] public int v=1;
    public float ScrollSpeed=1f;
    public GameObject[] CablesAdditionels;
    private bool goonce=true;
    private bool runonlyonce;
    private int backup=0;
    public float SpeedGrowth;
    public AudioSource[] Sources=new AudioSource[2];
    private AudioSource SourceRef;
    public UnityEngine.Object UIEND;
	private float beetweencamx;
	private bool turnonce=false;
	public GameObject[] maskzonespack;
	private GameObject endscreen;
    private bool runable=true;
    private int bonus=50;
    /// <summary>
    /// Static, so it survives scene loads. Reinitialize moves it into totalscore and zeroes it.
    /// </summary>
    private static int persistentscore=0;

	void Start ()
	{
		timeref=GetComponent<scr_Time>();
		scr_ManagerNewStyle.AllThePortsAreWellConnected+=new scr_ManagerNewStyle.AllGreatConnectedEventHandler(OverTimeOut);
		scr_ManagerNewStyle.TimeIsUp+=new scr_ManagerNewStyle.TimeupEventHandler(OverTimeOut);
		manager=GetComponent<scr_ManagerNewStyle>();
		SourceRef=manager.GetComponent<AudioSource>();
		beetweencamx=GameObject.Find("pre_Maincamera").transform.position.x;
		endscreen=Instantiate (UIEND,new Vector3(1000,1000,1000),Quaternion.identity) as GameObject;
	}

	void OnDestroy()
	{
		// The events are static, so the handlers are removed here to keep them from calling a
		// destroyed object.
		scr_ManagerNewStyle.AllThePortsAreWellConnected-=new scr_ManagerNewStyle.AllGreatConnectedEventHandler(OverTimeOut);
		scr_ManagerNewStyle.TimeIsUp-=new scr_ManagerNewStyle.TimeupEventHandler(OverTimeOut);
	}

	public void ResetGameOver()
	{
		GameIsOver=false;
	}
	void OverTimeOut()
	{
		// goonce limits scoring to once per table. Update sets it true again when table 2 arrives.
		if(goonce)
		{
		int wellconnectedports=0;
		int portcount=manager.PortsList.Length;
		if(manager!=null)
		{wellconnectedports=manager.GetNumberOfWellConnectedPorts();}
		// A table scores only if time remains and every port is well connected. Otherwise it
		// scores 0, shows the failure screen and goes to the score scene after 3 seconds.
		if(timeref.TimeRemaining>0 && portcount==wellconnectedports)
		{
		   scr=scr_Score.CalculeScoreMasterConnect(timeref.TimeRemaining);
		   foreach(scr_Port p in manager.PortsList)
			{
				p.GetLightAnimator().SetBool("GoodSequence",true);
			}
		}
		else
		{
			scr=0;
			endscreen.GetComponentInChildren<scr_EndGame>().ActivateGUI(false,manager.difficulty);
			Invoke("GoToScoreScene",3.0f);
		}
		GameIsOver=true;
            if(runable)
            {
                // runable is cleared here, so only the first table's score is added to
                // persistentscore and kept in backup.
                persistentscore+=scr;
                backup=scr;
                runable=false;
            }
		//ici quand on est en table 2 : Fin -> GO to score -- code identique a scr_ManagerNewStyle
        if(manager.TableauActuel==scr_ManagerNewStyle.Tableau.Tableau2 && this!=null)
		{
		   // On table 2 the manager's audio stops and Sources[1] plays before the end screen
		   // appears.
		   SourceRef.Stop();
		   if(!Sources[1].isPlaying){Sources[1].Play();}
			// The end screen shows success only if time remains; otherwise the branch above has
			// already asked for the score scene.
			if(timeref.TimeRemaining >0)
			{endscreen.GetComponentInChildren<scr_EndGame>().ActivateGUI(true,manager.difficulty);}
			else
			{endscreen.GetComponentInChildren<scr_EndGame>().ActivateGUI(false,manager.difficulty);}
			// For example, table 1 scoring 120 and table 2 scoring 80 with time left sends 200 to
			// the score scene. Running out of time on table 2 zeroes both scores.
			if(timeref.TimeRemaining<=0){scr=0;backup=0;}
			else Invoke("GoToScoreScene",3.0f);
		}
		goonce=false;
		}
	}
	void GoToScoreScene()
	{
		GetComponent<scr_GotToSceneScore>().GoToSceneScore((backup+scr));
	}
	public void LoadNextScene()
	{
		switch (Application.loadedLevelName) 
		{
		case "scn_MasterConnectRookie":
			Application.LoadLevel("scn_MasterConnectRookie_2");
			break;
		case "scn_MasterConnectRookie_2":
			// Called at the end of the second scene, so the accumulated score is moved into
			// totalscore and cleared before being shown.
			Reinitialize(persistentscore);
			GetComponent<scr_GotToSceneScore>().GoToSceneScore(totalscore);
			break;
		case "scn_MasterConnectCYVEFEN - Copy":
			Application.LoadLevel("scn_MasterConnectCYVEFEN_2");
			GetComponent<scr_GotToSceneScore>().GoToSceneScore(totalscore);
			break;
		case "scn_MasterConnectCYVEFEN_2":
			Reinitialize(persistentscore);
			GetComponent<scr_GotToSceneScore>().GoToSceneScore(totalscore);
			break;
		default:
			break;
		}
	}
    void Reinitialize(int lastvalue) //reinitialize game
	{
		totalscore=lastvalue;
		persistentscore=0;
	}
	void movemt()
	{
		
	}
	void BringNextTable()
	{
		// Because i starts at 1, the port reset and cable activation run only once, even though
		// LoadNextTable may be invoked several times.
		if(i>0)
		{
			manager.ResetPort();
			i--;
			move=true;
			foreach(GameObject g in manager.Tableau2Cables)
			{g.gameObject.SetActive(true);
				g.GetComponent<scr_Cable>().ImobilizeCable=false;
			}
		}
		manager.GetComponent<scr_Time>().IsFinish=false;
	}
	void LoadNextTable()
	{
		if(!Sources[0].isPlaying){Sources[0].Play();}
		GameIsOver=false;
		BringNextTable();	
	}

	void Update ()
	{
		if(GameIsOver)
		{
			// Records the whole seconds since the level loaded, only on the first frame of the
			// game-over state.
			if(run){timetrap=(int)Time.timeSinceLevelLoad;
				run=false;
			}
			//affichage de table 2 au bout de (field from manager)
			if(manager.TableauActuel==scr_ManagerNewStyle.Tableau.Tableau1)
			{
			// Runs on every game-over frame while table 1 is current, so several delayed
			// LoadNextTable calls can be pending. The i guard in BringNextTable absorbs the
			// repeats.
			Invoke("LoadNextTable",manager.NextLoadingDelay);
			}
		}
		if(move)
		{
			GameObject.FindGameObjectWithTag("MainCamera").transform.position=
			Vector3.MoveTowards(GameObject.FindGameObjectWithTag("MainCamera").transform.position,NextCameraPosition.position,Time.deltaTime*ScrollSpeed);
			// The scroll speed rises by SpeedGrowth each frame, so the camera accelerates toward
			// the next table.
			ScrollSpeed+=SpeedGrowth;
		}
		// MoveTowards returns the target exactly once it is within reach, so this test eventually
		// holds. j limits the arrival step to one run.
		if((GameObject.FindGameObjectWithTag("MainCamera").transform.position==NextCameraPosition.position) && j>0)
		{
			foreach(GameObject go in maskzonespack){go.SetActive(true);}
			foreach(GameObject go in CablesAdditionels){go.SetActive(true);}
			if(v>0)
			{
				if(Application.loadedLevelName=="scn_MasterConnectCYVEFEN")
				{
					// The port pack shifts by a different amount in the scn_MasterConnectCYVEFEN
					// scene than in the other scenes.
					GameObject.FindGameObjectWithTag("PortPack").transform.position+=new Vector3(30,0,0);
				}
				else{GameObject.FindGameObjectWithTag("PortPack").transform.position+=new Vector3(20.19601f,0,0);}
				manager.DestroyOldCables();
				manager.AllPortsLockables=true;
				manager.AllowChecking();
				// Re-arms OverTimeOut so that table 2 can be scored.
				goonce=true;
				v--;
			}
			// Table 2 runs on the y component of the manager's GamesTime.
			GetComponent<scr_Time>().MaxTime=manager.GamesTime.y;
			GetComponent<scr_Time>().StartTimer();
			manager.TableauActuel=scr_ManagerNewStyle.Tableau.Tableau2;
			j--;
			foreach(GameObject go in manager.Tableau2Cables)
			{go.GetComponent<scr_Cable>().ImobilizeCable=false;}
		}
		//debugage auto-résolution des prises Left en Tabl 2
		if(GameObject.FindGameObjectWithTag("MainCamera").transform.position.x>=(NextCameraPosition.position.x-beetweencamx)/2 && !turnonce)
		{
			// Once the camera x reaches half of (target x minus starting camera x), Initleft runs
			// once. With a start of 0 and a target of 40, that happens at x 20.
			manager.Initleft();
			turnonce=true;
		}
	}
}
