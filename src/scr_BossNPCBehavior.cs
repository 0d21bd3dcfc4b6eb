/*
 * Grants bonus time a limited number of times. Each GiveAddTime call returns TempsAdditionnel
 * while fewer than NbreTempsAdditionnel grants have been made, and returns 0 after that. The grant
 * that uses up the last one turns the object's first material red.
 */
using UnityEngine;

public class scr_BossNPCBehavior : MonoBehaviour {
	
	private int addTimeCounter;
	public float TempsAdditionnel = 15;
	public float NbreTempsAdditionnel = 2;
	
	public bool CanGiveAddTime{
		get{
			return (addTimeCounter < NbreTempsAdditionnel) ? true : false;
		}
	}
	
	public float GiveAddTime(){
		if(this.CanGiveAddTime){
			addTimeCounter++;
			if(!this.CanGiveAddTime){
				ChangeBossMaterial();
			}
			return TempsAdditionnel;
		}else{
			return 0;
		}
	}
	
	// Use this for initialization
	void Start () {
		addTimeCounter= 0;
	}
	
	void ChangeBossMaterial(){
		((MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer))).materials[0].color = Color.red;
	}
}
