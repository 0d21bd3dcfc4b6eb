/*
 * A draggable cable that follows the mouse or first touch while dragged and otherwise slides back.
 * It returns either to its start position or, once it has been plugged, to a resting spot under
 * the last free port it entered. Trigger callbacks with ports and other cables set connected,
 * repulsed and the plugged flag, which Update reads to choose the sprite and the drag behaviour.
 * Mouse callbacks here and on the child helper drive dragging through Mouvement, Mouvementextended
 * and MouvementStoped, and the manager's static TimeIsUp event locks the cable.
 */
using UnityEngine;

public class scr_Cable : MonoBehaviour {

	public int ID;
	public bool IsInSequence;
	public Sprite PlugedTexture;
	public Sprite NormalTexture;
	public bool IsRepostionable;
	private Vector3 Extremite;
	private Transform FinalePosition;

    public bool IsDragged,IsGroundedBeetween;
	public int LastRejectionSocleID;
	public Transform SpriteAssocie;
	private GameObject player;
    public GameObject HandZoneMask;
	private scr_ManagerNewStyle Man;
	public bool locked;
    public bool ImobilizeCable;
    private Vector3 InitialCableSpritePosition;
    private GameObject UnderlyingSprite;
    public bool connected;
    public Vector3 PlugedCableSpritePositionOffset;
    private bool letrun;
    private float spritecolideratio;
    private GameObject hand;
    private SpriteRenderer _SpriteRendRef;
    private GameObject _HandRef;
    private bool isTouchScreen;
	// Use this for initialization

	void Awake () {
		Man=GameObject.Find("pre_Connecteur").GetComponent<scr_ManagerNewStyle>();	
        // Child order matters: child 0 is the mask toggled by SetMaskVisible and SetMaskInvisible,
        // and child 1 is the underlying sprite.
        UnderlyingSprite = transform.GetChild(1).gameObject;
        InitialCableSpritePosition = UnderlyingSprite.transform.position;
        spritecolideratio = transform.position.x - UnderlyingSprite.transform.position.x;
        hand = GameObject.Find("pre_Hand");
        camera =Camera.main;
        _SpriteRendRef = SpriteAssocie.GetComponent<SpriteRenderer>();
        _HandRef = hand.transform.GetChild(0).gameObject;
        
    }

    public void SetInitialPosition(Vector3 pos)
    {
        InitialPosition = pos;
    }

    public void letitrun()
    {
        letrun = true;
    }

	public void SetRejectionId(int value)
	{
		LastRejectionSocleID=value;
	}

	public void SetRepositionable()
	{
		IsRepostionable=true;
	}

	public int GetRejectionId()
	{
		return LastRejectionSocleID;
	}
	

    private bool AlreadyPluged;//le cable a deja ete placé dans un port
	
    /// <summary>
    /// The plugged flag decides which target Reposition sends the cable to.
    /// </summary>
    public void HasBeenPluged()
	{
		AlreadyPluged=true;	
	}
	
    public bool WasPluged()
	{
		return AlreadyPluged;
	}


    public void con() { connected = true; }
    public void discon() { connected = false; }


    public void HasBeenPluged(bool value)
    {
		AlreadyPluged=value;
    }
	

    private bool repulsed;
    public bool IsRepulsed()
	{
		return repulsed;
	}

	//Obsolete, pour la methode avec les enum
	public void SetInSequence()
	{
		IsInSequence=true;
	}

	public void UnsetFromSequence()
	{
		IsInSequence=false;
	}

	private bool SingleTouch;
    private bool removing;
	
    /// <summary>
    /// Zero or one touch counts as a single touch, so mouse input, which has no touches, still
    /// allows dragging.
    /// </summary>
    private void TouchCountTracking(int touchcount)
	{
        //on ne gere pas les multi touches

        if (touchcount < 2)
        {
            SingleTouch = true;
	    }
        else
        {
            SingleTouch = false;
        }
	}

	public int GetId()
	{
	return ID;
	}

