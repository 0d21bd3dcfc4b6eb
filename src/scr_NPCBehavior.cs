/*
 * Tracks how many distinct smart-cell fields overlap this NPC and turns that count into a
 * connected or disconnected state. That state drives the light intensity, the mesh colour, the
 * mood picture shown through scr_NPCMoodBehavior and a sprite animation on scr_AnimationSC. The
 * trigger enter, stay and exit callbacks fill and empty a list of smart-cell ids, and crossing
 * NbrMinConnection starts the happy or sad path. Update mirrors the disconnected state into the
 * game manager's IDs list every frame. After each non-idle animation ends, the next one is
 * scheduled with Invoke and chosen from the stored mood.
 */
using UnityEngine;
using System.Collections.Generic;

public class scr_NPCBehavior : MonoBehaviour
{
	public enum PNJType
	{
		GeekBlanc,
		GeekNoir,
		TravailleurBlanc,
		TravailleurNoir,
		TravailleuseBlonde,
		TravailleuseBrune,
		TravailleuseGrosse,
		Boss
	}
    #region Attributs

    /// <summary>
    /// Static, so it is shared by every NPC; OnTriggerEnter adds one for each entry of a
    /// SmartCellField collider into any NPC's trigger.
    /// </summary>
    public static int PNJOnTriggerChecked;


    /// <summary>
    /// Source of each NPC's id: Start hands out the current value and then increments it. Update
    /// sets it back to 0 once the manager reports StopTheGame.
    /// </summary>
    private static int PNJIdCounter = 0;

    /// <summary>
    /// Number of distinct smart cells that must overlap this NPC before it counts as connected;
    /// with the default 1, a single field is enough.
    /// </summary>
    public int NbrMinConnection = 1;

	public PNJType TypePNJ;

    /// <summary>
    /// Number of connection to a SmartCell.
    /// </summary>
    public int CurrentNbrConnection
    {
        // Reads 0 until Start creates the list, instead of failing on null.
        get { return this.smartCellConnectedTo == null ? 0 : this.smartCellConnectedTo.Count; }
    }

    /// <summary>
    /// Intensity of the light when disconnected.
    /// </summary>
    public float disconnectedLightIntensity;

    /// <summary>
    /// Intensity of the light when NbrMinConnection connections with smartCells are set.
    /// </summary>
    public float connectedLightIntensity = 1.5f;
	
	/// <summary>
	/// Range of delays in seconds for scheduled animations; both components go through Mathf.Abs,
	/// so (-2, 5) behaves as (2, 5).
	/// </summary>
	public Vector2 TimeRandomCallAnim;
	
    /// <summary>
    /// ID of this PNJ
    /// </summary>
    private int id;
	
    /// <summary>
    /// The smart cells connected to me
    /// </summary>
    private List<int> smartCellConnectedTo;

    /// <summary>
    /// Id of PNJ
    /// </summary>
    public int Id
    {
        get { return this.id; }
    }

    /// <summary>
    /// is connected to a smart cell
    /// </summary>
    private bool connected = false;

    public bool IsConnected
    {
        get { return this.connected; }
        private set { this.connected = value; }
    }

	private scr_AnimationSC _smartAnimation;
	private scr_SoundsRessources sounds;
	
	public Texture HappyTexture, SadTexture;
	
	public List<AudioClip> Sad;
	public List<AudioClip> Hpy;
	
	private int MaxHpy;
	private int MaxSad;
	
	private bool ActivatePlaySound;
	
	public scr_NPCMoodBehavior humeurPNJ;
	
	private scr_GameManagerSC GameManager;
	
	/// <summary>
	/// Set once this geek NPC has opened the PreUIGeek prompt, so each NPC opens it at most once;
	/// FixedUpdate also uses it to stop the flicker after the prompt is gone.
	/// </summary>
	private bool PREUIGeekAlreadyLaunched;
	
	public Rect PosInTheBar;
	
	public int IndexInTheBar;
	
	/// <summary>
	/// Picks the animation that follows Idle: start leads to CycleIdle, happy to Happy and sad to
	/// Sad.
	/// </summary>
	private scr_Enums.TYPE_MOOD_NPC_SC _moodStat;

