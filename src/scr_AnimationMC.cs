/*
 * Plays sprite-sheet clips by moving the texture offset over a grid of columns by rows cells, one
 * cell per tick of a looping coroutine. Each clip is a Vector4: x is the start frame, y the end
 * frame (exclusive), z a 1-based index into textures and w the frames per second. The public anim
 * methods pick a clip by name through ChangeAnimationSprite, which rewinds the index. The
 * coroutine is started and stopped with visibility through a launch counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Material))]
[RequireComponent(typeof (Renderer))]

public class scr_AnimationMC : MonoBehaviour{

	public enum TYPE_ANIMATION{

		none,
		idleFront,
		walkFront,
		walkBack,
		walkLeftRight,
		runFront,
		runBack,
		runLeftRight,
		touchAvatar,
		eatDonutus,
		drinkCoffee,
		helloAvatarFront,
		helloAvatarBack,
		helloAvatarLeftRight,
		speakWithGuard,
		speakWithOldW,
		speakWithStew,
		Iddle,
		Fail,
		Success,
		Plug
	};
	
	public Texture2D[] textures = new Texture2D[2];
	
	public Vector4 startEndPlugCable;
	public Vector4 startEndScrashHead;
	public Vector4 startEndDance;
	public Vector4 startEndIddle;
	
    public int columns = 8;
    public int rows = 8;
 
	private TYPE_ANIMATION _typeAnimation;
	private bool _spriteLookAtLeft;
	private bool _lastFrameAnimation;
	private bool _firstFrameAnimaton;
	
	private int _startFrame;
	private int _endFrame;
	private int _index;
	
	private int _nbCoroutineLaunch;
	private int _indexTexture;
	
	private float _offsetX;
	private float _offsetY;
	

	private int _framePerSeconde = 30;

	private string CurrentAnimation = "Iddle";


	// Use this for initialization
	void Start () {
        ActiveCoroutineAnimation(true);

        _firstFrameAnimaton = false;
		_lastFrameAnimation = false;
        // Each cell covers 1/columns of the texture width and 1/rows of its height, and these
        // fractions serve both as the texture scale and as the offset step.
        _offsetX = 1f / columns;
        _offsetY = 1f / rows;
        
        renderer.material.SetTextureScale("_MainTex", new Vector2(_offsetX, _offsetY));

        ChangeAnimationSprite("Iddle");

    }

    public void WonAnim()
    {
        // The name guard keeps repeated calls from rewinding the clip to its start frame every
        // time.
        if (CurrentAnimation != "Success")
        {
            ChangeAnimationSprite("Success");
            CurrentAnimation = "Success";
        }
		
    }

	public void FailAnim()
    {
        if (CurrentAnimation != "Fail")
        {
            ChangeAnimationSprite("Fail");
            CurrentAnimation = "Fail";
        }
    }

    public void IddleAnim()
    {
        // The avatar Animator's Failed flag is cleared on any call made while the current clip is
        // not Fail.
        if (CurrentAnimation != "Fail")
        {
            GameObject.Find("pre_Avatar").GetComponent<Animator>().SetBool("Failed", false);
        }
        if (CurrentAnimation != "Iddle")
        {
            ChangeAnimationSprite("Iddle");
            CurrentAnimation = "Iddle";
        }
        
    }

    public void PlugAnim()
    {
        if (CurrentAnimation != "Plug")
        {
            ChangeAnimationSprite("Plug");
            CurrentAnimation = "Plug";
        }
    }
   

	IEnumerator updateTiling(){
		while(true) {
			// On reaching the end the index goes back to the start, so the loop replays the clip.
			if(_index >= _endFrame){
				_index = _startFrame;
				// FirstFrameAnimaton is true only on the tick that wraps back to the start frame.
				_firstFrameAnimaton = true;
			}else{
				_firstFrameAnimaton = false;
			}
			
			Vector2 offset = Vector2.zero;
			
			// Cells map row by row: with 8 columns, index 10 is column 2 of row 1, giving offset
			// (0.25, 0.125).
			if((_index % columns) != 0){
				int y = _index / columns;
				offset = new Vector2(((_index % columns) * _offsetX), (y * _offsetY));
				
			}else{
				int y = _index / columns;
				offset = new Vector2(((_index % columns) * _offsetX), (y * _offsetY));
			}
			
			renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
	
			_index++;
			
			// LastFrameAnimation turns true once frame endFrame-1 has been shown, one tick before
			// the wrap.
			if(_index >= _endFrame){
				_lastFrameAnimation = true;
			}else{
				_lastFrameAnimation = false;
			}
			
			yield return new WaitForSeconds(1f/_framePerSeconde);
	   }
	}
	
	void OnBecameVisible(){
		ActiveCoroutineAnimation(true);
	}
	
	void OnBecameInvisible(){
		ActiveCoroutineAnimation(false);
	}
	
	public void ActiveCoroutineAnimation(bool stat){
		
		// The counter keeps a second coroutine from starting while one runs. Each stop decrements
		// it, so it can drop below zero, and a later true still starts just one coroutine.
		if(stat && _nbCoroutineLaunch <= 0){
			StartCoroutine("updateTiling");
			
			_nbCoroutineLaunch++;
		}
		
		if(!stat){
			StopCoroutine("updateTiling");
			_nbCoroutineLaunch--;
		}
	}
	
	
	
	public void ChangeAnimationSprite(string animationName){
		
		Vector4 valeurAnimationStartEnd = Vector4.one;
		
		switch(animationName){
			case "Iddle":
				_typeAnimation = TYPE_ANIMATION.Iddle;
				valeurAnimationStartEnd = startEndIddle;
				break;
			case "Fail":
				_typeAnimation = TYPE_ANIMATION.Fail;
				valeurAnimationStartEnd = startEndScrashHead;
				break;
			case "Success":
				_typeAnimation = TYPE_ANIMATION.Success;
				valeurAnimationStartEnd = startEndDance;
				break;
			case "Plug":
				_typeAnimation = TYPE_ANIMATION.Plug;
				valeurAnimationStartEnd = startEndPlugCable;
				break;
			default :
				_typeAnimation = TYPE_ANIMATION.idleFront;
				// Unknown names fall back to the idleFront type with the head-scratch frames.
				valeurAnimationStartEnd = startEndScrashHead;
				break;
		}
		
		_startFrame = (int)valeurAnimationStartEnd.x;
		_endFrame = (int)valeurAnimationStartEnd.y;
		_framePerSeconde = (int)valeurAnimationStartEnd.w;
		
		// The texture is swapped only when the clip's z differs from the one in use. _indexTexture
		// starts at 0, so the first clip always assigns one, and a z of 2 selects textures[1].
		if((int)valeurAnimationStartEnd.z != _indexTexture){
			_indexTexture = (int)valeurAnimationStartEnd.z;
			
			
			renderer.material.mainTexture = textures[_indexTexture-1];
		}
		
		_index = _startFrame;
	
	}
	

	public TYPE_ANIMATION TypeAnimation{
		get { return _typeAnimation; }
		set {
			if(value != _typeAnimation){
				_typeAnimation = value;
			}
		}
	}
	
	/// <summary>
	/// True forces a positive x scale and false a negative one, flipping the sprite only when the
	/// sign does not already match.
	/// </summary>
	public bool SpriteLookAtLeft{
		get { return _spriteLookAtLeft; }
		set {
			if(value != _spriteLookAtLeft){
				_spriteLookAtLeft = value;	
				
				if(value == true){
					if(transform.localScale.x < 0){
						transform.localScale = new Vector3(transform.localScale.x * -1,transform.localScale.y,transform.localScale.z);
					}
				}else{
					if(transform.localScale.x > 0){
						transform.localScale = new Vector3(transform.localScale.x * -1,transform.localScale.y,transform.localScale.z);
					}
				}
			}
		}
	}

	public bool FirstFrameAnimaton{
		get {return _firstFrameAnimaton;}
	}
	
	public bool LastFrameAnimation{
		get {return _lastFrameAnimation;}
	}
	
	public int Index{
		get { return _index; }
	}
	
	public int FramePerSeconde{
		get { return _framePerSeconde; }
		// Negative rates are stored as their absolute value.
		set { _framePerSeconde = Mathf.Abs(value); }
	}
}
