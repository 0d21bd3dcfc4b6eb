using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(GUITexture), typeof(AudioSource))]
public class scr_NPCMoodBehavior: MonoBehaviour
{
    public enum NPC_MOOD
    {
        GeekBlanc,
        GeekNoir,
        TravailleurBlanc,
        TravailleurNoir,
        TravailleuseBlonde,
        TravailleuseBrune,
        TravailleuseGrosse,
        Boos
    }

    public enum TYPE_MOOD
    {
        Happy,
        Sad
    }
	
	// Collection des textures pour creer les animations
    public List<Texture2D> texturesGB;
    public List<Texture2D> texturesGN;
    public List<Texture2D> texturesTB;
    public List<Texture2D> texturesTN;
	public List<Texture2D> texturesTBlonde;
	public List<Texture2D> texturesTBrune;
	public List<Texture2D> texturesTGrosse;
	public List<Texture2D> texturesB;
		
	public float speed = 2;
	
	public float timeOnScreen = 2 ;
	
	public float timeToMoveOnScreen = 2;
	
	public float framesPerSecond = 10;
	
	public int howMuchPlayAniamtion = 2;
	
	public int sizeInScreen = 50;
	
	public Vector2 startEndAnimHappy;
	public Vector2 startEndAnimSad;
	
	public Vector2 startPosMood;
	public Vector2 screenPosMood;
	
	//NPC
	public List<scr_NPCBehavior> NPCs;
	
	NPC_MOOD _typeNPC;
	
	TYPE_MOOD _typeMoodNPC;
	Vector2 _startEndMoodAniamtion;
	Vector2 _currentPosScreen;
	
	int _nbFrame = 10;
	int _indexAnim;
	int _howMuchPlayedAniamtion;
	
	bool _meshOnScreen;
	bool _isGoInScreen;
	bool _isGoOutScreen;
	bool _isInGoodPos;
	bool _isLastFrame;
	bool _moodSoundIsPlaying;
	
	GUITexture _guiTextureMoodNPC;
	Transform _transformCamera;
	
	Texture2D[] _texturesMood;
	
		
	void Start()
	{
		InitCamera();
		
		_startEndMoodAniamtion = Vector2.zero;		
		
		_texturesMood = new Texture2D[20];
		
		// Si la vitesse est a zero, on la met quand meme a 100
		if (speed == 0)
		{
			speed = 100;
		}
		
		float sizeScreen = 0;
		
		//Comme l'affichage en GUI n'accepte pas le scale, on calcul la taille de l'objet en fonction de l'écran
		if (Screen.width > Screen.height)
		{
			// sizeInScreen is a percentage of the shorter screen side. For example, 1080 * 50 /
			// 100 gives a 540-pixel square. The integer product is divided before being stored as
			// a float.
			sizeScreen = Screen.height * sizeInScreen / 100;
		}
		else
		{
			sizeScreen = Screen.width * sizeInScreen / 100;
		}
		
		//On applique la taille de l'objet
		_guiTextureMoodNPC.pixelInset = new Rect(-(sizeScreen / 2), -(sizeScreen/2), sizeScreen, sizeScreen);
		
		Transform child = transform.GetChild(0);
		
		child.GetComponent<GUITexture>().pixelInset = new Rect(-(sizeScreen / 2), -(sizeScreen/2), sizeScreen, sizeScreen);
		
		//On met la pos à la position de depart
		transform.position = startPosMood;
	}
	
	
	
