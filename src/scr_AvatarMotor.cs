using UnityEngine;

//script de déplacement de l'avatar
[RequireComponent(typeof(scr_Avatar))]
public class scr_AvatarMotor : MonoBehaviour {
	
	//vitesse en unités par seconde (le manager la met à 0 en fin de partie)
	public float speed;
	
	scr_Avatar _avatar;
	
	void Awake () {
		_avatar = GetComponent<scr_Avatar>();
	}
	
	void Update () {
		// The avatar moves only once the scene runs and while no enemy holds it. Diagonals are
		// normalised like the cardinals, so every direction goes at speed.
		if(_avatar.SceneOK && !_avatar.TouchEnnemi){
			transform.position += _avatar.DirectionMove.normalized * speed * Time.deltaTime;
		}
	}
	
	public float Speed { get{ return speed; } set{ speed = value; } }
}