    public void SetMaskInvisible()//Le cable doit pouvoir se deplacer de n'importe quel endroit du zone d'aide,la on fait un petit cache.
    {
        // The Unity null check skips a cable that is already destroyed.
        if (this != null)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public void SetMaskVisible()//Le cable doit pouvoir se deplacer de n'importe quel endroit du zone d'aide,on re-applique le cache.
    {
        transform.GetChild(0).gameObject.SetActive(true);
    }

    public void LockCable()
    {
        SetMaskInvisible();
        ImobilizeCable = true;

    }

    public void UnlockCable()
    {
        SetMaskVisible();
        ImobilizeCable = false;
 
    }

	public bool IsLocked()
	{
		return locked;
	}

    public void ColorSwap(Color NextColor)
    { 
    
    }
	
	void Start () {
		locked=false;
		isTouchScreen=false;
		IsRepostionable=true;
		IsDragged=false;
		MousePosition=camera.WorldToScreenPoint(Vector3.zero);
		touchposition=camera.WorldToScreenPoint(Vector3.zero);
        // Start overwrites InitialPosition with the current position, replacing any value set
        // through SetInitialposition before then.
        InitialPosition = transform.position;
		// ordone is the y of the Spot-tagged object and serves as the resting height in
		// Reposition.
		ordone=GameObject.FindGameObjectWithTag("Spot").transform.position.y;
        Extremite = GameObject.FindGameObjectWithTag("ExtremiteH").transform.position;
		// The handler is attached to a static event, so OnDestroy detaches it; otherwise the event
		// would keep calling LockCable on this cable after it is destroyed.
		scr_ManagerNewStyle.TimeIsUp+=new scr_ManagerNewStyle.TimeupEventHandler(LockCable);
		player= GameObject.FindGameObjectWithTag("Player");
	}

	void OnDestroy () {
		scr_ManagerNewStyle.TimeIsUp-=new scr_ManagerNewStyle.TimeupEventHandler(LockCable);
	}

    private Vector3 MousePosition;
    private Vector3 touchposition;
    private Vector3 worldposmouse,InitialPosition;
    private float x,y;
    private string ystate;
    private Vector3 newpostouch;
    private Vector3 newposmouse;
    private Camera camera;

	void Update () {
        

        TouchCountTracking(Input.touchCount);
	    if(connected)
	    {
			SpriteAssocie.transform.position=new Vector3(SpriteAssocie.transform.position.x,SpriteAssocie.transform.position.y,114.4f);
	    }
	    else
	    {
			SpriteAssocie.transform.position=new Vector3(SpriteAssocie.transform.position.x,SpriteAssocie.transform.position.y,114.3955f);
	    }

        // Dragging needs all three conditions: the drag flag, no lock from time-up or LockCable,
        // and at most one touch.
        if(IsDragged && !ImobilizeCable && SingleTouch)
            {  
		          //algo de deplacement as seen inthe unity docs   
				if(isTouchScreen)
				{
					touchposition=new Vector3(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y,transform.position.z);	
					x=touchposition.x;
					y=touchposition.y;
					// The screen point is converted using the cable's own z as depth, and the
					// result keeps that z when written to localPosition.
					Vector3 screenToWorldPointPosition = camera.ScreenToWorldPoint(new Vector3(touchposition.x,touchposition.y,transform.position.z));
			
					newpostouch=new Vector3(screenToWorldPointPosition.x,screenToWorldPointPosition.y,transform.position.z);
					
					transform.localPosition=newpostouch;
				}
				else
				{
						MousePosition=new Vector3(Input.mousePosition.x,Input.mousePosition.y,transform.position.z);
						
						worldposmouse=camera.ScreenToWorldPoint(new Vector3(MousePosition.x,MousePosition.y,transform.position.z));
						
						newposmouse=new Vector3(worldposmouse.x,worldposmouse.y,transform.position.z);
									
						transform.localPosition=newposmouse;
						
				}
    	}
    else
            { 
                //si on lache on reposition
                if (IsRepostionable)
                {
                    Reposition();
                }
            }
        
    	// Exact equality holds only once MoveTowards in Reposition has fully reached the resting
    	// spot.
    	if(transform.position==BeetweenGroundPosition && repulsed)
    	{
    		IsGroundedBeetween=true;
    	}
    	else
    	{
    		IsGroundedBeetween=false;	
    	}
    	
        if(IsRepostionable)//si l'utilisateur laisse le cable libre on recable la sprite associee
        {
        	
        	_SpriteRendRef.sprite = NormalTexture;
        	Reposition();
        }
	    
        if(connected)
        {
        	
			_SpriteRendRef.sprite = PlugedTexture;
        }

		// Clamping runs last, so every move made this frame, whether drag or reposition, stays
		// between y -20 and the top marker's y.
		transform.position=new Vector3(transform.position.x,Mathf.Clamp(transform.position.y,-20,Extremite.y),transform.position.z);
	}

	void OnTriggerEnter(Collider other)
	{
		scr_Port monscrport=other.transform.GetComponent<scr_Port>();
		scr_Cable cblcollider=other.GetComponent<scr_Cable>();
		// Because of the short-circuit, IsInUse is reached only for Port-tagged colliders. The x
		// of a free port becomes the resting x that Reposition uses for plugged cables.
		if(other.tag=="Port" && !monscrport.IsInUse())
		{

			absice=other.transform.position.x;
			FinalePosition=other.transform;
			
		}


		// When this free cable touches a plugged cable resting at the same spot, that cable loses
		// its plugged flag, so its next Reposition sends it back to its start position instead.
		if(other.tag=="Cable" && cblcollider.repulsed && cblcollider.IsGroundedBeetween && cblcollider.WasPluged() && !IsBeingDragged() && !connected && BeetweenGroundPosition==cblcollider.BeetweenGroundPosition)
		{
			cblcollider.HasBeenPluged(false);
			cblcollider.IsGroundedBeetween=false;

		
		}

	}

	void OnTriggerStay(Collider other)
	{
		scr_Cable cblcollider=other.GetComponent<scr_Cable>();
		if(other.tag=="Port" && !IsDragged)
		{
				connected=true;

		}
		
		// Releasing the mouse while overlapping a resting plugged cable clears this cable's own
		// plugged flag and grounded state.
		if(other.tag=="Cable" && cblcollider.WasPluged() && cblcollider.IsGroundedBeetween && cblcollider.repulsed && Input.GetMouseButtonUp(0))
		{
				transform.GetComponent<scr_Cable>().HasBeenPluged(false);
				transform.GetComponent<scr_Cable>().IsGroundedBeetween=false;
		}

	}




	void OnTriggerExit(Collider other)
	{
		if(other.tag=="Port")
		{

			// Only a cable marked removing, which Mouvementextended sets when the cable was
			// connected, raises the Testover flag on the Animator of the port's child 1.
			if(removing )
			 if(other.transform.GetChild(1).GetComponent<Animator>()!=null)
			{
				other.transform.GetChild(1).GetComponent<Animator>().SetBool("Testover",true);
			}
				


			// Leaving any port marks the cable repulsed and disconnected and stores that port's Id
			// as the last rejection.
			SetRejectionId(other.GetComponent<scr_Port>().Id);
			repulsed=true;
		    connected = false;
			
			_SpriteRendRef.sprite=NormalTexture;
		}
	}

	Vector3 BeetweenGroundPosition = Vector3.zero;
	float absice,ordone;
    
	public void Reposition()
    {
        SpriteAssocie.GetComponent<SpriteRenderer>().sprite=NormalTexture;
		// A cable never plugged returns home at 4 units per second and clears its rejection id.
		// One plugged before goes at 8 units per second to (last free port x, Spot y, start z) and
		// stays repulsed; a port at x=3 and a Spot at y=-2 give the target (3, -2,
		// InitialPosition.z).
		if(!AlreadyPluged)
		{
            transform.position = Vector3.MoveTowards(transform.position, InitialPosition, 4f * Time.deltaTime);

			isTouchScreen=false;
			IsDragged=false;
			LastRejectionSocleID=0;
		}
		else
		{
					repulsed = true;
					BeetweenGroundPosition = new Vector3(absice, ordone,InitialPosition.z);
					transform.position=Vector3.MoveTowards(transform.position,BeetweenGroundPosition,8f*Time.deltaTime);
					isTouchScreen=false;
                    IsDragged = false;
		}
    }

    public void Move()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 5);
    }

    public void SetInitialposition(Vector3 initialpos)
    {
        InitialPosition = initialpos;
    }

	/// <summary>
	/// Mouvement starts a drag and hands the cable to the hand object to follow. Mouvementextended
	/// also clears IsRepostionable so Update stops pulling the cable back during the drag, and
	/// MouvementStoped restores it.
	/// </summary>
	public void Mouvement()
    {
            IsDragged = true;
			locked=true;
			repulsed=false;
            _HandRef.SetActive(true);
			hand.GetComponent<scr_Hand>().SetCableTofolow(gameObject);
    }

    public void Mouvementextended()
    {
     
            locked = true;
      
			_HandRef.SetActive(true);
            hand.GetComponent<scr_Hand>().SetCableTofolow(gameObject);
            IsDragged = true;
			
            IsRepostionable = false;
        
        if(connected)
        {
        	removing=true;
        }
    }

    public void MouvementStoped()
    {
            locked = false;
            IsDragged = false;
            IsRepostionable = true;
    }

    /// <summary>
    /// The mouse callbacks act only on cables that are not connected.
    /// </summary>
    void OnMouseDown()
    { 

        if (!connected)
        {
            Mouvement();
            
            if(connected)
            {
                connected = false;
                
                _SpriteRendRef.sprite=NormalTexture;
            }

        }
    }

    void OnMouseDrag()
    {if(!connected)
        Mouvementextended();
    }

    void OnMouseUp() { if(!connected)MouvementStoped(); }
	
	
	void toucheventdrag()
	{

	    if(Input.touchCount > 0 && SingleTouch == true)
	    {
	    	isTouchScreen=true;
	        // Touch phases set the drag flag: Moved starts it, and Began and Ended clear it. With
	        // no touch or several touches, touch mode is turned off.
	        if (Input.GetTouch(0).phase == TouchPhase.Began)//si on touche la piece
	        {
	            ystate = "Began";
	            IsDragged = false;
	        }
	        if (Input.GetTouch(0).phase == TouchPhase.Moved) //si le piece est drag
	        {
	            IsDragged = true;
	            ystate = "Moving";
	        }
	        if (Input.GetTouch(0).phase == TouchPhase.Ended)//si on arrete de toucher
	        {
	            ystate = "Ended";
	            IsDragged = false;
	        }
	    }else{
	    	isTouchScreen=false;
	    }
	}

    public bool IsBeingDragged()
    {
        return IsDragged;
    }

    public void Forceposition()
    {
        IsDragged = false;

    }

}