	void FixedUpdate()
	{
        if (Input.GetKey(KeyCode.A))
        {
            EnableMoodAnimation(NPC_MOOD.Boos, TYPE_MOOD.Happy);
        }
		
		if (_meshOnScreen)
		{
			// Si le mesh doit venir a l'ecran
			if (_isGoInScreen)
			{
				MoveMesh(screenPosMood, Mathf.Abs(speed));
				
				//Si on a atteind notre position a l'ecran
				if (transform.position.x < screenPosMood.x + ((1 - screenPosMood.x) / 2))
				{
					_isGoInScreen = false;
					_isInGoodPos = true;
				}
			}
			
			// si il doit sortir
			if (_isGoOutScreen)
			{
				MoveMesh(new Vector2(2.0f, 0.5f) , speed);
				// The exit is done when x passes startPosMood.x while heading toward x = 2.
				// startPosMood.x must be below 2, or this branch never ends.
				if (transform.position.x > startPosMood.x)
				{
					_isInGoodPos = false;
					_isGoOutScreen = false;
					_isGoInScreen = false;
					_meshOnScreen = false;
					_moodSoundIsPlaying = false;
					_texturesMood = new Texture2D[20];
					_guiTextureMoodNPC.texture = null;
				}
			}
			
			// Si le visage est en position d'afficher NI l'un NI l'autre
			if (_isInGoodPos)
			{
				// On joue le son si ce n'est pas fait 
				if (!_moodSoundIsPlaying)
				{
					PlayMoodSound();
				}
				
				// Si on a joué le moment ou on joue vraiment le mood sort le visage 
				if (_howMuchPlayedAniamtion > howMuchPlayAniamtion)
				{
					_isInGoodPos = false;
					_isGoOutScreen = true;
					_howMuchPlayedAniamtion = 0;
				}
				
				//Calcule la frame de l'animation qu'il faut afficher
				_indexAnim = (int)(Time.time * framesPerSecond);
				_indexAnim = _indexAnim % _nbFrame;
				
				if (_typeMoodNPC == TYPE_MOOD.Sad)
				{
					// Sad frames sit at slots 10 to 19 of the 20-slot texture array, and happy
					// frames sit at slots 0 to 9. The texture lists copied in
					// SwitchAnimationTextures must follow this layout.
					_indexAnim += 10;
				}
				
				//On envoie la texture a l'aniamtion
				_guiTextureMoodNPC.texture = _texturesMood[_indexAnim];
				
				// Si on atteint la derniere frame des animations
				if (_indexAnim >= _startEndMoodAniamtion.y - 1)
				{
					// Si c'est la derniere frame de l'animation
					if (!_isLastFrame)
					{
						_howMuchPlayedAniamtion++;
						_isLastFrame = true;
					}
				}
				else
				{
					_isLastFrame = false;
				}
			}
		}
	}
	
