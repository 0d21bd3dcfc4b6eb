/*
 * Blinks two lights, enclaveDroite and enclaveGauche, on separate timers driven by Invoke chains.
 * Each timing array holds seven pairs of consecutive entries, where x is seconds on and y is
 * seconds off. Update copies the current pair into ActualSequence every frame, and the On/Off
 * methods read from that copy. ChangeSequence advances both sides to the next pair, cancels
 * pending invokes and restarts both chains.
 */
using UnityEngine;

public class scr_LightEnclave : MonoBehaviour 
{
	[HideInInspector] public int 			startSequenceDroite;
	[HideInInspector] public int 			endSequenceDroite;
	[HideInInspector] public int 			startSequenceGauche;
	[HideInInspector] public int 			endSequenceGauche;
	[HideInInspector] public int 			countEnclaveDroite;
	[HideInInspector] public int 			countEnclaveGauche;
	[HideInInspector] public Light 			enclaveDroite;
	[HideInInspector] public Light 			enclaveGauche;

	[HideInInspector] public scr_PlayerControls 	PlayerControls;
	[HideInInspector] public scr_RatSettings 		RatSettings;
	[HideInInspector] public scr_MetroSettings 		MetroSettings;

	//Activation Prise
	[HideInInspector]	public bool					leftOn;
	[HideInInspector]	public bool					rightOn;
	[HideInInspector]	public bool					forceOnRight;
	[HideInInspector]	public bool					forceOnLeft;
	
	//IntelliSense
	int _i;

	/// <summary>
	/// Entries 0 to 13 form the pairs (0,1), (2,3) and so on up to (12,13).
	/// </summary>
	public Vector2[] TimingEnclaveDroite = new Vector2[14] {new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2),
															new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2)};
	
	public Vector2[] TimingEnclaveGauche = new Vector2[14] {new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2),
		new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2)};

	private Vector2[] 	ActualSequenceDroite = new Vector2[2];
	private Vector2[] 	ActualSequenceGauche = new Vector2[2];
	
	void Start () 
	{
		startSequenceDroite = 0;
		startSequenceGauche = 0;
		endSequenceDroite = 1;
		endSequenceGauche = 1;
		
		// The first On calls are scheduled through Invoke rather than run directly inside Start.
		Invoke("EnclaveDroite_On", 0.000001f);
		Invoke("EnclaveGauche_On", 0.000001f);

		forceOnLeft = false;
		forceOnRight = false;

		CheckInspectorValues();
	}
	
	void Update () 
	{	
		// These flags re-enable the light every frame, so an Off step is undone by the next
		// Update.
		if (forceOnRight)
		{
			enclaveDroite.enabled = true;
		}
		if (forceOnLeft)
		{
			enclaveGauche.enabled = true;
		}

		ActualSequenceDroite[0] = TimingEnclaveDroite[startSequenceDroite];
		ActualSequenceDroite[1] = TimingEnclaveDroite[endSequenceDroite];

		ActualSequenceGauche[0] = TimingEnclaveGauche[startSequenceGauche];
		ActualSequenceGauche[1] = TimingEnclaveGauche[endSequenceGauche];
	}
	
	void EnclaveDroite_On()
	{
		enclaveDroite.enabled = true;
		// The light stays on for x seconds of the current entry in the pair.
		Invoke("EnclaveDroite_Off", ActualSequenceDroite[countEnclaveDroite].x);
	}
	
	void EnclaveDroite_Off()
	{
		enclaveDroite.enabled = false;
		// The off time is taken from the same entry before the counter moves on. This gives entry
		// 0 on and off, then entry 1 on and off, then back to entry 0.
		Invoke("EnclaveDroite_On", ActualSequenceDroite[countEnclaveDroite].y);
		
		countEnclaveDroite ++;
		
		if (countEnclaveDroite > ActualSequenceDroite.Length -1)
		{
			countEnclaveDroite = 0;
		}
	}
	
	void EnclaveGauche_On()
	{
		enclaveGauche.enabled = true;
		Invoke("EnclaveGauche_Off", ActualSequenceGauche[countEnclaveGauche].x);
	}
	
	void EnclaveGauche_Off()
	{
		enclaveGauche.enabled = false;
		Invoke("EnclaveGauche_On", ActualSequenceGauche[countEnclaveGauche].y);
		
		countEnclaveGauche ++;
		
		if (countEnclaveGauche > ActualSequenceGauche.Length -1)
		{
			countEnclaveGauche = 0;
		}
	}
	
	void Cancel()
	{
		CancelInvoke();
	}
	
	public void ChangeSequence()
	{
		// After the last pair, (12,13), adding 2 gives an end of 15, which is past index 13, so
		// both indices wrap to (0,1).
		startSequenceDroite += 2;
		endSequenceDroite += 2;
		countEnclaveDroite = 0;
		
		if (endSequenceDroite > TimingEnclaveDroite.Length -1)
		{
			startSequenceDroite = 0;
			endSequenceDroite = 1;
		}

		startSequenceGauche += 2;
		endSequenceGauche += 2;
		countEnclaveGauche = 0;
		
		if (endSequenceGauche > TimingEnclaveGauche.Length -1)
		{
			startSequenceGauche = 0;
			endSequenceGauche = 1;
		}
		
		// Cancel calls CancelInvoke, which drops every pending On and Off for both lights before
		// the new chains are scheduled.
		StartCoroutine("Cancel");
		Invoke("EnclaveDroite_On", 0.00001f);
		Invoke("EnclaveGauche_On", 0.00001f);
	}

	void CheckInspectorValues()
	{
		//calques droits
		for(_i=0;_i<TimingEnclaveDroite.Length;_i++)
		{
			// If either component of an entry is negative, both are replaced by their absolute
			// values.
			if(TimingEnclaveDroite[_i].x < 0 || TimingEnclaveDroite[_i].y < 0)
			{
				TimingEnclaveDroite[_i].x = Mathf.Abs(TimingEnclaveDroite[_i].x);
				TimingEnclaveDroite[_i].y = Mathf.Abs(TimingEnclaveDroite[_i].y);
			}
		}
		//calques gauches
		for(_i=0;_i<TimingEnclaveGauche.Length;_i++)
		{
			if(TimingEnclaveGauche[_i].x < 0 || TimingEnclaveGauche[_i].y < 0)
			{
				TimingEnclaveGauche[_i].x = Mathf.Abs(TimingEnclaveGauche[_i].x);
				TimingEnclaveGauche[_i].y = Mathf.Abs(TimingEnclaveGauche[_i].y);
			}
		}
	}
}
