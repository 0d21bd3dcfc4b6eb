/*
 * Turns the first touch into one of eight moves for the avatar. Began stores the start point and
 * time. A Moved phase within timeTouchMoved seconds of Began, and the Ended phase, each compute a
 * direction from the start point. GetDirection maps that swipe to a sector and sets the avatar's
 * DirectionMove and DirectionSprite. It then asks the avatar to refresh its orientation. Touches
 * are ignored until SceneOK is set and while the avatar's TouchEnnemi is true.
 */
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class scr_Inputs : MonoBehaviour {
	private scr_Avatar _avatar;
	
	private Vector2 _originPositionPx;
	private Vector2 _endPositionPx;
	private Vector2 _direction;
	private float _timeTouchBegan;
	public float timeTouchMoved;
	private bool _isTouch;
	
	private bool _sceneOK;
	
	#region Properties
	
	public scr_Avatar Avatar { set{ _avatar = value; } get { return _avatar;} }
	
	public bool SceneOK { set{ _sceneOK = value; } get { return _sceneOK;} }
	
	#endregion
	
	#region callback
	private void Start(){
		_isTouch = false;
		
		GetComponent<GUITexture>().enabled = true;
		// Sizes the GUITexture to twice the screen, centred on its position, with the longer
		// screen side along x.
		if(Screen.width > Screen.height){
			GetComponent<GUITexture>().pixelInset = new Rect(-(Screen.width*2) /2,-(Screen.height*2) /2,Screen.width*2,Screen.height*2);
		}else{
			GetComponent<GUITexture>().pixelInset = new Rect(-(Screen.height*2) /2,-(Screen.width*2) /2,Screen.height*2,Screen.width*2);
		}
	}
	
	private void Update(){
		if(_sceneOK && !_avatar.TouchEnnemi){
			if(Input.touchCount > 0){
				Touch touch = Input.GetTouch(0);
				
				if(touch.phase == TouchPhase.Began){
					_originPositionPx = touch.position;
					_timeTouchBegan = Time.time;
				}
				
				if(touch.phase == TouchPhase.Moved && (_timeTouchBegan + timeTouchMoved) > Time.time){
					_endPositionPx = touch.position;
					GetDirection(_endPositionPx,_originPositionPx);
				}
				if(touch.phase == TouchPhase.Ended){
					_endPositionPx = touch.position;
					GetDirection(_endPositionPx,_originPositionPx);
				}
			}
		}
	}
	#endregion 
	
	private void GetDirection(Vector2 pos , Vector2 ori){
		// A zero-length swipe sets no new direction but still refreshes the sprite.
		if(Vector2.Distance(pos , ori) > 0){
				// Vector2.Angle gives 0 to 180. Negating it for downward swipes gives -180 to 180,
				// and adding 180 gives 0 to 360, where 0 is a swipe to the left. A right swipe
				// maps 0 to 180 (right), an up swipe 90 to 270 (up), a down swipe -90 to 90
				// (down), and a left swipe 180 to 0 (left).
				float angle = Vector2.Angle(new Vector2(pos.x - ori.x , pos.y - ori.y) , Vector2.right);
				if(pos.y < ori.y){angle *= -1;}
				angle = (angle + 180) % 360;
				
				if(angle>=30 && angle <= 60){OnPushDownLeft();}
				if(angle>60 && angle<120){OnPushDown();}
				if(angle>=120 && angle <= 150){OnPushDownRight();}
				if(angle > 150 && angle < 210){OnPushRight();}
				if(angle >=210 && angle <= 240){OnPushUpRight();}
				if(angle >240 && angle < 300){OnPushUp();}
				if(angle >= 300 && angle <= 330){OnPushUpLeft();}
				if(angle > 330 || angle < 30){OnPushLeft();}
		}
		_avatar.ChangeOritentationSprite();
	}
	
	/// <summary>
	/// Moves lie on the XZ plane at 45 degrees to the world axes. Each diagonal is the sum of two
	/// cardinal vectors, so up plus right gives (-1, 0, 0).
	/// </summary>
	public void OnPushUp(){
		_avatar.DirectionMove = new Vector3(-0.5f,0,-0.5f);
		_avatar.DirectionSprite = scr_Avatar.DIRECTION_SPRITE.Up;
	}
	
	public void OnPushDown(){
		_avatar.DirectionMove = new Vector3(0.5f,0,0.5f);
		_avatar.DirectionSprite = scr_Avatar.DIRECTION_SPRITE.Down;
	}
	
	public void OnPushLeft(){
		_avatar.DirectionMove = new Vector3(0.5f,0,-0.5f);
		_avatar.DirectionSprite = scr_Avatar.DIRECTION_SPRITE.Left;
	}
	
	public void OnPushRight(){
		_avatar.DirectionMove = new Vector3(-0.5f,0,0.5f);
		_avatar.DirectionSprite = scr_Avatar.DIRECTION_SPRITE.Rigth;
	}
	
	public void OnPushUpRight(){
		_avatar.DirectionMove = new Vector3(-0.5f,0,-0.5f) + new Vector3(-0.5f,0,0.5f);
		_avatar.DirectionSprite = scr_Avatar.DIRECTION_SPRITE.UpRigth;
	}
	
	public void OnPushDownRight(){
		_avatar.DirectionMove = new Vector3(0.5f,0,0.5f) + new Vector3(-0.5f,0,0.5f);
		_avatar.DirectionSprite = scr_Avatar.DIRECTION_SPRITE.DownRigth;
	}
	
	public void OnPushUpLeft(){
		_avatar.DirectionMove = new Vector3(-0.5f,0,-0.5f) + new Vector3(0.5f,0,-0.5f);
		_avatar.DirectionSprite = scr_Avatar.DIRECTION_SPRITE.UpLeft;
	}
	
	public void OnPushDownLeft(){
		_avatar.DirectionMove = new Vector3(0.5f,0,0.5f) + new Vector3(0.5f,0,-0.5f);
		_avatar.DirectionSprite = scr_Avatar.DIRECTION_SPRITE.DownLeft;
	}
}
