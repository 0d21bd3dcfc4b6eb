/*
 * Shows and hides this rat object on a timed loop driven by Invoke: Rat_On places it in one of six
 * slots on the left or right and schedules Rat_Off, which hides it and schedules the next Rat_On.
 * Each Vector4 in TimingApparutionRat gives the seconds shown (x), the seconds hidden afterwards
 * (y), the side (z, 1 left, 2 right) and the slot (w, 1 to 6). Entries are played in pairs
 * selected by startSequenceRat and endSequenceRat. While scr_PlayerControls has the player
 * jumping, ratCanMove is false and both callbacks re-invoke themselves until it turns true again.
 * ChangeSequence moves to the next pair and restarts the loop.
 */
using UnityEngine;

public class scr_RatSettings : MonoBehaviour
{
		[HideInInspector]
		public scr_LightEnclave LightEnclave;

		[HideInInspector]
		public scr_PlayerControls PlayerControls;
		
		/// <summary>
		/// Cleared by scr_PlayerControls during a jump; Update sets it again once the player is
		/// neither jumping nor hit by the rat.
		/// </summary>
		[HideInInspector]
		public bool           ratCanMove    = false;
	
		/// <summary>
		/// True while the rat is showing; the player's rat collision only counts then.
		/// </summary>
		public bool           ratIsHere     = false;
	
		[HideInInspector]
		public bool           ratIsLeft     = false;
	
		[HideInInspector]
		public bool           ratIsRight    = false;
		
		/// <summary>
		/// Indices of the pair of entries being played; they move by two, giving pairs (0,1), (2,3)
		/// and so on.
		/// </summary>
		[HideInInspector]
		public int            startSequenceRat;
	
		[HideInInspector]
		public int            endSequenceRat;
		
		private int			  _i;
	
		/// <summary>
		/// Which of the two current entries comes next; it alternates between 0 and 1.
		/// </summary>
		[HideInInspector]
		public int            countTiming = 0;
		
		/// <summary>
		/// Random value drawn on each Rat_On that decides whether CheckRotation mirrors the sprite.
		/// </summary>
		private float		  rota = 0;
		
		/// <summary>
		/// Default entries: shown 3 s, hidden 2 s, left side, slot 1.
		/// </summary>
		public Vector4[]      TimingApparutionRat = new Vector4 [] 
		    {
		        new Vector4(3f, 2f, 1, 1f),
		        new Vector4(3f, 2f, 1, 1f),
		        new Vector4(3f, 2f, 1, 1f),
		        new Vector4(3f, 2f, 1, 1f),
		        new Vector4(3f, 2f, 1, 1f),
		        new Vector4(3f, 2f, 1, 1f),
		        new Vector4(3f, 2f, 1, 1f),
		        new Vector4(3f, 2f, 1, 1f),
		        new Vector4(3f, 2f, 1, 1f),
		        new Vector4(3f, 2f, 1, 1f),
		        new Vector4(3f, 2f, 1, 1f),
		        new Vector4(3f, 2f, 1, 1f),
		        new Vector4(3f, 2f, 1, 1f),
		        new Vector4(3f, 2f, 1, 1f)
		    };
		
		/// <summary>
		/// The current pair, refreshed every frame from the two indices.
		/// </summary>
		private Vector4[]     ActualSequenceRat  = new Vector4 [2];
	
		private bool          canRandom;
	
		private GameObject    _caseLeft1;
		private GameObject    _caseLeft2;
		private GameObject    _caseLeft3;
		private GameObject    _caseLeft4;
		private GameObject    _caseLeft5;
		private GameObject    _caseLeft6;
		private GameObject    _caseRight1;
		private GameObject    _caseRight2;
		private GameObject    _caseRight3;
		private GameObject    _caseRight4;
		private GameObject    _caseRight5;
		private GameObject    _caseRight6;
		
		/// <summary>
		/// Object named pre_myPlane, whose x scale CheckRotation flips.
		/// </summary>
		private GameObject    texture;
	
