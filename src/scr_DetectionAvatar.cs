using UnityEngine;

//controller for detection avatar objects
[RequireComponent(typeof(Collider))]
public class scr_DetectionAvatar : MonoBehaviour {
	#region Variable internes à la classe
	//reference de la classe Ennemi
	scr_Ennemis _ennemis;
	
	#endregion
	#region Accessors&Mutators
	//accesseur et mutateur de la classe Enemis
	public scr_Ennemis Ennemis {
		get {
			return _ennemis;
		}
		set {
			_ennemis = value;
		}
	}
	#endregion

	#region Methodes Monos
	//quand le l'collider entre en contact avec un collider
	void OnTriggerStay(Collider other) {
		//si la scene est OK
		if(_ennemis.SceneOK){
			//si le detection avatar est active et avatar detected fausse
			if (_ennemis.DetectionAvatarActive && (!_ennemis.AvatarDetected ||_ennemis.AvatarLost)) {
				//si le collider en cours est un avatar
				if(other.tag == "Player" || other.tag =="ScannerAvatar"){
					//si target visible
					if(NotObstacleBetween(other.transform.position)){
						//on met à jour les variable  AvatarDetected à vrai et AvatarLost faux
						_ennemis.AvatarDetected = true;
						// Clearing AvatarLost takes a guard out of GoToLastAvatarPosition and back
						// into the chase.
						_ennemis.AvatarLost = false;
						
					}
				}
			}
		}
	}
	//quand l'avatar s'en va de la detection avatar
	void OnTriggerExit(Collider other) {
		//si scene est Ok
		if(_ennemis.SceneOK){
			//et si detection active
			if(_ennemis.DetectionAvatarActive){
				//si autre objet player
				if(other.tag == "Player" || other.tag == "ScannerAvatar"){
					//recupere la position actuelel de l'avatar
					_ennemis.PointLostAvatar = _ennemis.Avatar.transform.position;
					
					//si type ennemi et securite guard
					if(_ennemis.TypeEnnemi == scr_Ennemis.TYPE_ENNEMI.SecurityGuard){
						//avatar lost à true
						_ennemis.AvatarLost= true;
						
						//sinon avatardetected à faux et avatarlost à true
					}else{
						// A guard keeps AvatarDetected so it goes to the last seen point. The
						// other types drop the detection.
						_ennemis.AvatarDetected = false;
						_ennemis.AvatarLost = true;
						
					}
					
				}
				
			}
		}
	}
	#endregion
	
	#region Methode de la classe
			
	//methode verifiant si aucun autre objet physique à la targt (on verifie si le security guard est blocké par un objet
	bool NotObstacleBetween(Vector3 otherPos){
		//position de l'ennemi
		Vector3 from = _ennemis.gameObject.transform.position;
		//vector pour trouver direction
		Vector3 dir = (otherPos-from).normalized;
		//on dessine la ligne en rouge entre l'ennemi et la cible
		Debug.DrawLine(from,otherPos,Color.red);
		//struct raycastHit pour recuperer info
		RaycastHit infoRayCast;
		//on envoit le raycast dans la direction de la cible
		if(Physics.Raycast(from, dir, out infoRayCast)){
		//si tag est player ou scannerAvatar
		
			if(infoRayCast.transform.tag == "Player" || infoRayCast.transform.tag =="ScannerAvatar"){
		
				//return true si omn predit bien le tag
				return true;
			}
		}
		// The result is false when the ray hits nothing or when its first hit has another tag.
		return false;
	}
	
	
	//methode mettant à jour la detection si ennemi est dans son champ de vision
	bool IsInFieldOfView(Vector3 otherPos){
		// A dot product above 0.5 means within 60 degrees of forward (cos 60° = 0.5), which is a
		// 120 degree cone.
		Vector3 from = this.transform.position;
		Vector3 dir = (otherPos - from).normalized;
		float dot= Vector3.Dot(dir,this.transform.forward);
		if(dot > 0.5f){
			return true;
		}
		return false;
	}
	
	#endregion

}