    #endregion




    #region Methods
	// Use this for initialization
	void Start ()
	{	
		IndexInTheBar = -1;
		_moodStat = scr_Enums.TYPE_MOOD_NPC_SC.start;
		PREUIGeekAlreadyLaunched = false;
		// FixedUpdate and Update read GameManager every frame, so an object tagged
		// SmartCellManager is expected in the scene.
		GameObject managerObject = GameObject.FindGameObjectWithTag ("SmartCellManager");
		if (managerObject != null)
		{
			GameManager = managerObject.GetComponent<scr_GameManagerSC>();
		}
		
        this.gameObject.SetActive(true);

        // CurrentNbrConnection reads 0 until this list exists.
        this.smartCellConnectedTo = new List<int>(0);

        if (this.light)
            this.light.intensity = this.disconnectedLightIntensity;

        this.IsConnected = false;
        // Example: three NPCs whose Start runs in the order A, B, C get ids 0, 1 and 2.
        this.id = scr_NPCBehavior.PNJIdCounter;
        scr_NPCBehavior.PNJIdCounter++;
		
		_smartAnimation = GetComponent<scr_AnimationSC>();
		
		// Starts the first idle cycle after a random delay; after that, PlayAnimationIdle
		// schedules the next animation each time a non-idle one reaches its last frame.
		Invoke("PlayAnimationCycleIdle", Random.Range(Mathf.Abs(TimeRandomCallAnim.x),Mathf.Abs(TimeRandomCallAnim.y)));
		
		this.InitReseauNPC();

        // When an object tagged Moody is found, its mood display replaces any humeurPNJ set in the
        // inspector; IsHappy and IsSad call through it.
        GameObject humeur = GameObject.FindGameObjectWithTag("Moody");

        if (humeur != null)
        {
            this.humeurPNJ = humeur.GetComponent<scr_NPCMoodBehavior>();
        }
	}
	
	void FixedUpdate()
	{
		// When any animation other than CycleIdle has played its last frame, the NPC goes back to
		// Idle and queues the next animation.
		if (_smartAnimation.TypeAnimation != scr_Enums.TYPE_ANIMATION_SC.CycleIdle && _smartAnimation.LastFrameAnimation)
		{
			PlayAnimationIdle();
		}
		
		if (!connected)
		{
            // While the NPC is disconnected, the mood becomes sad once the manager's active
            // smart-cell count reaches nbreSmartCell. This only changes which animation gets
            // scheduled next.
            if (this.GameManager.ActifSmartCellCounter >= this.GameManager.nbreSmartCell)
            {
                if (_moodStat != scr_Enums.TYPE_MOOD_NPC_SC.sad)
                {
                    _moodStat = scr_Enums.TYPE_MOOD_NPC_SC.sad;
                }
            }
        }
		
		// Once the prompt this NPC opened is closed, so that PreUiGeekDrawedOnTheScreen is null
		// again, the flicker started in OnTriggerStay is switched off.
		if (PREUIGeekAlreadyLaunched && GameManager.PreUiGeekDrawedOnTheScreen == null && this.GetComponent<scr_SmartCellFliker>().Fliker)
		{
			this.GetComponent<scr_SmartCellFliker>().Fliker = false;
		}
    }
	
	/// <summary>
	/// Switches to Idle and schedules one follow-up animation chosen from _moodStat after a random
	/// delay; does nothing while CycleIdle is playing.
	/// </summary>
	private void PlayAnimationIdle()
	{
		if (_smartAnimation.TypeAnimation != scr_Enums.TYPE_ANIMATION_SC.CycleIdle)
		{
			_smartAnimation.ChangeAnimationSprite("Idle");
			if (_moodStat == scr_Enums.TYPE_MOOD_NPC_SC.start)
			{
				// Example: with TimeRandomCallAnim set to (3, 8), the cycle idle starts between 3
				// and 8 seconds later.
				Invoke ("PlayAnimationCycleIdle", Random.Range(Mathf.Abs(TimeRandomCallAnim.x),Mathf.Abs(TimeRandomCallAnim.y)));
			}
			if (_moodStat == scr_Enums.TYPE_MOOD_NPC_SC.happy)
			{
				Invoke ("PlayAnimationHappy", Random.Range(Mathf.Abs(TimeRandomCallAnim.x),Mathf.Abs(TimeRandomCallAnim.y)));
			}
			if (_moodStat == scr_Enums.TYPE_MOOD_NPC_SC.sad)
			{
				Invoke ("PlayAnimationSad", Random.Range(Mathf.Abs(TimeRandomCallAnim.x),Mathf.Abs(TimeRandomCallAnim.y)));
			}
		}
	}


