/*
 * Holds an ordered list of waypoints and draws it in the editor. It draws a line between each
 * consecutive pair. It adds a closing line from the last point to the first when pathClose is set
 * and there are at least three points. GetWayPoint returns the point at an index, or null past the
 * end.
 */
using UnityEngine;

public class scr_Path : MonoBehaviour {

	public scr_WayPoint[] tabWayPoint;
	public bool pathClose = true;
	
	#region callBacks
	void OnDrawGizmosSelected(){
		Color color = Color.yellow;
		color.a = 0.5f;
        Gizmos.color = color;
        Gizmos.DrawCube(transform.position, transform.localScale);
	}
	
	void OnDrawGizmos(){
		Color color = Color.yellow;
		color.a = 0.3f;
        Gizmos.color = color;
        Gizmos.DrawCube(transform.position, transform.localScale);
		if(tabWayPoint.Length > 0){
			for(int i = 0 ; i < tabWayPoint.Length ; i++){
				if(i != tabWayPoint.Length-1 ){
					color = Color.red;
					color.a = 0.5f;
			        Gizmos.color = color;
			        Gizmos.DrawLine(tabWayPoint[i].transform.position , tabWayPoint[i+1].transform.position );
				}else if(pathClose && i > 1){
					color = Color.red;
					color.a = 0.5f;
			        Gizmos.color = color;
			        Gizmos.DrawLine(tabWayPoint[i].transform.position , tabWayPoint[0].transform.position );
				}
			}
		}
	}
	#endregion
	
	public scr_WayPoint[] GetTabWayPoint(){
		return tabWayPoint ;
	}
	
	public scr_WayPoint GetWayPoint( int index){
		if(index < GetTabWayPoint().Length){
			return GetTabWayPoint()[index] ;
		}
		return null ;
	}
}
