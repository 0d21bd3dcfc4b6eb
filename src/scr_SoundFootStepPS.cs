/*
 * Plays a random footstep clip when a walk or run animation of scr_AnimationPS reaches a frame
 * listed in indexFootStep. _previousIndex stops one frame from sounding twice while the animation
 * stays on it. With PlaySound off, the source is stopped on every fixed step.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class scr_SoundFootStepPS : MonoBehaviour {
	public List<AudioClip> footStep;
	public List<int> indexFootStep;
	
	private scr_AnimationPS _animation;
	private AudioSource _audioSource;
	private bool _playSound ;
	private int _previousIndex;
	
	#region properties
	public bool PlaySound { get{return _playSound;} set{_playSound = value;} }
	#endregion
	
	#region callBacks
	void Awake(){
		_animation = GetComponent<scr_AnimationPS>();
		_audioSource = GetComponent<AudioSource>();
	}
	
	void FixedUpdate () {
		if(_playSound){
			
			// Turns looping off so each footstep clip plays once.
			if(_audioSource.loop){
				_audioSource.loop = false ;
			}
			if(_animation.TypeAnimation == scr_Enums.TYPE_ANIMATION_PS.runFront ||
				_animation.TypeAnimation == scr_Enums.TYPE_ANIMATION_PS.runLeftRight ||
				_animation.TypeAnimation == scr_Enums.TYPE_ANIMATION_PS.runBack||
				_animation.TypeAnimation == scr_Enums.TYPE_ANIMATION_PS.walkBack ||
				_animation.TypeAnimation == scr_Enums.TYPE_ANIMATION_PS.walkFront ||
				_animation.TypeAnimation == scr_Enums.TYPE_ANIMATION_PS.walkLeftRight)
			{
				if(_previousIndex != _animation.Index){
					for(int i = 0 ; i < indexFootStep.Count ; i ++){
						if(indexFootStep[i] == _animation.Index){
							_audioSource.clip = footStep[Random.Range (0, footStep.Count)] ;
							_audioSource.Play();
							
							_previousIndex =_animation.Index;
							break ;
						}
					}
				}
			}
		}else{
			_audioSource.Stop();
		}
	}
	#endregion
}
