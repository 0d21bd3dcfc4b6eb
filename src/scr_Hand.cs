// scr_Hand
using UnityEngine;

#pragma warning disable 168
#pragma warning disable 219

public class scr_Hand : MonoBehaviour {

	Camera activecamera;
	
	float ort = 1.0f;
	float initialzpos;
	
	
	
	float hratio;
	float vratio;
	
	Vector3 LimiteHaute;
	Vector3 LimiteBasse;

	GameObject handsprite;
	GameObject secondsprite;
	
	scr_SpriteFliker _flikerref;
	
	float rw;
	float rh;
	
	float frt;
	
	GameObject Cabletofollow;
	
	void Awake(){
		// Needs at least two children: child 0 is the hand sprite and child 1 the second sprite,
		// and both are hidden together on mouse release.
		handsprite = transform.GetChild(0).gameObject;
		secondsprite = transform.GetChild(1).gameObject;	
		
		activecamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		LimiteHaute = activecamera.WorldToScreenPoint(GameObject.FindGameObjectWithTag("ExtremiteH").transform.position);
		LimiteBasse = activecamera.WorldToScreenPoint(GameObject.FindGameObjectWithTag("ExtremiteB").transform.position);
		initialzpos = 112.9058f;
		
		
		// Both operands are ints, so this is whole-number division before the float store: a
		// 1920-wide screen gives 1, a 1000-wide one gives 0.
		hratio = Screen.width/1280;
		vratio = Screen.height/720;
		
		_flikerref=GameObject.Find("pre_CableT1_flk").transform.GetChild(1).GetComponent<scr_SpriteFliker>();
	}
	
	public void SetCableTofolow(GameObject obj){
		Cabletofollow = obj;
	}
	
	void Update () {


		frt = ((Screen.width / Screen.height) / ort);
		
		// While a cable is set, the hand sits 1.4 left of and 1.6 below it, at the fixed z from
		// Awake.
		if(Cabletofollow!=null)
			transform.position = new Vector3(Cabletofollow.transform.position.x - 1.4f, Cabletofollow.transform.position.y - 1.6f, initialzpos);
		
		if (Input.GetMouseButtonUp(0)) {
			handsprite.SetActive(false);
			secondsprite.SetActive(false);

			}		

		// As long as the hand sprite stays active, the cable's flicker is switched off again each
		// frame.
		if (handsprite.activeInHierarchy) {
			_flikerref.Fliker=false;}
		
		rw = Screen.width*.11328125f;
		rh=Screen.height*.225f;
		
		}

}
