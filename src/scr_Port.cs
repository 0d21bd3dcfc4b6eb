using UnityEngine;

/// <summary>
/// Port on the board that a dragged cable snaps into. While one cable is held, the port counts as
/// in use and ignores other cables.
/// </summary>
public class scr_Port : MonoBehaviour
{
	public int Id;								// numero du port ( sert de référence pour le rejet)
	[HideInInspector]public int CableConnectedId;
	public Animator lumos;
	public Vector3 transitionfrom;				// position2D setted on BackGround layer
	[HideInInspector]public bool AlreadyConnected;// le câble est bien connecté a la prise

	public scr_Light RelatedLight;
	[HideInInspector] public int googid;		// id du port generer via JSON
	/// <summary>
	/// Set when a cable is accepted in OnTriggerStay. It is cleared when CableConnectedId returns
	/// to 0 or when SetFree is called.
	/// </summary>
	private bool  InUse;						// le port as-t-il eu affaire a un cable
	private scr_Cable cableconnected;			// lien vers le script du cable connecté au port
	private scr_ManagerNewStyle LogicManager;	// lien vers le manager
	private Vector3 InitialSpritePosition;		// vecteur temporaire de position initial du cable
	private Vector3 PlugedSpriteOffset;         // valeur de petterbation de la position du cable branché sur le port (lorsqu'il est branché) 

	/// <summary>
	/// Allows one connection per entry. It is re-armed only when the first object enters a free
	/// port.
	/// </summary>
	private bool Runonce=true;					// processus BoolOn/Off temporaire 1/2
	/// <summary>
	/// Count of colliders currently inside the trigger. OnTriggerExit uses it to tell a real unplug
	/// from an overlap ending.
	/// </summary>
	private int numberofobjectsinside;			// processus temporaire 2/2
	/// <summary>
	/// inside is the cable that entered most recently. element is the cable that left most
	/// recently.
	/// </summary>
	private scr_Cable inside, element;			// processus temporaire 3/2

	//return l'instance de cable connecté au port
	public scr_Cable  GetConnectedCable(){
		return cableconnected;
	}
	//return si le port subit une connexion
	public bool IsInUse(){
		return InUse;
	}

	public void SetFree()
	{
		InUse=false;
	}
	public void lockcableinsinde()
	{
		if(cableconnected!=null)
		{
			cableconnected.LockCable();
		}
	}
	/// <summary>
	/// Unlocks the connected cable and sends it back to its position. If no cable is connected, it
	/// acts on the last cable that entered the trigger.
	/// </summary>
	public void realeasecable()
	{
		if(cableconnected!=null)
		{
			cableconnected.UnlockCable();
			cableconnected.IsRepostionable=true;
			cableconnected.Reposition();
		}
		else if(cableconnected==null)
		{
			inside.UnlockCable();
			inside.IsRepostionable=true;
			inside.Reposition();
		}
	}
	public Animator GetLightAnimator()
	{
		return lumos;
	}
	public scr_Light GetLight()
	{
		// Expects the scr_Light to be on the first child. It does not use the RelatedLight field.
		return transform.GetChild(0).GetComponent<scr_Light>();
	}
	void ResetAllAnimatorBoolean()
	{
		lumos.SetBool("IsConnected",false);
		lumos.SetBool("IsChecking",false);
		lumos.SetBool("CheckingOver",false);
		lumos.SetBool("GoodSequence",false);
	}
	void Start ()
	{
		InUse=false;
		LogicManager=GameObject.FindGameObjectWithTag("Manager").GetComponent<scr_ManagerNewStyle>();
		// Only the x value of the offset is ever used, in pushcablesprite.
		PlugedSpriteOffset=new Vector3(LogicManager.ConnectedSpriteOffset,0,0);
	}
	
	void Update ()
	{
		// A cleared cable id means the cable left, so the port becomes free even without SetFree.
		if(InUse && CableConnectedId == 0 )
		InUse=false;
	}

	void OnTriggerEnter(Collider other)
	{
		numberofobjectsinside++;
		inside=other.GetComponent<scr_Cable>();
		// Re-arm only on the first entry into an empty, free port. A second cable sliding in will
		// not reconnect.
		if(!InUse && numberofobjectsinside==1){Runonce=true;}
	}
	void OnTriggerStay(Collider other)
	{
		if(!InUse)
		{
			// While the port is free, the candidate follows whichever collider is being processed.
			cableconnected=other.GetComponent<scr_Cable>();
		}
		if(cableconnected!=null
		   && other.gameObject.GetInstanceID()==cableconnected.gameObject.GetInstanceID()
		   && Runonce
		   && !cableconnected.IsLocked()
		   && !IsInUse())
		{
			InUse=true;
			cableconnected.IsRepostionable=false;
			CableConnectedId=cableconnected.GetId();
			cableconnected.HasBeenPluged();
			lumos.SetBool("IsConnected",true);
			LogicManager.ConnectionEvent();
		    if(cableconnected!=null){cableconnected.SetMaskInvisible();}
			AlreadyConnected=true; 
			// Snaps the cable onto the port in x and y. It keeps the cable's own z so its draw
			// depth is unchanged.
			cableconnected.transform.position=new Vector3(transform.position.x,transform.position.y,cableconnected.transform.position.z);
			Runonce=false;
		}
	}
	void OnTriggerExit(Collider other)
	{
		numberofobjectsinside--;
		element=other.GetComponent<scr_Cable>();
		element.IsRepostionable=true;
		// If exactly one object is still inside and the one leaving is not the plugged cable, that
		// cable stays plugged and nothing is reset. Anything else runs the full disconnect.
		if(numberofobjectsinside == 1 && (!InUse || element!=cableconnected)){
		}
		else
		{
			CableConnectedId=0;
			ResetAllAnimatorBoolean();
			LogicManager.DeconnectionEvent();
			element.SetMaskVisible();
			element.discon();
			LogicManager.SetRunnable();
			element.SetRejectionId(Id);
			element.discon();
			element.letitrun();
		}
	}
	//fonction pour remuer le sprite du cable en cas de rejet
	void pushcablesprite(int sign) // _ 1 ou _ -1 ou 1 ou -1
	{
		// Moves child 1 of the cable along x by sign times the offset. For example, with sign -1
		// and an offset of 0.3, the sprite shifts 0.3 left.
		cableconnected.transform.GetChild(1).position=new Vector3(cableconnected.transform.GetChild(1).position.x+sign*PlugedSpriteOffset.x,cableconnected.transform.GetChild(1).position.y,cableconnected.transform.GetChild(1).position.z);
	}

}
