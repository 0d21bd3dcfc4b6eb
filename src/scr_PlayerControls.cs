/*
 * Drives the player between two repair routers and two side enclaves. The first press picks the
 * router on the pressed half of the screen and the player walks there. Presses on that same half
 * while standing at it count as repair clicks until the manager's required count is reached, and
 * then the target switches to the other router. In metro mode, tilting the device past
 * tiltSensibitity jumps the player toward an enclave at a per-frame speed worked out once per
 * jump. The trigger enter and exit callbacks flip the sprite, switch animations and set the flags
 * Update reads, and they hold the rat and force the enclave lights while the player jumps. OnGUI
 * fills the screen width that every left/right test halves.
 */
using UnityEngine;

public class scr_PlayerControls : MonoBehaviour
{
		/// <summary>
		/// Set by a leftward tilt in metro mode. Both move flags are cleared only when
		/// MetroSettings.isMetro becomes false, and while one is set a tilt the other way is
		/// ignored.
		/// </summary>
		[HideInInspector]
		public bool			moveLeft           = false;
	
		[HideInInspector]
		public bool			moveRight          = false;
	
		[HideInInspector]
		public bool			ratTouched         = false;
	
		[HideInInspector]
		public bool			metroTouched       = false;
	
		/// <summary>
		/// Becomes true on the first press and stays true; walking toward a router only happens
		/// once it is set.
		/// </summary>
		[HideInInspector]
		public bool			touch              = false;
	
		/// <summary>
		/// True only while the player stands in a router trigger; presses count as repair clicks
		/// only then.
		/// </summary>
		[HideInInspector]
		public bool			canCount           = false;
	
		[HideInInspector]
		public bool			playerIsLeft       = false;
	
		[HideInInspector]
		public bool			playerIsRight      = false;
	
		/// <summary>
		/// Hides both lumG and lumD while true; entering either router clears it.
		/// </summary>
		[HideInInspector]
		public bool			canPauseSequence   = false;
	
		/// <summary>
		/// Requests a one-time speed calculation, so a jump's speed is fixed from the distance at
		/// its start instead of shrinking as the player closes in.
		/// </summary>
		[HideInInspector]
		public bool			getSpeed           = false;
		
		[HideInInspector]
		public scr_ManangerMetroRush ManangerMetroRush;
		
		[HideInInspector]
		public scr_LightEnclave LightEnclave;
		
		[HideInInspector]
		public scr_RatSettings RatSettings;
		
		[HideInInspector]
		public scr_MetroSettings MetroSettings;
		
		[HideInInspector]
		public GameObject			enclaveGauche;
		
		[HideInInspector]
		public	GameObject		enclaveDroite;
		
		[HideInInspector]
		public GameObject		routeurDroite;
		
		[HideInInspector]
		public	GameObject		routeurGauche;
	
		[HideInInspector]
		public GameObject		Rat;
	
		[HideInInspector]
		public GameObject		Camera;
	
		public GameObject		lumG;
		public GameObject		lumD;
		public GameObject		Quad1;
		public GameObject		Quad2;
	
		private int				_maxTextureWight    = 100;
		private float			_accelerationX      = 0f;
		private float			_dist               = 0f;
		private float			_speed              = 0f;
		private float			_ratioWidthLeft     = 0f;
		private float			_ratioWidthRight    = 0f;
		private float			_ratioHeightLeft    = 0f;
		private float			_ratioHeightRight   = 0f;
	
		/// <summary>
		/// Level time of the last press, used with noClicDelay to fall back to the idle animation.
		/// </summary>
		private float			_lastTapTime        = 0f;
	
		/// <summary>
		/// Longer screen side in pixels, filled by OnGUI; it stays zero until the first OnGUI call.
		/// </summary>
		private int				_width              = 0;
	
		private int				_height             = 0;
	
		/// <summary>
		/// Repair clicks counted for the router currently targeted, reset to zero when it reaches
		/// that router's required count.
		/// </summary>
		private int				_actualTouch;
	
