/*
 * Runs a one-board version of the puzzle: at start it draws a random cable ID for each port and
 * starts the timer. Each frame in which every port is in use, it raises AllPortsAreConnected. Once
 * Penality seconds have passed since the first such frame, it raises CheckingIsOver, lights each
 * port green or yellow and compares the ports, sorted by Id, with the drawn sequence, raising
 * AllThePortsAreWellConnected on a match. Without a subscriber to AllPortsAreConnected, none of
 * the checking runs.
 */
using System;
using UnityEngine;

#pragma warning disable 168
#pragma warning disable 219

public class scr_ManagerMasterConnect : MonoBehaviour
{
	
	public delegate void AllportconnectedEventHandler();
	public delegate void AllGreatConnectedEventHandler();
	public delegate void CheckingOverEventHandler();
	
	public static event AllportconnectedEventHandler AllPortsAreConnected;
	public static event AllGreatConnectedEventHandler AllThePortsAreWellConnected;
	public static event CheckingOverEventHandler CheckingIsOver;
	
	scr_Cable[] ListCables;
	scr_Port[] listPorts;
	
	public float GameTime;
	public float Penality;
	
	int[] CorrectSequence;
	
	string portstext;
	string resulttext;
	
	float timetrap;
	bool runonce =true;

	void Start()
	{
		ListCables = GameObject.FindObjectsOfType<scr_Cable>();
		listPorts = GameObject.FindObjectsOfType<scr_Port>();

		resulttext = "Nothing";
		portstext="yeah!";
		
		// One distinct cable a port, drawn at random, held as the cables' ids.
		CorrectSequence = SortingCableGoodSequence();
		for (int i = 0; i < CorrectSequence.Length; i++)
			CorrectSequence[i] = ListCables[CorrectSequence[i]].GetId();

		GetComponent<scr_Time>().StartTimer ();
	}
	
	void SetCodeColors()
	{
		int i = 0;
		
		// Ports are paired with CorrectSequence by index; isTheGoodSequence sorts listPorts in
		// place, so after its first run the pairing follows port Id.
		foreach (scr_Port p in listPorts) {
			
			if(p.CableConnectedId==CorrectSequence[i])
				p.GetLightAnimator().GetComponent<scr_Light>().AllumerVert();
			else
				p.GetLightAnimator().GetComponent<scr_Light>().AllumerJaune();
			i++;
			
		}
		
		
		
		
	}
	
	/// <summary>
	/// In-place bubble sort by ascending Id; each pass compares every neighbour pair.
	/// </summary>
	void ordonnerTableau(scr_Port[] PortList, int tailleTableau)
	{int j;
		for (int i=0; i<tailleTableau-1; i++)
		{
			for (j=0; j<tailleTableau-1; j++)
			{if (PortList[j].Id>PortList[j+1].Id)
				{
					scr_Port sec=PortList[j];
					PortList[j]=PortList[j+1];
					PortList[j+1]=sec;
				}
			}
		}
	}
	
	void CaptureTheTime(float actualtime)
	{
		timetrap=actualtime;
	}
	
	int[] strangesorting(int[] tableauav)
	{
		int r;
		int t;
		
		int[] tableau = new int[tableauav.Length];
		
		for (int i = 0; i < tableauav.Length; i++)
		{tableau[i] = tableauav[i];}
		
		// Random.Range with ints excludes its upper bound, so t stays in 0..Length-2 and the last
		// element never moves: with three items, index 2 keeps its value.
		for (int i = 0; i < tableauav.Length - 1; i++)
		{
			
			r = tableau[i];
			t = UnityEngine.Random.Range (0, tableauav.Length -1);
			
			if (t != i) {
				
				tableau[i] = tableau[t];
				tableau[t] = r;
			}
		}
		return tableau;
	}
	
	/// <summary>
	/// Draws cable indexes until each is distinct from those already kept; it needs at least as
	/// many cables as ports, or the loop never ends.
	/// </summary>
	public int[] SortingCableGoodSequence()
	{
		int[] hasardous_int = new int[listPorts.Length];
		
		int i = 0;
		
		while(i < listPorts.Length)
		{
			int numberasked = UnityEngine.Random.Range (0, ListCables.Length);
			bool alreadytaken = false;
			if (i > 0) {
				for (int j = 0; j < i; j++) {
					if (hasardous_int[j].Equals (numberasked))
						alreadytaken = true;
				}
				
				if (!alreadytaken)
					hasardous_int [i] = numberasked;
			} else {
				hasardous_int[i]= numberasked;
			}
			
			if (!alreadytaken)
				i++;
			
		}
		
		for (int v = 0; v < listPorts.Length; v++) {
			Debug.Log ("Sequence on "+v+"is == "+hasardous_int[v]);
		}
		
		
		
		return (hasardous_int);
	}
	
	public bool IsAllPortsConnected() {
		
		int k = 0;
		bool IsAllConnect=true;
		
		// Stops at the first free port; an empty port list counts as all connected.
		while ((k < listPorts.Length)&&IsAllConnect.Equals(true))
		{
			
			if (listPorts [k].IsInUse ().Equals (false)) {
				IsAllConnect = false;
				
			} else
				k++;
			
		} 
		return IsAllConnect;
	}
	
	public bool isTheGoodSequence()
	{
		bool valide = true; 
		int i=0;
		
		ordonnerTableau(listPorts, listPorts.Length);
		
		while (i < CorrectSequence.Length && valide.Equals(true))
		{
			if(!listPorts[i].CableConnectedId.Equals(CorrectSequence[i]))
			{valide = false;	
			}else i++;
		}
		return valide;
	}
	
	public float SendMaxTime()
	{return GameTime;}
	
	void OnGUI () {
	
		GUI.Label(new Rect(620,10, 400, 50), resulttext);
		GUI.Label (new Rect(420, 70, 400, 50), portstext);
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(IsAllPortsConnected())
		{portstext = " All Ports Connected";
			
			if (AllPortsAreConnected != null) {
				
				AllPortsAreConnected ();
				
				if (runonce)
				{
					CaptureTheTime(Time.timeSinceLevelLoad);
					runonce=false;
				}
				
				// runonce is never set back, so the delay counts from the first all-connected
				// frame: full at 10 s with Penality 3 means checks run on every such frame from 13
				// s.
				if(Time.timeSinceLevelLoad >= timetrap + Penality)
				{
					if (CheckingIsOver!=null)
					{CheckingIsOver();
					}
					
					SetCodeColors();
					
					if (isTheGoodSequence())
					{resulttext = "WON!!!";
						
						if (AllThePortsAreWellConnected != null) {AllThePortsAreWellConnected();}
						
					}
					
					else{resulttext ="Wait results!!!" + isTheGoodSequence();
					}
				}
				
			}
			
			
			
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Application.Quit();	
			}
			
		}
		else
		{portstext="A or Some Ports are not connected";
		}
	}
}
