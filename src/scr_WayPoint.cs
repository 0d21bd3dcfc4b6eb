/*
 * Draws an editor sphere of radius 0.5 marking a waypoint, translucent yellow normally and solid
 * yellow when selected.
 */
using UnityEngine;

public class scr_WayPoint : MonoBehaviour {

	#region callBacks
	void OnDrawGizmos(){
		Color color = Color.yellow;
		color.a = 0.3f;
        Gizmos.color = color;
        Gizmos.DrawSphere(transform.position , 0.5f);
	}
	
	void OnDrawGizmosSelected(){
		Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position , 0.5f);
	}
	#endregion
}