		private void Start ()
		{
			startSequenceRat = 0;
			endSequenceRat   = 1;
			
			Invoke("Rat_On", 0.000001f);
			
			countTiming      = 0;
			ratIsLeft        = false;
			ratIsRight       = false;
			
			texture          = GameObject.Find("pre_myPlane");
			GetRatPositions();
			CheckInspectorValues();
		}
		
		private void Update ()
		{
			
			if(!PlayerControls.moveLeft && !PlayerControls.moveRight && !PlayerControls.ratTouched)
			{
				ratCanMove = true;
			}
			
			ActualSequenceRat[0]      = TimingApparutionRat[startSequenceRat];
			
			ActualSequenceRat[1]      = TimingApparutionRat[endSequenceRat];
		}
		
		private void Rat_On()
		{
			canRandom = true;
			
			if(canRandom)
			{
				canRandom = false;
				rota      = Random.value;
			}
			
			// While the player is jumping nothing is shown and Rat_On is invoked again almost at
			// once, polling until ratCanMove is true.
			if(ratCanMove)
			{
				ratIsHere = true;
				
				// CheckInspectorValues has reduced z to 1 or 2, so one of these branches runs.
				// Rat_Off then follows after x seconds.
				if(ActualSequenceRat[countTiming].z == 1)
				{
					ratIsLeft  = true;
					ratIsRight = false;
					
					CheckRotation();
					
					gameObject.SetActive(true);
					CheckPositionLeft();
					
				}else if(ActualSequenceRat[countTiming].z == 2)
				{
					ratIsRight = true;
					ratIsLeft  = false;
					CheckRotation();
					
					gameObject.SetActive(true);
					CheckPositionRight();
				}
				
				Invoke("Rat_Off", ActualSequenceRat[countTiming].x);
			}else{
				Invoke("Rat_On", 0.00000001f);
				
			}
		}
		
		private void Rat_Off()
		{
			// Hiding also waits out a jump. Otherwise the next appearance is scheduled y seconds
			// later, with y read from the entry just shown before countTiming advances and wraps
			// 0, 1, 0.
			if(ratCanMove)
			{
				ratIsHere  = false;
				ratIsRight = false;
				ratIsLeft  = false;
				
				gameObject.SetActive(false);
				Invoke("Rat_On" , ActualSequenceRat[countTiming].y);
				
				countTiming ++;
				
				if(countTiming > ActualSequenceRat.Length - 1)
				{
					countTiming = 0;
				}
			}else{
				Invoke("Rat_Off", 0.00000001f);
			}
			
		}
		
		/// <summary>
		/// A rota of at least 0.5 negates the x scale, so repeated picks toggle the mirror rather
		/// than set it: a scale of 1 with rota 0.7 and then 0.6 gives -1 and then 1. Smaller values
		/// leave the scale as it is.
		/// </summary>
		private void CheckRotation()
		{
			if(rota >= 0.5f)
			{
				texture.transform.localScale    = new Vector3(-texture.transform.localScale.x, texture.transform.localScale.y, texture.transform.localScale.z);
			}
			
			if(rota <= 0.5f)
			{
				texture.transform.localScale    = new Vector3(texture.transform.localScale.x, texture.transform.localScale.y, texture.transform.localScale.z);
			}
		}
		
		private void CheckPositionLeft()
		{
			// The slot is read from the current sequence that ActualSequenceRat holds.
			if(ActualSequenceRat[countTiming].w == 1)
			{
				transform.position  = _caseLeft1.transform.position;
			}
			
			if(ActualSequenceRat[countTiming].w == 2)
			{
				transform.position  = _caseLeft2.transform.position;
			}
			
			if(ActualSequenceRat[countTiming].w == 3)
			{
				transform.position  = _caseLeft3.transform.position;
			}
			
			if(ActualSequenceRat[countTiming].w == 4)
			{
				transform.position  = _caseLeft4.transform.position;
			}
			
			if(ActualSequenceRat[countTiming].w == 5)
			{
				transform.position  = _caseLeft5.transform.position;
			}
			
			if(ActualSequenceRat[countTiming].w == 6)
			{
				transform.position  = _caseLeft6.transform.position;
			}
		}
		