	private void PlayMoodSound()
	{
		int num = 0;
		
		if (_typeMoodNPC == TYPE_MOOD.Happy)
		{
			
			// num selects an entry in NPCs, so NPCs must list the characters in this order: Boss
			// first, then GeekBlanc, and so on through TravailleuseGrosse at index 7.
			if (_typeNPC == NPC_MOOD.Boos)
			{
				num = 0;
			}
			if (_typeNPC == NPC_MOOD.GeekBlanc)
			{
				num = 1;
			}
			if (_typeNPC == NPC_MOOD.GeekNoir)
			{
				num = 2;
			}
			if (_typeNPC == NPC_MOOD.TravailleurBlanc)
			{
				num = 3;
			}
			if (_typeNPC == NPC_MOOD.TravailleurNoir)
			{
				num = 4;
			}
			if (_typeNPC == NPC_MOOD.TravailleuseBlonde)
			{
				num = 5;
			}
			if (_typeNPC == NPC_MOOD.TravailleuseBrune)
			{
				num = 6;
			}
			if (_typeNPC == NPC_MOOD.TravailleuseGrosse)
			{
				num = 7;
			}
			
			// GoHappy and GoSad index a random clip, so each referenced NPC needs at least one
			// clip in the matching list.
			GetComponent<AudioSource>().clip = NPCs[num].GoHappy();
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().Play();
		}
		else
		{
			if (_typeNPC == NPC_MOOD.Boos)
			{
				num = 0;
			}
			if (_typeNPC == NPC_MOOD.GeekBlanc)
			{
				num = 1;
			}
			if (_typeNPC == NPC_MOOD.GeekNoir)
			{
				num = 2;
			}
			if (_typeNPC == NPC_MOOD.TravailleurBlanc)
			{
				num = 3;
			}
			if (_typeNPC == NPC_MOOD.TravailleurNoir)
			{
				num = 4;
			}
			if (_typeNPC == NPC_MOOD.TravailleuseBlonde)
			{
				num = 5;
			}
			if (_typeNPC == NPC_MOOD.TravailleuseBrune)
			{
				num = 6;
			}
			if (_typeNPC == NPC_MOOD.TravailleuseGrosse)
			{
				num = 7;
			}
			
			GetComponent<AudioSource>().clip = NPCs[num].GoSad();
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().Play();
		}
		_moodSoundIsPlaying = true;
	}
	
	
	/// DEPLACE LE MESH EN PARAMETRE 0 ,0 , 0 POUR LE CENTRE , EN POSITIF EN HAUT , EN NEGATIF EN BAS 
	void MoveMesh(Vector2 posEcran, float speed)
	{
		// Each step covers a fraction (smoothDeltaTime * speed / 100) of the remaining distance,
		// so the motion slows as it nears the target. A speed of 0 would not move at all, which is
		// why Start forces it to 100.
		transform.position = Vector3.Lerp(transform.position, posEcran, Time.smoothDeltaTime * (0.01f * speed));
	}
	
	
	// FONCTION PRINCIPALE 
	public void EnableMoodAnimation(NPC_MOOD npc_Mood, TYPE_MOOD type_mood)
	{
			// SI ON AFFICHE ALORS QUE LE VISAGE EST PRESENT A L ECRAN
			if (_meshOnScreen && Priorite(npc_Mood, type_mood))
			{
				_isInGoodPos = false;
				_isGoOutScreen = false;
				_isGoInScreen = false;
				_meshOnScreen = false;
				_moodSoundIsPlaying = false;
				_howMuchPlayedAniamtion = 0;
				// The face restarts from the right, off screen, so a replacing face slides in
				// again rather than jumping to the current spot.
				transform.position = new Vector2(2.0f, 0.5f);
				_meshOnScreen = true;
				_isGoInScreen = true;
				
				SwitchAnimationTextures(npc_Mood);
				
				
				if (type_mood == TYPE_MOOD.Happy)
				{
					_startEndMoodAniamtion = startEndAnimHappy;
				}
				
				if (type_mood == TYPE_MOOD.Sad)
				{
					_startEndMoodAniamtion = startEndAnimSad;
				}
				
				_indexAnim = (int)_startEndMoodAniamtion.x;
				
				_typeMoodNPC = type_mood;
				_typeNPC = npc_Mood;				
			}
			
			// SI ON AFFICHE ALORS QUE LA TEXTURE N'EST PAS AFFICHE A L ECRAN
			if (!_meshOnScreen)
			{
				_isInGoodPos = false;
				_isGoOutScreen = false;
				_isGoInScreen = false;
				_meshOnScreen = false;
				_meshOnScreen = true;
				_isGoInScreen = true;
				
				SwitchAnimationTextures(npc_Mood);
				
				
				if (type_mood == TYPE_MOOD.Happy)
				{
					_startEndMoodAniamtion = startEndAnimHappy;
				}
				
				if (type_mood == TYPE_MOOD.Sad)
				{
					_startEndMoodAniamtion = startEndAnimSad;
				}
				
				_indexAnim = (int)_startEndMoodAniamtion.x;
				
				_typeMoodNPC = type_mood;
				_typeNPC = npc_Mood;				
			}
	}
	