		/// <summary>
		/// Per-router copy of _actualTouch, so each progress quad keeps its level after the target
		/// switches away.
		/// </summary>
		private int				_progressStateLeft  = 0;
	
		private int				_progressStateRight = 0;
	
		private Texture2D	progressRight;
		private Texture2D	progressLeft ;
	
		
		[HideInInspector]
		public AudioSource		ratKillSound;
		
		/// <summary>
		/// Cleared on entering any trigger and set again on leaving one, so footsteps only play
		/// between triggers.
		/// </summary>
		private bool			_canPlayStepSound   = true;
	
		[HideInInspector]
		public AudioSource		working;
		
		private bool			_gameStarted        = false;
	
		[HideInInspector]
		public AudioSource		metroKillSound;
	
		public bool				canWalk            = true;
		
		[HideInInspector]
		public AudioClip		footSteps_1;
		
		[HideInInspector]
		public AudioClip		footSteps_2;
		
		[HideInInspector]
		public AudioClip		footSteps_3;
		
		[HideInInspector]
		public AudioClip		footSteps_4;
		
		[HideInInspector]
		public AudioClip		footSteps_5;
		
		[HideInInspector]
		public AudioClip		footSteps_6;
		
		[HideInInspector]
		public AudioClip		footSteps_7;
		
		[HideInInspector]
		public AudioClip		footSteps_8;
		
		/// <summary>
		/// Footstep clip index from 1 to 8, chosen by PlayRandomStep.
		/// </summary>
		private int				_numberStep;
	
		/// <summary>
		/// Set by a counted repair press. A jump, a press on the wrong half or leaving a trigger
		/// clears it. It only drives the repareRouteur animation.
		/// </summary>
		private bool			_canRepare          = false;
	
		/// <summary>
		/// Lets the first walk toward the right router flip the sprite once; later flips happen in
		/// the trigger callbacks.
		/// </summary>
		private bool			_canFirstRotate     = true;
	
		private bool			_canJump            = false;
	
		private	bool			_canRandomStep      = true;
	
		/// <summary>
		/// Makes the screen-half choice of the first target router happen only once.
		/// </summary>
		private bool			_firstTouch         = true;
	
		/// <summary>
		/// Which router the player walks to and counts clicks for; this code never sets both at
		/// once.
		/// </summary>
		private bool			_goLeft             = false;
		
		private bool			_goRight            = false;
	
		public	Texture2D		tex_Fort;
	
		public	Texture2D		tex_Moyen;
	
		public	Texture2D		tex_Faible;
	
		public	Texture2D		tex_Excelent;
		
		public	Texture2D		tex_nul;
	
		/// <summary>
		/// Units per second toward a router; Update scales it by Time.deltaTime.
		/// </summary>
		public  float			playerWalkSpeed;
	
		/// <summary>
		/// Absolute acceleration.x a tilt must exceed to start a jump; CheckInspectorValues keeps
		/// it between 0 and 1.
		/// </summary>
		public	float			tiltSensibitity        = 0.5f;
	
		public	float			textureLeftSize        = 100f;
	
		public	float			textureRightSize       = 100f;
	
		/// <summary>
		/// Divides the jump distance to give the per-frame step; its sign is ignored.
		/// </summary>
		public  float			timeForJump;
	
		[HideInInspector]
		public int				numberOfTouch;
		
		private bool			_canIdle               = false;
		
		/// <summary>
		/// True while standing at a router, and it lets the noClicDelay timeout switch to idle.
		/// </summary>
		private bool			_canWaitForIdle	       = false;
		
		/// <summary>
		/// Seconds without a press, while at a router, before the idle animation plays.
		/// </summary>
		public float			noClicDelay            = 1f;
		
		private scr_AnimationMR	_AnimationMR;
	
		
		public int				XPosTextureLeft;
	
		public int				YPosTextureLeft;
	
		public int				XPosTextureRight;
	
