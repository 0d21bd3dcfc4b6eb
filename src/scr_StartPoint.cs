/*
 * Draws an editor sphere of radius 0.8 at the start position, translucent green normally and solid
 * green when selected.
 */
using UnityEngine;

public class scr_StartPoint : MonoBehaviour {

	#region callBack
	
	void OnDrawGizmos(){
		Color color = Color.green;
		color.a = 0.5f;
        Gizmos.color = color;
        Gizmos.DrawSphere(transform.position , 0.8f);
	}
	
	void OnDrawGizmosSelected(){
		Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position , 0.8f);
	}
	
	#endregion
}
