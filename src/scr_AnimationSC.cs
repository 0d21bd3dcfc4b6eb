/*
 * Plays a sprite-sheet animation by moving the main texture's offset across a grid of columns by
 * rows cells. A coroutine shows one cell per tick and waits 1/fps seconds between ticks.
 * ChangeAnimationSprite picks a clip and sets its frame range and rate. It also swaps the sheet
 * texture when needed and rewinds the index. The visibility callbacks start and stop the
 * coroutine, and a counter keeps at most one instance running. Start sets the tiling scale and
 * then selects the idle clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Material))]
[RequireComponent(typeof(Renderer))]
public class scr_AnimationSC : MonoBehaviour {
	
	public Texture2D[] textures = new Texture2D[4];
	
	/// <summary>
	/// Each clip vector holds x as the first frame and y as the end frame. The index wraps once it
	/// reaches y, so frame y itself is never shown. z is a 1-based slot in textures and w is frames
	/// per second.
	/// </summary>
	public Vector4 startEndIdle;
	public Vector4 startEndCycleIdle;
	public Vector4 startEndHappy;
	public Vector4 startEndSad;
	public int columns = 8;
	public int rows = 8;
	public bool animationLoop;
	private scr_Enums.TYPE_ANIMATION_SC _typeAnimation;
	private int _framePerSeconde = 30;
	private bool _spriteLookAtLeft;
	private bool _lastFrameAnimation;
	private bool _firstFrameAnimaton;
	private bool _isPlaying;
	private int _startFrame;
	private int _endFrame;
	private int _index;
	/// <summary>
	/// Number of running updateTilingSC coroutines, kept at 0 or 1 by ActiveCoroutineAnimation.
	/// </summary>
	private int _nbCoroutineLaunch;
	private int _indexTexture;
	private float _offsetX;
	private float _offsetY;
	
	#region properties 
	
	public scr_Enums.TYPE_ANIMATION_SC TypeAnimation { 
		get{return _typeAnimation;} 
		set{
			if(value != _typeAnimation){
				_typeAnimation = value ;
			}
		}
	}
	
	/// <summary>
	/// Flips the sprite by negating the x scale and keeps its size. True forces a positive x scale
	/// and false a negative one.
	/// </summary>
	public bool SpriteLookAtLeft { 
		get{return _spriteLookAtLeft;} 
		set{
			if(value != _spriteLookAtLeft){
				_spriteLookAtLeft = value ;
				if(value){
					if(transform.localScale.x < 0){
						transform.localScale = new Vector3(transform.localScale.x * -1,transform.localScale.y,transform.localScale.z) ;
					}
				}else{
					if(transform.localScale.x > 0){
						transform.localScale = new Vector3(transform.localScale.x * -1,transform.localScale.y,transform.localScale.z) ;
					}
				}
			}
		}
	}

	public bool FirstFrameAnimaton { get{return _firstFrameAnimaton;} }
	
	public bool LastFrameAnimation { get{return _lastFrameAnimation;} }
	
	public int Index { get{return _index;} }
	
	/// <summary>
	/// Abs keeps the delay positive; ChangeAnimationSprite sets the clip's rate through it.
	/// </summary>
	public int FramePerSeconde { get{return _framePerSeconde;} set{_framePerSeconde = Mathf.Abs(value);} }
	
	public bool IsPlaying { get{return _isPlaying;} }
	#endregion 
	
	#region callbacks 
	// Use this for initialization
	void Start () {
		
		
		ActiveCoroutineAnimation(true);
		_firstFrameAnimaton = false;
		_lastFrameAnimation = false;
		
		// Each cell covers 1/columns by 1/rows of the texture. With 8 by 8 that is 0.125 each way,
		// used both as the tiling scale and as the offset step.
		_offsetX = 1.0f / columns;
        _offsetY = 1.0f / rows;
        renderer.material.SetTextureScale("_MainTex", new Vector2(_offsetX, _offsetY));
		
		
		ChangeAnimationSprite ("idle");
		
	
	}
	
	#endregion

	/// <summary>
	/// One tick wraps to the start frame if needed and maps the index to a cell. It then advances
	/// the index, flags the last frame and waits. With columns 8 and index 10 the cell is column 2,
	/// row 1, so the offset is (0.25, 0.125).
	/// </summary>
	IEnumerator updateTilingSC(){
		while(true){
			if(_index >= _endFrame){
				//init to startFrame
				_index = _startFrame;
				// True only on the tick that wraps back to the start frame.
				_firstFrameAnimaton = true;
			}else{
				_firstFrameAnimaton = false;
			}
			
			 
			Vector2 offset = Vector2.zero;
			if( _index % columns != 0){
				int row = _index / columns ;
				offset = new Vector2((_index % columns) * _offsetX, row * _offsetY);
			}else{
				int row = _index / columns ;
				offset = new Vector2((_index % columns) * _offsetX, row * _offsetY);
			}
			 
			// Start has already read renderer.material, which gives this renderer its own material
			// instance. sharedMaterial here refers to that instance.
			renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
			
			_index++;
			
			// Set right after frame endFrame-1 is shown, so callers see it during the wait before
			// the wrap.
			if(_index>=_endFrame){
				_lastFrameAnimation = true;
			}else{
				_lastFrameAnimation = false;
			}
			
			yield return new WaitForSeconds(1.0f/_framePerSeconde);
		}
	}
	
	void OnBecameVisible(){
		ActiveCoroutineAnimation(true);
	}
	
	void OnBecameInvisible(){
		ActiveCoroutineAnimation(false);
	}
	
	/// <summary>
	/// True starts the coroutine only when none is running, and false stops it only when one is.
	/// _isPlaying follows the request even when neither happens.
	/// </summary>
	public void ActiveCoroutineAnimation(bool stat){
		
		if(stat && _nbCoroutineLaunch <= 0){
			StartCoroutine("updateTilingSC");
			_nbCoroutineLaunch ++ ;
		}
	 	
		if(!stat && _nbCoroutineLaunch > 0){
			StopCoroutine("updateTilingSC");
			_nbCoroutineLaunch -= 1;
		}

		_isPlaying = stat;
	}
	
	public void ChangeAnimationSprite(string animationName){
		Vector4 tempStartEnd = Vector4.one;
		// Any other name, such as "idle" or "idleFront", falls to the Idle clip.
		switch(animationName){
			case "CycleIdle" : _typeAnimation = scr_Enums.TYPE_ANIMATION_SC.CycleIdle ; tempStartEnd = startEndCycleIdle ; break ;
			case "Happy" : _typeAnimation = scr_Enums.TYPE_ANIMATION_SC.Happy ; tempStartEnd = startEndHappy ; break ;
			case "Sad" : _typeAnimation = scr_Enums.TYPE_ANIMATION_SC.Sad ; tempStartEnd = startEndSad ; break ;
			default :_typeAnimation = scr_Enums.TYPE_ANIMATION_SC.Idle ; tempStartEnd = startEndIdle ; break ;
		}
		
		_startFrame = (int)tempStartEnd.x;
		_endFrame = (int)tempStartEnd.y;
		// Going through the property turns a negative w into a positive rate.
		FramePerSeconde = (int)tempStartEnd.w; 
		
		// _indexTexture starts at 0, so the first clip with a nonzero z loads a texture. For
		// example, z = 1 loads textures[0].
		if((int)tempStartEnd.z != _indexTexture){
			_indexTexture = (int)tempStartEnd.z;
			renderer.material.mainTexture = textures[_indexTexture-1];
		}
		
		_index = _startFrame;
	}
}