		public int				YPosTextureRight;
	
		private GameObject		_posGUILeft;
	
		private GameObject		_posGUIRight;
		
		private void Start()
		{
			Input.multiTouchEnabled = true;
			progressRight = tex_nul;
			progressLeft  = tex_nul;
			
			_canPlayStepSound   = true;
			_canFirstRotate     = true;
			_canRandomStep      = true;
			_firstTouch         = true;
			canWalk             = true;
			_canRepare          = false;
			_canIdle            = false;
			touch               = false;
			moveLeft            = false;
			moveRight           = false;
			metroTouched        = false;
			ratTouched          = false;
			canCount            = false;
			playerIsLeft        = false;
			playerIsRight       = false;
			getSpeed            = false;
			_goLeft             = false;
			_goRight            = false;
			
			
			_posGUILeft      = GameObject.Find("RouteurGauche");
			
			_posGUIRight     = GameObject.Find("RouteurDroite");
			
			// Update and both trigger callbacks use this component, so a scr_AnimationMR must
			// exist on this object or a child.
			_AnimationMR     = GetComponentInChildren<scr_AnimationMR>();
			
			_AnimationMR.ChangeAnimationSprite("idle");
			
			// Clamps tiltSensibitity before the first Update reads it.
			CheckInspectorValues();
		}
	
		
		private void Update()
		{
			// Picks the right quad's texture from repair progress. Later checks override earlier
			// ones, so the highest threshold reached wins. With 9 required clicks: 2 gives Faible,
			// 4 or 6 gives Moyen, 7 gives Fort and 9 gives Excelent. A value of 0, 1 or exactly 3
			// matches no branch and keeps the previous texture.
			if(_progressStateRight > 1 && _progressStateRight < ManangerMetroRush.clickPourReparerRouteurDroite / 3)
			{
				Quad2.renderer.material.mainTexture = tex_Faible;
			}
			
			if(_progressStateRight > ManangerMetroRush.clickPourReparerRouteurDroite / 3)
			{
				Quad2.renderer.material.mainTexture = tex_Moyen;
			}
			
			if(_progressStateRight > ManangerMetroRush.clickPourReparerRouteurDroite / 3 * 2)
			{
				Quad2.renderer.material.mainTexture = tex_Fort;
			}
			
			if(_progressStateRight >= ManangerMetroRush.clickPourReparerRouteurDroite)
			{
				Quad2.renderer.material.mainTexture = tex_Excelent;
			}
			
			
			
			// Same thresholds for the left quad, measured against the left router's required
			// clicks.
			if(_progressStateLeft > 1 && _progressStateLeft < ManangerMetroRush.clickPourReparerRouteurGauche / 3)
			{
				Quad1.renderer.material.mainTexture = tex_Faible;
			}
			
			if(_progressStateLeft > ManangerMetroRush.clickPourReparerRouteurGauche / 3)
			{
				Quad1.renderer.material.mainTexture = tex_Moyen;
			}
			
			if(_progressStateLeft > ManangerMetroRush.clickPourReparerRouteurGauche / 3 * 2)
			{
				Quad1.renderer.material.mainTexture = tex_Fort;
			}
			
			if(_progressStateLeft >= ManangerMetroRush.clickPourReparerRouteurGauche)
			{
				Quad1.renderer.material.mainTexture = tex_Excelent;
			}
			
			if(canPauseSequence)
			{
				lumD.SetActive(false);
				lumG.SetActive(false);
			}else{
				lumD.SetActive(true);
				lumG.SetActive(true);
			}
	
			
			// Runs on the frame after the first press, because touch is only set further down
			// Update. A press exactly on the midline picks neither router.
			if(touch && _firstTouch)
			{
				if(Input.mousePosition.x > _width / 2)
				{
					
					_goRight    = true;
					
				}else if(Input.mousePosition.x < _width / 2)
				{
					
					_goLeft     = true;
					
				}
				
				_firstTouch = false;
			}
			
			
			
			if(touch && _goRight)
			{
				_canIdle = false;
				// Negates a positive x scale once on the first walk to the right router; an
				// already negative scale is left alone.
				if(_canFirstRotate)
				{
					if(transform.localScale.x > 0)
					{
						transform.localScale    = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
					}
					_canFirstRotate     = false;
				}
				
				// canWalk is cleared on reaching a router, so the player stays put there while
				// clicks are counted.
				if(canWalk)
				{
					if(_AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.walkNearRouteur)
					{
						_AnimationMR.ChangeAnimationSprite("walkNearRouteur");
					}
					transform.position  = Vector3.MoveTowards(
						transform.position, 
						routeurDroite.transform.position, 
						Time.deltaTime * playerWalkSpeed);
				}
				
				// Once enough clicks are counted, the counter restarts at zero, walking resumes
				// and the target becomes the left router.
				if(_actualTouch == ManangerMetroRush.clickPourReparerRouteurDroite)
				{
					canWalk        = true;
					_actualTouch   = 0;
					_goRight       = false;
					_goLeft        = true;
					
				}
				
			}
			
			if(touch && _goLeft)
			{
				
				if(canWalk)
				{
					
					if(_AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.walkNearRouteur)
					{
						_AnimationMR.ChangeAnimationSprite("walkNearRouteur");
					}
					transform.position  = Vector3.MoveTowards(
						transform.position, routeurGauche.transform.position, 
						Time.deltaTime * playerWalkSpeed);
				}
				
				
				// Finishing the left router switches back to the right one and makes the x scale
				// negative, the same facing the first rightward walk uses.
				if(_actualTouch == ManangerMetroRush.clickPourReparerRouteurGauche)
				{
					canWalk        = true;
					_actualTouch   = 0;
					_goLeft        = false;
					_goRight       = true;
					
					if(transform.localScale.x > 0)
					{
						transform.localScale    = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
					}
				}
			}
			
			// A tilt starts a jump only in metro mode and never in the tutorial scene. A jump
			// already under way blocks a new one in either direction.
			if(MetroSettings.isMetro && Application.loadedLevelName != "scn_TutoMetroRush")
			{
				_accelerationX = Input.acceleration.x;
				
				if(_accelerationX < -tiltSensibitity && !moveLeft && !moveRight)
				{
					
					moveLeft     = true;
					getSpeed     = true;
					_canIdle     = false;
				}
				
				if(_accelerationX > tiltSensibitity && !moveRight && !moveLeft)
				{
					
					moveRight    = true;
					getSpeed     = true;
					_canIdle     = false;
				}
			}
			
			if( moveRight )
			{
				_canRepare  = false;
				if(getSpeed)
				{
					_dist    = Vector3.Distance(enclaveDroite.transform.position, transform.position);
					// The step is per frame, not scaled by deltaTime. At 6 units away with
					// timeForJump 0.3, the step is 6 / 3 = 2 units per frame, so the player
					// arrives in 3 frames.
					_speed   = _dist / (Mathf.Abs(timeForJump) * 10);
					getSpeed = false;
				}
				
				transform.position   = Vector3.MoveTowards(
					transform.position, 
					enclaveDroite.transform.position, 
					_speed);
				// During a jump the light on the target side is forced on and the rat is held.
				// scr_RatSettings releases the rat once both move flags are false again.
				LightEnclave.forceOnRight    = true;
				RatSettings.ratCanMove       = false;
			}
			
			if( moveLeft )
			{
				_canRepare  = false;
				if(getSpeed)
				{
					_dist    = Vector3.Distance(enclaveGauche.transform.position, transform.position);
					_speed   = _dist / (Mathf.Abs(timeForJump) * 10);
					getSpeed = false;
				}
				
				transform.position  = Vector3.MoveTowards(
					transform.position, 
					enclaveGauche.transform.position, 	
					_speed);
				LightEnclave.forceOnLeft    = true;
				RatSettings.ratCanMove      = false;
				
			}
			
			// Every press starts the game, which enables footsteps and the idle check below, and
			// restarts the idle timeout.
			if(Input.GetMouseButtonDown(0))
			{
				_gameStarted = true;
				touch        = true;
				_lastTapTime = Time.timeSinceLevelLoad;
				
				// At a router, a press on the same screen half as the target counts one repair
				// click and keeps the working sound playing. A press on the other half stops the
				// sound and shows idle instead.
				if(canCount)
				{
					if(_goRight)
					{
						if(Input.mousePosition.x > _width / 2)
						{
							
							if(!working.isPlaying)
							{
								working.Play();
							}
							
							_canRepare   = true;
							_canIdle     = false;
							numberOfTouch++;
							_actualTouch ++;
						}else{
							_canRepare   = false;
							_canIdle     = true;
							
							if(_canIdle)
							{
								working.Stop();
								if(_AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.idleInFrontOfRouteur)
								{
									_AnimationMR.ChangeAnimationSprite("idleInFrontOfRouteur");
								}
							}
						}
					}else if (_goLeft)
					{
						if(Input.mousePosition.x < _width / 2)
						{
							
							if(!working.isPlaying)
							{
								working.Play();
							}
							
							_canRepare   = true;
							_canIdle     = false;
							numberOfTouch++;
							_actualTouch ++;
						}else{
							_canRepare   = false;
							_canIdle     = true;
							
							if(_canIdle)
							{
								working.Stop();
								if(_AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.idleInFrontOfRouteur)
								{
									_AnimationMR.ChangeAnimationSprite("idleInFrontOfRouteur");
								}
							}
						}
					}else{
						// With no target router set, a press only stops the sound and idles.
						_canRepare   = false;
						_canIdle     = true;
						
						if(_canIdle)
						{
							working.Stop();
							if(_AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.idleInFrontOfRouteur)
							{
								_AnimationMR.ChangeAnimationSprite("idleInFrontOfRouteur");
							}
						}
					}
				}
			}
			// Leaving metro mode ends any jump and clears both enclave side flags.
			if(!MetroSettings.isMetro)
			{
				moveLeft  = false;
				moveRight = false;
				
				playerIsLeft  = false;
				playerIsRight = false;
			}
			
			// When both hits are set in the same frame, the metro hit wins and ratTouched is
			// cleared.
			if(ratTouched && metroTouched)
			{
				ratTouched   = false;
				metroTouched = true;
			}
			
			// After a metro hit, the rat kill and working sounds are muted as soon as the metro
			// kill sound is not playing.
			if(metroTouched && !metroKillSound.isPlaying)
			{
				ratKillSound.mute = true;
				working.mute      = true;
			}
			
			// Progress is copied only for the current target, so the other router's quad keeps its
			// last level.
			if(_goRight)
			{
				_progressStateRight = _actualTouch;
			}else if(_goLeft)
			{
				_progressStateLeft = _actualTouch;
			}
			
			if(_gameStarted)
			{
				if(_canPlayStepSound)
				{
					PlayRandomStep();
				}
				
				// With the last press at 10.2 s and noClicDelay 1, idle starts from 11.2 s, but
				// only while not jumping and standing at a router.
				if(!moveLeft && !moveRight && _canWaitForIdle && Time.timeSinceLevelLoad >= _lastTapTime + noClicDelay)
				{
					_canIdle = true;
				}
				
				if(_canIdle)
				{
					working.Stop();
					if(_AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.idleInFrontOfRouteur)
					{
						_AnimationMR.ChangeAnimationSprite("idleInFrontOfRouteur");
					}
				}
			}
			
			// Each animation switch checks the current type first, so an animation already playing
			// is not restarted every frame.
			if(_canRepare && _AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.repareRouteur)
			{
				_AnimationMR.ChangeAnimationSprite("repareRouteur");
			}
		}
	
		
		private void OnTriggerExit(Collider exit)
		{
			// Leaving any trigger re-enables footsteps and stops repair counting until a router is
			// entered again.
			_canPlayStepSound = true;
			
			canCount          = false;
			_canRepare        = false;
			
			// Routers are matched by name, so any collider with the same name takes this branch.
			// Leaving the right router while moving left is a long jump and makes the x scale
			// positive. Moving right is a short jump and makes it negative. With no jump the scale
			// is made positive.
			if(exit.gameObject.name == routeurDroite.name)
			{
				_canWaitForIdle = false;
				working.Stop();
				if(moveLeft)
				{
					if(transform.localScale.x < 0)
					{
						transform.localScale    = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
					}
					
					
					
					if(_AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.longJump)
					{
						_AnimationMR.ChangeAnimationSprite("longJump");
					}
				}else if(moveRight)
				{
					
					if(transform.localScale.x > 0)
					{
						transform.localScale    = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
					}
					
					if(_AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.shortJump)
					{
						_AnimationMR.ChangeAnimationSprite("shortJump");
					}
				}else if(transform.localScale.x < 0)
				{
					transform.localScale    = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				}
				
			}else if(exit.gameObject.name == routeurGauche.name)
			{
				// Mirrors the right router: leaving toward the right is the long jump with a
				// negative x scale, and toward the left the short one with a positive scale. With
				// no jump the scale is made negative.
				working.Stop();
				_canWaitForIdle = false;
				if(moveRight)
				{
					
					if(transform.localScale.x > 0)
					{
						transform.localScale    = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
					}
					
					if(_AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.longJump)
					{
						_AnimationMR.ChangeAnimationSprite("longJump");
					}
				}else if(moveLeft)
				{
					
					if(transform.localScale.x < 0)
					{
						transform.localScale    = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
					}
					
					if(_AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.shortJump)
					{
						_AnimationMR.ChangeAnimationSprite("shortJump");
					}
				}else if(transform.localScale.x > 0)
				{
					transform.localScale    = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				}
			}
			
			// Leaving an enclave lets the player walk again and sets facing: a positive x scale
			// after the right enclave and a negative one after the left.
			if(exit.gameObject == enclaveDroite)
			{
				canWalk   = true;
				
				if(transform.localScale.x < 0)
				{
					transform.localScale    = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				}
			}
			
			if(exit.gameObject == enclaveGauche)
			{
				canWalk   = true;
				
				if(transform.localScale.x > 0)
				{
					transform.localScale    = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				}
			}
			
			
		}
	
		
		private void OnTriggerEnter(Collider Coll)
		{
			// Any trigger contact silences footsteps until the next exit.
			_canPlayStepSound = false;
			
			// The metro is looked up by name on every contact and only names are compared. A hit
			// disables this object's AudioSource.
			if(Coll.gameObject.name == GameObject.Find("Metro").name)
			{
				metroTouched   = true;
				audio.enabled  = false;
			}
			
			// A rat hit counts only while the rat is showing. Its kill sound is scheduled one
			// second ahead on the audio DSP clock.
			if(Coll.gameObject == Rat && RatSettings.ratIsHere)
			{
				ratTouched    = true;
				ratKillSound.PlayScheduled(AudioSettings.dspTime + 1f);
				audio.enabled = false;
			}
			
			// Entering an enclave records that side, clears the other side flag, sets the facing
			// and switches to idle.
			if(Coll.gameObject == enclaveDroite)
			{
				playerIsRight = true;
				playerIsLeft  = false;
				
				
				
				
				if(transform.localScale.x < 0)
				{
					transform.localScale    = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				}
				
				if(_AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.idle)
				{
					_AnimationMR.ChangeAnimationSprite("idle");
				}
			}else if(Coll.gameObject == enclaveGauche)
			{
				playerIsLeft  = true;
				playerIsRight = false;
				
				
				if(transform.localScale.x > 0)
				{
					transform.localScale    = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				}
				
				if(_AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.idle)
				{
					_AnimationMR.ChangeAnimationSprite("idle");
				}
			}
			
			// Reaching a router snaps the player onto it and stops walking. It turns off both
			// forced enclave lights and enables click counting and the idle timeout.
			if(Coll.gameObject.name == routeurDroite.name)
			{
				canPauseSequence        = false;
				transform.position      = routeurDroite.transform.position;
				_canWaitForIdle         = true;
				canCount                = true;
				LightEnclave.forceOnLeft  = false;
				LightEnclave.forceOnRight = false;
				canWalk                 = false;
				
				if(_AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.idleInFrontOfRouteur)
				{
					_AnimationMR.ChangeAnimationSprite("idleInFrontOfRouteur");
				}
				
				if(transform.localScale.x > 0)
				{
					transform.localScale    = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				}
				
			}else if(Coll.gameObject.name == routeurGauche.name)
			{
				canPauseSequence       = false;
				transform.position     = routeurGauche.transform.position;
				_canWaitForIdle        = true;
				canCount               = true;
				LightEnclave.forceOnLeft = false;
				LightEnclave.forceOnRight= false;
				canWalk                = false;
				
				if(_AnimationMR.TypeAnimation != scr_AnimationMR.TYPE_ANIMATION.idleInFrontOfRouteur)
				{
					_AnimationMR.ChangeAnimationSprite("idleInFrontOfRouteur");
				}
				
				if(transform.localScale.x < 0)
				{
					transform.localScale    = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				}
			}
			
			
		}
	
		
		private void OnGUI()
		{
			// Stores the longer side as the width, so the midline follows the landscape width even
			// when the screen reports portrait sizes: 720 by 1280 gives _width 1280 and a midline
			// at 640.
			if(Screen.width > Screen.height)
			{
				_width = Screen.width;
				_height = Screen.height;
			}else{
				_width = Screen.height;
				_height = Screen.width;
				
			}
		}
	
		
		private void PlayRandomStep()
		{
			_canRandomStep = true;
			if(_canRandomStep)
			{
				// Random.Range with int bounds excludes the maximum, so the index is 1 to 8 and
				// every case below can be picked.
				_numberStep  = Random.Range(1, 9);
				_canRandomStep = false;
			}
			
			// A new clip starts only after the current one ends, so footsteps never overlap.
			if(!audio.isPlaying)
			{
				switch(_numberStep)
				{
				case 1:
					audio.clip    = footSteps_1;
					audio.Play();
					_canRandomStep = true;
					break;
					
				case 2:
					audio.clip    = footSteps_2;
					audio.Play();
					_canRandomStep = true;
					break;
					
				case 3:
					audio.clip    = footSteps_3;
					audio.Play();
					_canRandomStep = true;
					break;
					
				case 4:
					audio.clip    = footSteps_4;
					audio.Play();
					_canRandomStep = true;
					break;
					
				case 5:
					audio.clip    = footSteps_5;
					audio.Play();
					_canRandomStep = true;
					break;
					
				case 6:
					audio.clip    = footSteps_6;
					audio.Play();
					_canRandomStep = true;
					break;
					
				case 7:
					audio.clip    = footSteps_7;
					audio.Play();
					_canRandomStep = true;
					break;
					
				case 8:
					audio.clip    = footSteps_8;
					audio.Play();
					_canRandomStep = true;
					break;
				}
			}
		}
	
		
		private void CheckInspectorValues()
		{
			// Keeps tiltSensibitity between 0 and 1 and mirrors negative values: -1.5 becomes 1.5
			// and then 1, while -0.3 becomes 0.3.
			if(tiltSensibitity > 1)
			{
				tiltSensibitity = 1f;
			}
			
			if(tiltSensibitity < 0)
			{
				tiltSensibitity  = Mathf.Abs(tiltSensibitity);
				
				if(tiltSensibitity > 1)
				{
					tiltSensibitity = 1f;
				}
			}
		}
	}
