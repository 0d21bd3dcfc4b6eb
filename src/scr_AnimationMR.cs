/*
 * Plays a looping sprite-sheet animation by moving the main texture offset across a grid of
 * columns by rows cells. Start sets the texture scale to one cell and starts the updateTiling
 * coroutine, which shows one cell per tick. ChangeAnimationSprite picks a frame range, speed and
 * sheet from a Vector4 setting. The visibility callbacks stop and restart the coroutine through
 * ActiveCoroutineAnimation, and other code reads the frame flags and index.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Renderer))]
[RequireComponent (typeof (Material))]

public class scr_AnimationMR : MonoBehaviour {

	/// <summary>
	/// ChangeAnimationSprite sets every value here except none and runBack; those two are reachable
	/// only through the TypeAnimation setter.
	/// </summary>
	public enum TYPE_ANIMATION
	{
		none=0,
		idle,
		walkNearRouteur,
		longJump,
		shortJump,
		repareRouteur,
		runBack,
		idleInFrontOfRouteur
	}

	public Texture2D[] textures = new Texture2D[2];
	public int columns = 8;
	public int rows = 8;
	/// <summary>
	/// Each setting packs x as the first frame, y as the frame index at which the loop wraps, which
	/// is never displayed, z as a 1-based index into textures, and w as frames per second.
	/// </summary>
	public Vector4 idle;
	public Vector4 walkNearRouteur;
	public Vector4 longJump;
	public Vector4 shortJump;
	public Vector4 repareRouteur;
	public Vector4 idleInFrontOfRouteur;

	TYPE_ANIMATION _typeAnimation;
	bool _spriteLookAtLeft;
	bool _lastFrameAnimation;
	bool _firstFrameAnimaton;
	int _startFrame;
	int _endFrame;
	int _index;
	/// <summary>
	/// Counts running updateTiling coroutines, so that repeated visibility callbacks do not start a
	/// second one.
	/// </summary>
	int _nbCoroutineLaunch;
	int _indexTexture;
	int _framePerSeconde=30;
	float _offsetX;
	float _offsetY;


	// Use this for initialization
	void Start () 
	{
		gameObject.renderer.enabled = true;
		ActiveCoroutineAnimation(true);

		_firstFrameAnimaton = false;
		_lastFrameAnimation = false;

		// With 8 columns and 8 rows, each cell covers 0.125 of the texture in each direction.
		_offsetX = 1f/columns;
		_offsetY = 1f/rows;
		renderer.material.SetTextureScale ("_MainTex", new Vector2(_offsetX, _offsetY));
		
	}
	//Movie
	IEnumerator updateTiling() 
	{
		while (true) 
		{
			if (_index >= _endFrame) 
			{
				// When the end frame is reached, the animation wraps to the start frame and flags
				// that a new loop has begun.
				_index = _startFrame;
				_firstFrameAnimaton = true;
			}
			else
			{
				_firstFrameAnimaton = false;
			}

			Vector2 offset = Vector2.zero;	
			// Both branches compute the same offset. With 8 columns, _index 10 gives column 2 and
			// row 1, so the offset is (0.25, 0.125).
			if (_index%columns != 0)
			{
				int y = _index/columns;
				offset = new Vector2((_index%columns) * _offsetX, y * _offsetY);
			}
			else
			{
				int y = _index/columns;
				offset = new Vector2((_index%columns) * _offsetX, y * _offsetY);
			}

			renderer.sharedMaterial.SetTextureOffset("_MainTex",offset);
			_index ++;

			// The flag is set after the increment, so it is true on the tick that displayed the
			// last frame before the wrap.
			if (_index >= _endFrame) 
			{
				_lastFrameAnimation = true;
			}
			else
			{
				_lastFrameAnimation = false;
			}

			// The delay is read again on every tick, so a new FramePerSeconde takes effect on the
			// next frame.
			yield return new WaitForSeconds(1/(float)_framePerSeconde);
		}
	}

	void OnBecameVisible()
	{
		ActiveCoroutineAnimation(true);
	}

	void OnBecameInvisible()
	{
		ActiveCoroutineAnimation(false);
	}

	public void ActiveCoroutineAnimation(bool stat)
	{
		// A start request is honoured only when the counter is not positive. A stop always
		// decrements it.
		if(stat && _nbCoroutineLaunch<=0)
		{
			StartCoroutine("updateTiling");
			_nbCoroutineLaunch ++;
		}
		if(!stat)
		{
			StopCoroutine("updateTiling");
			_nbCoroutineLaunch --;
		}
	}
	/// <summary>
	/// Any name not matched below, including "idle", falls through to the idle setting.
	/// </summary>
	public void ChangeAnimationSprite(string animationName)
	{
		Vector4 animSetting = Vector4.one;
		switch(animationName)
		{
			case "walkNearRouteur":
			{
				_typeAnimation = TYPE_ANIMATION.walkNearRouteur;
				animSetting = walkNearRouteur;
				break;
			}
			case "longJump":
			{
				_typeAnimation = TYPE_ANIMATION.longJump;
				animSetting = longJump;
				break;
			}
			case "shortJump":
			{
				_typeAnimation = TYPE_ANIMATION.shortJump;
				animSetting = shortJump;
				break;
			}
			case "repareRouteur":
			{
				_typeAnimation = TYPE_ANIMATION.repareRouteur;
				animSetting = repareRouteur;
				break;
			}
			case "idleInFrontOfRouteur":
			{
				_typeAnimation = TYPE_ANIMATION.idleInFrontOfRouteur;
				animSetting = idleInFrontOfRouteur;
				break;
			}
			default:
			{
				_typeAnimation = TYPE_ANIMATION.idle;
				animSetting = idle;
				break;
			}
		}
		_startFrame = (int)animSetting.x;
		_endFrame = (int)animSetting.y;
		_framePerSeconde = (int)animSetting.w;

		// The sheet is reassigned only when z changes. Because _indexTexture starts at 0, a first
		// setting with z 1 loads textures[0].
		if((int)animSetting.z != _indexTexture)
		{
			_indexTexture = (int)animSetting.z;
			renderer.material.mainTexture = textures[_indexTexture-1];
		}
		// Restarting at the start frame makes the next coroutine tick show the new animation's
		// first cell.
		_index = _startFrame;
	}

	//Getter и Setter
	public TYPE_ANIMATION TypeAnimation
	{
		set
		{
			if(value != _typeAnimation)
			{
				_typeAnimation = value;
			}
		}
		get
		{
			return _typeAnimation;
		}
	}

	/// <summary>
	/// True forces localScale.x positive and false forces it negative, keeping its magnitude.
	/// Nothing happens when the value is unchanged.
	/// </summary>
	public bool SpriteLookAtLeft
	{
		set
		{
			if(value != _spriteLookAtLeft)
			{
				_spriteLookAtLeft = value;
				if(value)
				{
					if(transform.localScale.x <0)
					{
						transform.localScale = new Vector3(transform.localScale.x * -1,transform.localScale.y,transform.localScale.z);
					}
				}
				else
				{
					if(transform.localScale.x >0)
					{
						transform.localScale = new Vector3(transform.localScale.x * -1,transform.localScale.y,transform.localScale.z);
					}
				}
			}
		}
		get
		{
			return _spriteLookAtLeft;
		}
	}
	public bool FirstFrameAnimaton
	{
		get
		{
			return _firstFrameAnimaton;
		}
	}
	public bool LastFrameAnimation
	{
		get
		{
			return _lastFrameAnimation;
		}
	}
	public int Index
	{
		get
		{
			return _index;
		}
	}
	public int FramePerSeconde
	{
		set
		{
			// Negative rates are stored as their absolute value.
			_framePerSeconde = Mathf.Abs(value);
		}
		get
		{
			return _framePerSeconde;
		}
	}

}
