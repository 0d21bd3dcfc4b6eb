/*
 * A trigger sphere that can be scanned once. The first collider tagged ScannerAvatar to enter sets
 * IsFinding and broadcasts PointScanned to that object and its children. It also swaps this
 * renderer's material to the matSignals entry at typeSignal's value.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Renderer))]
public class scr_ScanPoint : MonoBehaviour {
	
	public enum TYPE_SIGNAL{Bleu =0 , Vert = 1, Jaune = 2, Orange = 3, Rouge = 4}
	public Material[] matSignals;
	public  TYPE_SIGNAL typeSignal ;
	private bool _isFinding;
	
	#region Properties 
	
	public bool IsFinding
	{ 
		get{return _isFinding;} 
	}
	
	
	#endregion
	
	#region callback
	
	void Start () {
		_isFinding = false ;
		GetComponent<SphereCollider>().isTrigger = true ;
	}
	
	void OnTriggerEnter(Collider other){
		if( !_isFinding && other.tag == "ScannerAvatar"){
			_isFinding = true ;
			other.gameObject.BroadcastMessage("PointScanned");
			ChangeMaterial();
		}
	}
	#endregion
	
	void ChangeMaterial(){
		
		renderer.material = matSignals[System.Convert.ToInt32(typeSignal)];
		
	}

}
