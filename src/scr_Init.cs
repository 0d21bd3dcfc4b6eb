/*
 * Counts objects tagged Cable that enter this trigger; once the count equals the length of the
 * manager's tableau1Cables, the collider is turned off and Update starts the manager's timer a
 * single time, with ran as the guard.
 */
using UnityEngine;

#pragma warning disable 168
#pragma warning disable 219

public class scr_Init : MonoBehaviour {
	
	int cableinitcount;
	int cableNumber;
	
	bool ran;
	
	GameObject[] DispositionOrderedCable;
	
	// Use this for initialization
	void Start () {
		
		cableNumber = GameObject.FindGameObjectWithTag("Manager").GetComponent<scr_ManagerNewStyle>().tableau1Cables.Length;
		DispositionOrderedCable = new GameObject[cableNumber];
		
	}
	
	void OnTriggerEnter (Collider other) {
		
		if (other.tag == "Cable") {
			
			cableinitcount ++;

					
		} 
		
		if (cableinitcount == cableNumber) {
			
			this.collider.enabled = false;}
		
		
	}
	
	void Update () {

		// With an empty tableau1Cables both counts are 0, so the timer starts on the first frame.
		if ((cableinitcount == cableNumber) && !ran) {
			GameObject.FindGameObjectWithTag("Manager").GetComponent<scr_Time>().StartTimer();

			ran=true;			
		}
	}

}
