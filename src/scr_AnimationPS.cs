/*
 * Animates a sprite sheet by moving the material's texture offset one grid cell at a time.
 * ChangeAnimationSprite maps an animation name to one of the Vector4 ranges, swaps the sheet
 * texture when needed and sends the frame counter back to the range's start. The updateTilingPS
 * coroutine then loops through that range at the range's frame rate. The coroutine runs only while
 * the renderer is visible; Start and the visibility callbacks switch it through
 * ActiveCoroutineAnimation. SpriteLookAtLeft mirrors the sprite by flipping the sign of the
 * object's x scale.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the Pac Scan sprite-sheet animations (avatar and enemies) by moving the texture offset one
/// cell per tick.
/// </summary>
[RequireComponent(typeof(Renderer))]
public class scr_AnimationPS : MonoBehaviour {
	
	/// <summary>
	/// Sheets chosen by each range's z, counted from 1: a z of 2 shows textures[1].
	/// </summary>
	public Texture2D[] textures = new Texture2D[2];
	
	/// <summary>
	/// Each range packs x as the first cell, y as the cell that sends the loop back to x, z as the
	/// texture number and w as frames per second; x 8 and y 12 play cells 8, 9, 10 and 11.
	/// </summary>
	public Vector4 startEndIdleFront;
	public Vector4 startEndWalkFront;
	public Vector4 startEndWalkBack;
	public Vector4 startEndWalkLeftRight;
	public Vector4 startEndRunFront;
	public Vector4 startEndRunBack;
	public Vector4 startEndRunLeftRight;
	public Vector4 startEndTouchAvatar;
	public Vector4 startEndEatDonutus;
	public Vector4 startEndDrinkCoffee;
	public Vector4 startEndHelloAvatarFront;
	public Vector4 startEndHelloAvatarBack;
	public Vector4 startEndHelloAvatarLeftRight;
	public Vector4 startEndSpeakWithGuard;
	public Vector4 startEndSpeakWithOldW;
	public Vector4 startEndSpeakWithStew;
	public Vector4 startEndLostAvatar;
	/// <summary>
	/// Grid of the sheet, so an 8 by 8 sheet holds cells 0 to 63.
	/// </summary>
	public int columns = 8;
	public int rows = 8;
	private scr_Enums.TYPE_ANIMATION_PS _typeAnimation;
	private int _framePerSeconde = 30;
	private bool _spriteLookAtLeft;
	private bool _coroutineLaunch;
	private int _startFrame;
	private int _endFrame;
	private int _index;
	/// <summary>
	/// Zero until the first ChangeAnimationSprite, so that call sets a texture whenever its z is 1
	/// or more.
	/// </summary>
	private int _indexTexture;
	private float _offsetX;
	private float _offsetY;
	
	#region properties 
	
	public scr_Enums.TYPE_ANIMATION_PS TypeAnimation { get{return _typeAnimation;} }
	
	public bool SpriteLookAtLeft { 
		get{return _spriteLookAtLeft;} 
		set{
			if(value != _spriteLookAtLeft){
				_spriteLookAtLeft = value ;
				// True keeps the x scale positive and false keeps it negative.
				if((value && transform.localScale.x < 0) || (!value && transform.localScale.x > 0)){
					transform.localScale = new Vector3(transform.localScale.x * -1,transform.localScale.y,transform.localScale.z) ;
				}
			}
		}
	}
	
	/// <summary>
	/// Usually one past the cell on screen, because the coroutine increments after setting the
	/// offset.
	/// </summary>
	public int Index { get{return _index;} }
	#endregion 
	
	#region callbacks 
	void Start () {
		ActiveCoroutineAnimation(true);
		
		// One cell's share of the texture: 8 columns and 8 rows give a scale of 0.125 by 0.125.
		_offsetX = 1.0f / columns;
		_offsetY = 1.0f / rows;
		renderer.material.SetTextureScale("_MainTex", new Vector2(_offsetX, _offsetY));
		
		// scr_Ennemis may already have chosen an animation; only a sprite with none gets the idle.
		if(_typeAnimation == scr_Enums.TYPE_ANIMATION_PS.none){
			ChangeAnimationSprite ("idle");
		}
	}
	
	void OnBecameVisible(){
		ActiveCoroutineAnimation(true);
	}
	
	void OnBecameInvisible(){
		// Stopping keeps _index, so the loop goes on from the same cell when the sprite shows
		// again.
		ActiveCoroutineAnimation(false);
	}
	#endregion

	IEnumerator updateTilingPS(){
		while(true){
			// y is exclusive: the check comes before drawing, so the index never shows the cell
			// equal to y.
			if(_index >= _endFrame){
				//init to startFrame
				_index = _startFrame;
			}
			
			// Cells count along a row, then on to the next row: with 8 columns, index 10 is column
			// 2, row 1, so the offset is (0.25, 0.125).
			Vector2 offset = new Vector2((_index % columns) * _offsetX, (_index / columns) * _offsetY);
			renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
			
			_index++;
			
			// A w of 0 waits forever on the current cell.
			yield return new WaitForSeconds(1.0f/_framePerSeconde);
		}
	}
	
	/// <summary>
	/// At most one coroutine runs; it is started and stopped by name.
	/// </summary>
	void ActiveCoroutineAnimation(bool stat){
		// A start while one loop already runs is skipped, so two loops never step the same index.
		if(stat && !_coroutineLaunch){
			StartCoroutine("updateTilingPS");
		}
		if(!stat && _coroutineLaunch){
			StopCoroutine("updateTilingPS");
		}
		_coroutineLaunch = stat;
	}
	
	/// <summary>
	/// Does not restart the coroutine: the next tick shows the new start cell, after the wait
	/// already begun at the old rate.
	/// </summary>
	public void ChangeAnimationSprite(string animationName){
		Vector4 tempStartEnd = Vector4.one;
		// Any other name, such as "idle", selects idleFront.
		switch(animationName){
			case "walkFront" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.walkFront ; tempStartEnd = startEndWalkFront ; break ;
			case "walkBack" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.walkBack ; tempStartEnd = startEndWalkBack ; break ;
			case "walkLeftRight" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.walkLeftRight ; tempStartEnd = startEndWalkLeftRight ; break ;
			case "runFront" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.runFront ; tempStartEnd = startEndRunFront ; break ;
			case "runBack" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.runBack ; tempStartEnd = startEndRunBack ; break ;
			case "runLeftRight" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.runLeftRight ; tempStartEnd = startEndRunLeftRight ; break ;
			case "touchAvatar" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.touchAvatar ; tempStartEnd = startEndTouchAvatar ; break ;
			case "eatDonutus" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.eatDonutus ; tempStartEnd = startEndEatDonutus ; break ;
			case "drinkCoffee" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.drinkCoffee ; tempStartEnd = startEndDrinkCoffee ; break ;
			case "helloAvatarFront" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.helloAvatarFront ; tempStartEnd = startEndHelloAvatarFront ; break ;
			case "helloAvatarBack" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.helloAvatarBack ; tempStartEnd = startEndHelloAvatarBack ; break ;
			case "helloAvatarLeftRight" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.helloAvatarLeftRight ; tempStartEnd = startEndHelloAvatarLeftRight ; break ;
			case "speakWithGuard" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.speakWithGuard ; tempStartEnd = startEndSpeakWithGuard ; break ;
			case "speakWithOldW" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.speakWithOldW ; tempStartEnd = startEndSpeakWithOldW ; break ;
			case "speakWithStew" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.speakWithStew ; tempStartEnd = startEndSpeakWithStew ; break ;
			case "lostAvatar" : _typeAnimation = scr_Enums.TYPE_ANIMATION_PS.lostAvatar ; tempStartEnd = startEndLostAvatar ; break ;
			default :_typeAnimation = scr_Enums.TYPE_ANIMATION_PS.idleFront ; tempStartEnd = startEndIdleFront ; break ;
		}
		
		// The casts truncate, so a range value of 2.9 becomes 2.
		_startFrame = (int)tempStartEnd.x;
		_endFrame = (int)tempStartEnd.y;
		_framePerSeconde = (int)tempStartEnd.w; 
		
		// z runs from 1 to textures.Length. The texture is set only when z changes.
		if((int)tempStartEnd.z != _indexTexture){
			_indexTexture = (int)tempStartEnd.z;
			renderer.material.mainTexture = textures[_indexTexture-1];
		}
		
		// Every call restarts at the start frame.
		_index = _startFrame;
	}
}