	void SwitchAnimationTextures(NPC_MOOD npc_Mood)
	{
		// Initialize does not clear a reference-type array. Slots left from the previous character
		// stay in place unless the new list overwrites them.
		_texturesMood.Initialize();
		
		switch (npc_Mood)
		{
			case NPC_MOOD.GeekBlanc:
					// CopyTo throws if a list holds more than the 20 array slots.
					texturesGB.CopyTo(_texturesMood);
				break;
			
			case NPC_MOOD.GeekNoir:  
					texturesGN.CopyTo(_texturesMood);
				break;
			
			case NPC_MOOD.TravailleurNoir:  
					texturesTN.CopyTo(_texturesMood);
				break;
			
			case NPC_MOOD.TravailleuseBlonde:  
					texturesTBlonde.CopyTo(_texturesMood);
				break;
			case NPC_MOOD.TravailleuseBrune:  
					texturesTBrune.CopyTo(_texturesMood);
				break;
			case NPC_MOOD.TravailleuseGrosse:  
					texturesTGrosse.CopyTo(_texturesMood);
				break;
			case NPC_MOOD.Boos:  
					texturesB.CopyTo(_texturesMood);
				break;
			default:
					texturesTB.CopyTo(_texturesMood);
				break;
		}
	}
	
	void InitCamera()
	{
		GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
		
		_transformCamera = camera != null ? camera.transform : null;
		
		_guiTextureMoodNPC = GetComponent<GUITexture>();
		GetComponent<GUITexture>().enabled = true;
		
		// Without a MainCamera the camera transform stays null, and the lookup is retried 0.1 s later.
		if (_transformCamera == null)
		{
			Invoke("InitCamera", 0.1f);
		}
	}
	
	/// <summary>
	/// This returns true when the incoming mood's score is below the current one. The score is the
	/// character rank plus 10 for happy or 20 for sad. For example, a happy Boss scores 10, which
	/// beats a sad GeekBlanc at 21.
	/// </summary>
	bool Priorite(NPC_MOOD npc_Mood, TYPE_MOOD type_mood)
	{
		int maPrio = 0;
		int taPrio = 0;
		
		if (npc_Mood == NPC_MOOD.Boos)
		{
			taPrio += 0;
		}
		
		if (npc_Mood == NPC_MOOD.GeekBlanc)
		{
			taPrio += 1;
		}
		if (npc_Mood == NPC_MOOD.GeekNoir)
		{
			taPrio += 2;
		}
		if (npc_Mood == NPC_MOOD.TravailleurBlanc)
		{
			taPrio += 3;
		}
		if (npc_Mood == NPC_MOOD.TravailleuseBlonde)
		{
			taPrio += 4;
		}
		if (npc_Mood == NPC_MOOD.TravailleuseBrune)
		{
			taPrio += 5;
		}
		if (npc_Mood == NPC_MOOD.TravailleurNoir)
		{
			taPrio += 6;
		}
		if (npc_Mood == NPC_MOOD.TravailleuseGrosse)
		{
			taPrio += 7;
		}
		
		if (type_mood == TYPE_MOOD.Happy)
		{
			taPrio += 10;
		}
		
		if (type_mood == TYPE_MOOD.Sad)
		{
			taPrio += 20;
		}
		
		
		
		if (_typeNPC == NPC_MOOD.Boos)
		{
			maPrio += 0;
		}
		
		if (_typeNPC == NPC_MOOD.GeekBlanc)
		{
			maPrio += 1;
		}
		if (_typeNPC == NPC_MOOD.GeekNoir)
		{
			maPrio += 2;
		}
		if (_typeNPC == NPC_MOOD.TravailleurBlanc)
		{
			maPrio += 3;
		}
		if (_typeNPC == NPC_MOOD.TravailleuseBlonde)
		{
			maPrio += 4;
		}
		if (_typeNPC == NPC_MOOD.TravailleuseBrune)
		{
			maPrio += 5;
		}
		if (_typeNPC == NPC_MOOD.TravailleurNoir)
		{
			maPrio += 6;
		}
		if (_typeNPC == NPC_MOOD.TravailleuseGrosse)
		{
			maPrio += 7;
		}
		
		if (_typeMoodNPC == TYPE_MOOD.Happy)
		{
			maPrio += 10;
		}
		
		if (_typeMoodNPC == TYPE_MOOD.Sad)
		{
			maPrio += 20;
		}
		
		
		if (taPrio < maPrio)
		{
			return true;
		}
		
		return false;
	}	
}
