/*
 * Forwards drags on this child collider to the parent cable while the left mouse button is held.
 * When the button is released after the pointer has left this collider, it stops the cable's
 * movement.
 */
using UnityEngine;

public class scr_Cbadditional : MonoBehaviour {

	scr_Cable cab;
	bool actionoccuring;
	bool exitedovercable;

    Animator AvatarAnim;

	void Start () {
		cab=transform.parent.GetComponent<scr_Cable>();
	}
	
	void OnMouseDrag()
	{
		if(!cab.connected && actionoccuring)
			cab.Mouvementextended();
	}

    void OnMouseExit()
    {
    	exitedovercable=true;
    }
	
	void Update () 
	{
		if(Input.GetKey(KeyCode.Mouse0))
		{
			actionoccuring=true;
		}
		else if(Input.GetKeyUp(KeyCode.Mouse0) && exitedovercable==true)
		{
			actionoccuring=false;
			if(!cab.connected)
			{
				cab.MouvementStoped();
				exitedovercable=false;
			}
		}
	}
}