	private void PlayAnimationCycleIdle()
	{
		// CancelInvoke removes every pending invoke of this same method, so copies queued by Start
		// and PlayAnimationIdle cannot fire later; the Sad and Happy variants work the same way.
		CancelInvoke("PlayAnimationCycleIdle");
		// Skipped when this animation is already playing, so it is not restarted.
		if (_smartAnimation.TypeAnimation != scr_Enums.TYPE_ANIMATION_SC.CycleIdle)
		{
			_smartAnimation.ChangeAnimationSprite("CycleIdle");
		}
	}
	
	private void PlayAnimationSad()
	{
		CancelInvoke("PlayAnimationSad");
		if (_smartAnimation.TypeAnimation != scr_Enums.TYPE_ANIMATION_SC.Sad)
		{
			_smartAnimation.ChangeAnimationSprite("Sad");
		}
	}
	
	private void PlayAnimationHappy()
	{
		CancelInvoke("PlayAnimationHappy");
		if (_smartAnimation.TypeAnimation != scr_Enums.TYPE_ANIMATION_SC.Happy)
		{
			_smartAnimation.ChangeAnimationSprite("Happy");
		}
	}
	

    /// <summary>
    /// Check if a SmartCell is connected to my Field
    /// </summary>
    /// <param name="other">Collider of the GameObject who collides myTrigger</param>
    private void OnTriggerEnter(Collider other)
    {
        // Raises the shared counter on every entry of a smart-cell field, whether or not the cell
        // is new to this NPC.
        if (other.gameObject.tag == "SmartCellField")
        {
            scr_NPCBehavior.PNJOnTriggerChecked++;
        }
    }

	/// <summary>
	/// Runs on every physics step while a collider overlaps, so the same cell arrives again and
	/// again; the Contains check below makes each cell count once.
	/// </summary>
	void OnTriggerStay(Collider other) 
	{	

		
		if (other.gameObject.tag == "SmartCellField") 
		{
			if (PREUIGeekAlreadyLaunched.Equals(false))
			{
				if (TypePNJ.Equals(PNJType.GeekBlanc) || TypePNJ.Equals(PNJType.GeekNoir))
				{
					// The count is read before this cell is added further down. Example: with
					// NbrMinConnection 2 and one cell, the count is 0 on the first step and 1 on
					// the next, and the prompt opens on that second step.
					if (CurrentNbrConnection > 0 && CurrentNbrConnection < this.NbrMinConnection)
					{
						// The prompt opens only when none is on screen and the data manager's
						// GetFirstProvideGeek returns true; the game timer is paused first.
						if (GameManager.PreUiGeekDrawedOnTheScreen == null && GameManager.GetComponent<scr_DataManager>().GetFirstProvideGeek())
						{
                        GameManager.timer.StartPause();
							// Spawned at (1000, 1000, 1000); storing it in the manager keeps other
							// NPCs from opening a second prompt while this one exists.
							GameManager.PreUiGeekDrawedOnTheScreen = Instantiate(GameManager.PreUIGeek, new Vector3(1000,1000,1000), Quaternion.identity) as GameObject;
							PREUIGeekAlreadyLaunched = true;
							this.GetComponent<scr_SmartCellFliker>().Fliker = true;
						}
					}
				}

			}
            // Add the Id of the connected smartCell to the "memory"
			int ID = other.gameObject.transform.parent.GetComponent<scr_SmartCellBehavior>().Id;
			
			// The id comes from the scr_SmartCellBehavior on the field's parent, so each field
			// must be a child of a smart cell. A cell already in the list is ignored, so repeated
			// stay calls do not raise the count.
			if (!smartCellConnectedTo.Contains(ID))
			{
				this.smartCellConnectedTo.Add(ID);
			
				// Connects only on the step where the count reaches NbrMinConnection, and
				// IsConnected keeps the block from running again. Example: with a minimum of 2,
				// the first cell gives 1 and does nothing, the second gives 2 and connects, and a
				// third gives 3 and is skipped.
				if (CurrentNbrConnection >= this.NbrMinConnection && !IsConnected) 
				{
					if (this.light != null)
					{
						this.light.intensity = this.connectedLightIntensity;
					}
					// Color this NPC green
					this.gameObject.GetComponent<MeshRenderer>().materials[0].color = Color.green;
					
					//Il est connecté on lui met le moral à joyeux
					IsConnected = true;
					IsHappy();
					_moodStat = scr_Enums.TYPE_MOOD_NPC_SC.happy;
					// Any Sad or Happy call still pending is cancelled, so a delayed Sad cannot
					// override the Happy that is played at once.
					CancelInvoke ("PlayAnimationSad");
					CancelInvoke ("PlayAnimationHappy");
					PlayAnimationHappy();
					
					
				}
			}
		}
	}
	
