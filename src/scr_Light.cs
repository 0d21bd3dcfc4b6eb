/*
 * Drives one port's light: the four colour methods swap its texture and record the colour, and
 * handlers on the manager's static events set the Animator's IsChecking and CheckingOver bools.
 * Each frame Update watches the parent scr_Port. After a green light finishes checking while its
 * port is empty, the next use of the port clears the manager's waitingfornextdeconnectionevent,
 * but only once until FlowRewire restores the flags.
 */
using UnityEngine;

#pragma warning disable 168
#pragma warning disable 219

public class scr_Light : MonoBehaviour {
	
	public enum LightColors {Red, Yellow, Green, Black };

	public LightColors CurrentLightColor =LightColors.Black;
	
	public Texture2D[] lighttextureArray = new Texture2D[4];	// Black, red, green,yellow
	public Color[] LightColor;

	Animator am;
	
	/// <summary>
	/// Set by the manager: 1 makes lightswitch show red, any other value yellow.
	/// </summary>
	int switcher = 0;
	
	public scr_Port Upchild;

	Animator _animref;
	
	bool flowpermit1 = false;
	/// <summary>
	/// flowabsolut starts true and is cleared the first time flow clears the manager's wait flag;
	/// FlowRewire sets it back for a new board.
	/// </summary>
	bool flowabsolut = true;
	bool furthercheck =false;
	
	scr_ManagerNewStyle man;
	
	public void FlowRewire(){
	
		flowabsolut = true;
		flowpermit1 = false;
		furthercheck = false;
	}
	
	void Start () {
		am = gameObject.GetComponent<Animator>();
		
		// Subscribes to static events; OnDestroy unsubscribes. The null checks on am only guard
		// against a missing Animator.
		scr_ManagerNewStyle.AllPortsAreConnected += LauchCheckRunningAnimation;
		scr_ManagerNewStyle.AllThePortsAreWellConnected += LaunchGoodSequenceAnimation;
		scr_ManagerNewStyle.CheckingIsOver += CheckingOver;		
		
		
		// Update reads this port every frame, so the light must sit under a scr_Port parent.
		Upchild = transform.parent.GetComponent<scr_Port>();

		_animref = GetComponent<Animator>();
		man= GameObject.FindGameObjectWithTag("Manager").GetComponent<scr_ManagerNewStyle>();

		
	}
	
	void OnDestroy () {
		scr_ManagerNewStyle.AllPortsAreConnected -= LauchCheckRunningAnimation;
		scr_ManagerNewStyle.AllThePortsAreWellConnected -= LaunchGoodSequenceAnimation;
		scr_ManagerNewStyle.CheckingIsOver -= CheckingOver;
	}
	
	void Update () {
		if (Upchild.AlreadyConnected) {
				
			if (!Upchild.IsInUse ())
			{	
			
				if ((CurrentLightColor==scr_Light.LightColors.Green)
				    &&(_animref.GetBool("JumpState"))
				    &&(_animref.GetBool("CheckingOver")))
				{
					_animref.SetBool("CheckingOver",false);							
	
					flowpermit1=true;
									
					
				}
			}
			else 
			{
				
				if (flowpermit1)// si ça flow
				{	if (flowabsolut)			
					{man.waitingfornextdeconnectionevent=false;
						flowabsolut=false;
					}
					flowpermit1=false;
									
				}
			}
		
		
			// Once that first flow has happened, a used port on the second board whose animator
			// shows connected, checking and jumped clears the wait flag on every such frame.
			if (Upchild.IsInUse () && !flowpermit1 && !flowabsolut)// si ça lit
				{
			
				if (_animref.GetBool("IsConnected")&&
				    _animref.GetBool("IsChecking")&&
				    _animref.GetBool("JumpState")&&
				    man.TableauActuel == scr_ManagerNewStyle.Tableau.Tableau2)
					
					{
						man.waitingfornextdeconnectionevent=false;
						
					}
					
				}
			
		}
		
	}
	
	public void Eteindre () {
		CurrentLightColor=LightColors.Black;
		
		renderer.material.mainTexture = lighttextureArray[0];


	}
	
	public void AllumerRouge () {
		CurrentLightColor=LightColors.Red;

		renderer.material.mainTexture = lighttextureArray[1];

	}

	public void AllumerVert () {		
		CurrentLightColor=LightColors.Green;

		renderer.material.mainTexture = lighttextureArray[2];
	}

	public void AllumerJaune () {		
		CurrentLightColor=LightColors.Yellow;

		renderer.material.mainTexture = lighttextureArray[3];
	}
	
	public void LauchCheckRunningAnimation()
	{	if (am!=null) 		{
		am.SetBool("IsChecking",true);
				// Starting the check animation also locks the cable in the parent port.
				transform.parent.GetComponent<scr_Port>().lockcableinsinde();


			}
	}

	public void lightswitch()
	{	
		if (switcher==1)
		{
			AllumerRouge();
		}
		else
		{AllumerJaune();

			}
	}

	public void SetSwitch(int nm)
	{
		switcher = nm;
	}
	
	public void CheckingOver () {	
		if (am!=null) {	am.SetBool("CheckingOver",true);}

	}

	public void LaunchGoodSequenceAnimation()
	{
		
	}

	public void SetJumpState(bool value)
	{

		if (am!=null) {	am.SetBool("JumpState",true);}

		
	}
}
