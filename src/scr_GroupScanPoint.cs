/*
 * Marks a group as found once every child scan point reports IsFinding. While SceneOK is set,
 * FixedUpdate checks only once every ten fixed steps. The check that sees all children found plays
 * the sound. The next check shows the renderer and deactivates the children. It also adds one to
 * the manager's NbFindingGroup and disables this component, so the group counts once. The texture
 * revealed is chosen from tabTexture by typeSignal at Start.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Renderer))]
[RequireComponent(typeof(AudioSource))]
public class scr_GroupScanPoint : MonoBehaviour {
	/// <summary>
	/// AssignTexture reads indices 0 to 3, so the list needs four entries.
	/// </summary>
	public List<Texture > tabTexture;
	private scr_ScanPoint[] _tabScanPoints;
	public enum TYPE_SIGNAL {Excellent = 0 , Good = 1 , Medium = 2 , Bad = 3}
	public TYPE_SIGNAL typeSignal;
	private bool _sceneOK;
	private bool _groupIsFinding;
	
	int _nbUpdateFrame;
	int _nbCurrentFrame;
	AudioSource _audioSource;
	
	#region Properties
	
	public bool GroupIsFinding
	{ get { return _groupIsFinding; } }
	
	public bool SceneOK { set{ _sceneOK = value; } get { return _sceneOK;} }
	
	#endregion
	
	#region callback
	
	void Start(){
		_audioSource = GetComponent<AudioSource>();
		_audioSource.Stop();
		_nbCurrentFrame = 0;
		_nbUpdateFrame = 10;
		_groupIsFinding = false;
		renderer.enabled = false;
		AssignTexture();
		// Children are collected once here, so scan points added later are not part of the group.
		_tabScanPoints = GetComponentsInChildren<scr_ScanPoint>();
	}
	
	void FixedUpdate(){
		if(_sceneOK){
			// _nbCurrentFrame cycles 0 to 9, so this body runs when it is 9, once every 10 fixed
			// steps.
			if(_nbCurrentFrame >= _nbUpdateFrame-1){
				if(!_groupIsFinding){
					if(_tabScanPoints.Length > 0){
						int nbScanPointFinding = 0;
						foreach(scr_ScanPoint tempScanPoint in _tabScanPoints){
							if(tempScanPoint.IsFinding){nbScanPointFinding++;}
						}
						
						// The Length check above means an empty group is never found.
						if( nbScanPointFinding >= _tabScanPoints.Length ){
							_groupIsFinding = true;
							_audioSource.Play();
						}
					}
				}else{
					renderer.enabled = true;
					DeleteScansPoints();
					GameObject.FindGameObjectWithTag("Manager").GetComponent<scr_ManagerPacScan>().NbFindingGroup++;
					// Disabling stops FixedUpdate, so the manager's count goes up only once.
					this.GetComponent<scr_GroupScanPoint>().enabled = false;
					Debug.Log("trouver!!!");			
				}
			}
			_nbCurrentFrame = (_nbCurrentFrame+1)%_nbUpdateFrame;
		}
	}
	
	void OnDrawGizmos(){
		Color color = Color.yellow;
		color.a = 0.3f;
        Gizmos.color = color;
        Gizmos.DrawCube(transform.position, transform.localScale);
		
		if(_tabScanPoints != null){
			for(int i = 0 ; i < _tabScanPoints.Length ;i++){
				color = Color.red;
				color.a = 0.5f;
		        Gizmos.color = color;
		        Gizmos.DrawLine(_tabScanPoints[i].transform.position, this.transform.position);
			}
		}
	}
	
	#endregion
	
	void DeleteScansPoints(){
		for( int j = 0 ; j < _tabScanPoints.Length ;j++){
			_tabScanPoints[j].gameObject.SetActive(false);
		}
	}
	
	void InitListScanPoint(){
	}
	
	void AssignTexture(){
		switch(typeSignal){
			case TYPE_SIGNAL.Excellent : renderer.material.mainTexture = tabTexture[0]; break;
			case TYPE_SIGNAL.Good : renderer.material.mainTexture = tabTexture[1]; break;
			case TYPE_SIGNAL.Medium : renderer.material.mainTexture = tabTexture[2]; break;
			default : renderer.material.mainTexture = tabTexture[3]; break;
		}
	}
}