    /// <summary>
    /// Remove the SmartCell of the list and check if the PNJ is still connected to SmartCells.
    /// </summary>
    /// <param name="other">Collider of the GameObject who collides myTrigger</param>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "SmartCellField")
        {
			// Removing an id that is not in the list leaves the list unchanged.
			int ID = other.gameObject.transform.parent.GetComponent<scr_SmartCellBehavior>().Id;
            this.smartCellConnectedTo.Remove(ID);
			// The whole smart cell, which is the field's parent, is destroyed when it leaves this
			// NPC's trigger.
			Destroy(other.gameObject.transform.parent.gameObject);

            // Unlike the connect path, this runs on every exit that leaves fewer than
            // NbrMinConnection cells, even when the NPC is already disconnected. Example: with a
            // minimum of 2, going from 1 cell to 0 triggers the sad mood and animation again.
            if (CurrentNbrConnection < this.NbrMinConnection)
            {
                if (this.light != null)
                {
                    this.light.intensity = this.disconnectedLightIntensity;
                }
				
				//Il n'est plus connectné on limet son moral à triste
				IsConnected = false;
				IsSad();
				
                // Put original color on this NPC
                this.gameObject.GetComponent<MeshRenderer>().materials[0].color = Color.white;
				
				//HUMEUR DU NPC
				_moodStat = scr_Enums.TYPE_MOOD_NPC_SC.sad;
				CancelInvoke ("PlayAnimationSad");
				CancelInvoke ("PlayAnimationHappy");
				PlayAnimationSad();
            }
        }
    }
	
	
	/// <summary>
	/// Keeps this NPC's id in GameManager.IDs while it is disconnected and out of the list while it
	/// is connected; the Contains checks keep at most one copy.
	/// </summary>
	void Update()
	{
		if (IsConnected.Equals(false))
		{
			if (!GameManager.IDs.Contains(this.Id))
			{
				GameManager.IDs.Add(this.Id);
			}
		}
		else
		{
			if (GameManager.IDs.Contains(this.Id))
			{
				GameManager.IDs.Remove(this.Id);
			}
		}
		
		if (GameManager.StopTheGame)
		{
			// Resetting the shared counter makes NPCs that start afterwards get ids from 0 again.
			PNJIdCounter = 0;
		}
	}
	
	/// <summary>
	/// Called by scr_NPCMoodBehavior to get a sound. The int Random.Range excludes its upper bound,
	/// so with 3 clips the index is 0, 1 or 2. An empty Hpy list gives index 0, which throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public AudioClip GoHappy()
	{
		return Hpy[Random.Range(0, Hpy.Count)];
	}
	
	public AudioClip GoSad()
	{
		return Sad[Random.Range(0, Sad.Count)];
	}
	
	/// <summary>
	/// Needs a scr_ReseauNPC on this object or below it. If its Npc still reads null after the
	/// assignment, the method retries after 0.1 s.
	/// </summary>
	private void InitReseauNPC()
	{
		this.gameObject.GetComponentInChildren<scr_ReseauNPC>().Npc = GetComponent<scr_NPCBehavior>();
		
		if (this.gameObject.GetComponentInChildren<scr_ReseauNPC>().Npc == null)
		{
			Invoke ("InitReseauNPC", 0.1f);
		}
	}

    #endregion

    /// <summary>
    /// Maps TypePNJ to the matching NPC_MOOD and requests the happy animation. scr_NPCMoodBehavior
    /// starts it at once when nothing is shown, and otherwise only when Priorite gives the new pair
    /// a lower score than the one on screen.
    /// </summary>
    public void IsHappy()
    {
        switch (this.TypePNJ)
        {
            // Boss maps to the enum member spelled Boos.
            case PNJType.Boss: 
                {
                    humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.Boos, scr_NPCMoodBehavior.TYPE_MOOD.Happy);
                    break;
                }
            case PNJType.GeekBlanc:
                {
                    humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.GeekBlanc, scr_NPCMoodBehavior.TYPE_MOOD.Happy);
                    break;
                }
            case PNJType.GeekNoir:
                {
                       humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.GeekNoir, scr_NPCMoodBehavior.TYPE_MOOD.Happy);
                       break;
                }
            case PNJType.TravailleurBlanc:
                {
                      humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.TravailleurBlanc, scr_NPCMoodBehavior.TYPE_MOOD.Happy);
                      break;
                }
             case PNJType.TravailleurNoir:
                {
                    humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.TravailleurNoir, scr_NPCMoodBehavior.TYPE_MOOD.Happy);
                    break;
                }
                  case PNJType.TravailleuseBlonde:
                {
                    humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.TravailleuseBlonde, scr_NPCMoodBehavior.TYPE_MOOD.Happy);
                    break;
                }
                  case PNJType.TravailleuseBrune:
                {
                    humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.TravailleuseBrune, scr_NPCMoodBehavior.TYPE_MOOD.Happy);
                    break;
                }
                case PNJType.TravailleuseGrosse:
                {
					humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.TravailleuseGrosse, scr_NPCMoodBehavior.TYPE_MOOD.Happy);
                    break;
				}
        }
    }

    /// <summary>
    /// Same mapping as IsHappy, but with TYPE_MOOD.Sad. Priorite scores a sad pair at 20 plus the
    /// type rank, so while a happy pair is shown (at most 17), a sad request never replaces it.
    /// </summary>
    public void IsSad()
    {
        switch (this.TypePNJ)
        {
            case PNJType.Boss:
                {
                    humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.Boos, scr_NPCMoodBehavior.TYPE_MOOD.Sad);
                    break;
                }
            case PNJType.GeekBlanc:
                {
                    humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.GeekBlanc, scr_NPCMoodBehavior.TYPE_MOOD.Sad);
                    break;
                }
            case PNJType.GeekNoir:
                {
                    humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.GeekNoir, scr_NPCMoodBehavior.TYPE_MOOD.Sad);
                    break;
                }
            case PNJType.TravailleurBlanc:
                {
                    humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.TravailleurBlanc, scr_NPCMoodBehavior.TYPE_MOOD.Sad);
                    break;
                }
            case PNJType.TravailleurNoir:
                {
                    humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.TravailleurNoir, scr_NPCMoodBehavior.TYPE_MOOD.Sad);
                    break;
                }
            case PNJType.TravailleuseBlonde:
                {
                    humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.TravailleuseBlonde, scr_NPCMoodBehavior.TYPE_MOOD.Sad);
                    break;
                }
            case PNJType.TravailleuseBrune:
                {
                    humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.TravailleuseBrune, scr_NPCMoodBehavior.TYPE_MOOD.Sad);
                    break;
                }
            case PNJType.TravailleuseGrosse:
                {
                    humeurPNJ.EnableMoodAnimation(scr_NPCMoodBehavior.NPC_MOOD.TravailleuseGrosse, scr_NPCMoodBehavior.TYPE_MOOD.Sad);
                    break;
                }
        }
    }
}
