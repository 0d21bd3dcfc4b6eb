using UnityEngine;

/// <summary>
/// Pulls any port inside the trigger toward Destination at 2 units per second, every physics step
/// while it stays.
/// </summary>
public class scr_ConnectionHelper : MonoBehaviour {

	public Transform Destination;
	// Use this for initialization
	void Start () {
	
	}

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Port")
        {
            other.transform.position = Vector3.MoveTowards(other.transform.position, Destination.transform.position, 2f * Time.deltaTime);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
