/*
 * Blinks metroLight through an Invoke chain. Each pair of entries in TimingLightMetro gives
 * seconds on (x) and seconds off (y), Update copies the active pair into
 * ActualSequencesLightMetro, and ChangeSequence moves to the next pair and restarts the chain.
 */
using UnityEngine;

public class scr_LightMetro : MonoBehaviour 
{
	private int 	_countLightMetro;

	public 	Light 	metroLight;
	
	public 	Vector2[] 	TimingLightMetro = new Vector2[14] {new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2),
														 new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2), new Vector2(3,2)};

	private Vector2[] 	ActualSequencesLightMetro = new Vector2[2];

	// res intellisense
	int _i;
	int _startSequence;
	int _endSequence;
	
	void Start () 
	{
		Invoke("MetroLight_On", 0.000001f);
		
		_startSequence = 0;
		_endSequence = 1;
		
	
		
		CheckInspectorValues();
	}
	
	void Update () 
	{	
		ActualSequencesLightMetro[0] = TimingLightMetro[_startSequence];
		ActualSequencesLightMetro[1] = TimingLightMetro[_endSequence];
	}
	
	void MetroLight_On()
	{
		metroLight.enabled = true;
		// The on time comes from the entry selected by _countLightMetro, which alternates between
		// 0 and 1.
		Invoke("MetroLight_Off", ActualSequencesLightMetro[_countLightMetro].x);
	}
	
	void MetroLight_Off()
	{
		metroLight.enabled = false;
		Invoke("MetroLight_On", ActualSequencesLightMetro[_countLightMetro].y);
		
		_countLightMetro ++;
		
		if (_countLightMetro > ActualSequencesLightMetro.Length -1)
		{
			_countLightMetro = 0;
		}
	}
	
	void CheckInspectorValues()
	{
		for(_i=0;_i<TimingLightMetro.Length;_i++)
		{
			if(TimingLightMetro[_i].x < 0 || TimingLightMetro[_i].y < 0)
			{
				TimingLightMetro[_i].x = Mathf.Abs(TimingLightMetro[_i].x);
				TimingLightMetro[_i].y = Mathf.Abs(TimingLightMetro[_i].y);
			}
		}
	}

	public void ChangeSequence()
	{
		_startSequence += 2;
		_endSequence += 2;
		_countLightMetro = 0;
		
		// With 14 entries, the pair after (12,13) would end at 15, so the indices wrap to (0,1).
		if (_endSequence > TimingLightMetro.Length -1)
		{
			_startSequence = 0;
			_endSequence = 1;
		}
		
		// Pending On and Off calls are dropped so that only the restarted chain runs.
		Cancel();
		Invoke("MetroLight_On", 0.00001f);
	}
	
	void Cancel()
	{
		CancelInvoke();
	}
}