		/// <summary>
		/// Same slot lookup as CheckPositionLeft, but on the right-hand markers; w was already
		/// clamped to 1 to 6.
		/// </summary>
		private void CheckPositionRight()
		{
			if(ActualSequenceRat[countTiming].w == 1)
			{
				transform.position  = _caseRight1.transform.position;
			}
			
			if(ActualSequenceRat[countTiming].w == 2)
			{
				transform.position  = _caseRight2.transform.position;
			}
			
			if(ActualSequenceRat[countTiming].w == 3)
			{
				transform.position  = _caseRight3.transform.position;
			}
			
			if(ActualSequenceRat[countTiming].w == 4)
			{
				transform.position  = _caseRight4.transform.position;
			}
			
			if(ActualSequenceRat[countTiming].w == 5)
			{
				transform.position  = _caseRight5.transform.position;
			}
			
			if(ActualSequenceRat[countTiming].w == 6)
			{
				transform.position  = _caseRight6.transform.position;
			}
		}
		
		/// <summary>
		/// With 14 entries the pairs run from (0,1) to (12,13). Advancing from (12,13) gives an end
		/// index of 15, past index 13, so it wraps to (0,1). Every pending invoke is cancelled and
		/// the rat reactivated before the loop restarts.
		/// </summary>
		public void ChangeSequence()
		{
			startSequenceRat += 2;
			endSequenceRat   += 2;
			
			countTiming       = 0;
			
			if(endSequenceRat > TimingApparutionRat.Length - 1)
			{
				startSequenceRat = 0;
				endSequenceRat   = 1;
			}
			
			Cancel();
			
			gameObject.SetActive(true);
			Invoke("Rat_On", 0.00001f);
		}
		
		private void Cancel()
		{
			// Cancels every pending Invoke on this component, both Rat_On and Rat_Off.
			CancelInvoke();
		}
	
		
		private void CheckInspectorValues()
		{
			for (_i = 0; _i < TimingApparutionRat.Length; _i++)
			{
				// If any of x, y or z is negative, all three are made absolute.
				if (TimingApparutionRat[_i].x < 0 || TimingApparutionRat[_i].y < 0 || TimingApparutionRat[_i].z < 0)
				{
					TimingApparutionRat[_i].x = Mathf.Abs(TimingApparutionRat[_i].x);
					TimingApparutionRat[_i].y = Mathf.Abs(TimingApparutionRat[_i].y);
					TimingApparutionRat[_i].z = Mathf.Abs(TimingApparutionRat[_i].z);
				}
			}
				
			for (_i = 0; _i < TimingApparutionRat.Length; _i++)
			{
				// An even z maps to 2 (right) and any other value to 1 (left): 4 gives 2, 3 gives
				// 1 and 0 gives 2.
				if(TimingApparutionRat[_i].z % 2 == 0)
				{
					TimingApparutionRat[_i].z = 2;
				}else{
					TimingApparutionRat[_i].z = 1;
				}
			}
				
			for (_i = 0; _i < TimingApparutionRat.Length; _i++)
			{
					
				// w is clamped to the six available slots.
				if(TimingApparutionRat[_i].w < 1)
				{
					TimingApparutionRat[_i].w = 1;
				}
					
				if(TimingApparutionRat[_i].w > 6)
				{
					TimingApparutionRat[_i].w = 6;
				}
			}
			
			
		}
	
		
		private void GetRatPositions()
		{
			// Slot markers are looked up by name once in Start; the CheckPosition methods copy
			// their positions.
			_caseLeft1   = GameObject.Find("PosLeft_1");
			_caseLeft2   = GameObject.Find("PosLeft_2");
			_caseLeft3   = GameObject.Find("PosLeft_3");
			_caseLeft4   = GameObject.Find("PosLeft_4");
			_caseLeft5   = GameObject.Find("PosLeft_5");
			_caseLeft6   = GameObject.Find("PosLeft_6");
			_caseRight1  = GameObject.Find("PosRight_1");
			_caseRight2  = GameObject.Find("PosRight_2");
			_caseRight3  = GameObject.Find("PosRight_3");
			_caseRight4  = GameObject.Find("PosRight_4");
			_caseRight5  = GameObject.Find("PosRight_5");
			_caseRight6  = GameObject.Find("PosRight_6");
		}
}
