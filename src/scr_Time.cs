/*
 * Draws a countdown bar with OnGUI in three equal phases, green, yellow then red, each shrinking
 * the bar once across the screen's longer side, with a sound cue when yellow and red begin.
 * Elapsed time is Time.time minus the start time, the added time and the total paused time, so
 * AddTime and pauses both push the end back. MaxTime must be set before StartTimer, which derives
 * the phase floors from it.
 */
using UnityEngine;

public class scr_Time : MonoBehaviour{
	public Texture2D texClockGreen;
	public Texture2D texClockYellow;
	public Texture2D tesClockRed;
	public AudioClip timerJaune;
	public AudioClip timerRouge;
	public int originXTimeBar;
	public int originYTimeBar;
	
	public int hauteurTexture;
	
	private float _timeToStartGame;
	private float _currentTime;
	private float _timeRemaining;
	
	private float _timeAdded;
	
	private float _timePause;
	private float _timeStartPause;
	
	private bool _isStart;
	private bool _isFinish;
	private bool _inPause;
	
	private bool _soundTimerJaune;
	private bool _soundTimerRouge;
	
	private AudioSource source;
	
	private float _maxTime = -1f;
	
	
	private float _yellowFloor;
	private float _redFloor;
	
	private int _hauteurTexture;
	
	private int _width;
	private int _height;
	
	void Update(){
		
		if(_isStart && !_isFinish && !_inPause){
			
			_currentTime = Time.time - (_timeToStartGame + _timeAdded + _timePause);
		
			_timeRemaining = _maxTime - _currentTime;
		
			if(_currentTime > _maxTime){
				_isFinish = true;
			}
	
		}else{
			// Outside a running, unpaused timer, the sound is stopped every frame.
			if(source != null){
				source.Stop();
			}
		}
	}
	
	
	void OnGUI(){
		
		if(_isStart){
			if(_timeRemaining > _yellowFloor){
				
				// Each phase scales elapsed time by three so the bar empties once per third. With
				// a max of 90 and 15 s elapsed, green is half the width; the yellow phase starts
				// at 30 s with 2w - w = w and reaches 0 at 60 s.
				float remainingPart = _width - (_width * (_currentTime / _maxTime)) * 3f;
				float yellowPart = _width;
				
				GUI.DrawTexture(new Rect(originXTimeBar,originYTimeBar-1,yellowPart,_hauteurTexture),texClockYellow);
				GUI.DrawTexture(new Rect(originXTimeBar,originYTimeBar-1,remainingPart,_hauteurTexture),texClockGreen);
	
			}
			else if(_timeRemaining > _redFloor){
				
				if(!_soundTimerJaune){
					_soundTimerJaune = true;
					// The audio source is added the first time the yellow phase draws, and the red
					// phase reuses it.
					source = gameObject.AddComponent<AudioSource>();
					
					source.loop = false;
					source.PlayOneShot(timerJaune);
				}
				
				float remainingPart = (_width * 2) - (_width * (_currentTime / _maxTime)) * 3f;
				float redPart = _width;
				
				
				GUI.DrawTexture(new Rect(originXTimeBar,originYTimeBar-1,redPart,_hauteurTexture),tesClockRed);
				GUI.DrawTexture(new Rect(originXTimeBar,originYTimeBar-1,remainingPart,_hauteurTexture),texClockYellow);
				
			}else if(_timeRemaining > 0f){
				
				if(!_soundTimerRouge){
					_soundTimerRouge = true;
					source.loop = true;
					source.clip = timerRouge; 
					source.volume = 0.8f;
					source.Play();
				}
				
				float remainingPart = (_width * 3) - (_width * (_currentTime / _maxTime)) * 3f;
				
				GUI.DrawTexture(new Rect(originXTimeBar,originYTimeBar-1,remainingPart,_hauteurTexture),tesClockRed);	
			}
		}
	}
	
	public void StartTimer(){
		_isStart = true;
		_timeToStartGame = Time.time;
		
		InitFloors();
		
		// _width is the longer screen side and _height the shorter one, whatever the orientation.
		if(Screen.width > Screen.height){
			_width = Screen.width;
			_height = Screen.height;
		}else{
			_width = Screen.height;
			_height = Screen.width;
		}
		
		// hauteurTexture is a percentage of the shorter side in integer math: 5 at 1080 gives 54
		// pixels.
		_hauteurTexture = hauteurTexture * _height / 100;
	}
	
	public void StopTimer(){
		_isStart = false;
		
		if(source != null){
				source.Stop();
		}
	}
	
	
	void InitFloors(){
		_yellowFloor = _maxTime * (2f/3f);
		_redFloor = _maxTime * (1f/3f);
	}
	
	public void AddTime(float t){
		_timeAdded += t;
	}
	
	public void StartPause(){
		if(!InPause){
			_timeStartPause = Time.time;
			_inPause = true;
		}
	}
	
	public void StopPause(){
		if(InPause){
			// The pause length is added to _timePause, so elapsed time resumes where it stopped.
			_timePause += Time.time - _timeStartPause;
			_inPause = false;
		}
	}
	
	public float MaxTime{
		get{return _maxTime;} 
		set{_maxTime = value;} 
	} 
	
	public float CurrentTime{
		get{return _currentTime;} 
	} 
	
	public bool IsStart{
		get{return _isStart;}
	}
	
	public bool IsFinish{
			get{return _isFinish;}
			set{_isFinish = value;}
	}
		
	
	public float TimeRemaining{
		get{return _timeRemaining;} 
	}
	
	public bool InPause{
		get{return _inPause;} 
		// StartPause and StopPause set the field themselves, so their guards record the pause.
		set{
			if(value){
				StartPause();
			}
			
			if(!value){
				StopPause();
			}
		} 
	}
}
