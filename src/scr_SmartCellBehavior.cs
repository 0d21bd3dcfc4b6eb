/*
 * A placeable cell with an action radius: it scales its second child by that radius, sets any
 * attached light's range to match, and takes a sequential id. Ids come from a counter shared by
 * every instance, in the order their Start runs.
 */
using UnityEngine;

public class scr_SmartCellBehavior : MonoBehaviour
{
    private static int IdCounter = 0;
    private int id;
    private bool etat;
    public float rayonAction;


    public int Id
    {
        get { return id; }
    }

    public bool IsActif
    {
        get { return etat; }
        set { etat = value; }
    }
    
    public SphereCollider ActionFieldRadius
    {
        // The action field is always child index 1, the same child that InitRayonAction scales.
        get { return transform.GetChild(1).GetComponent<SphereCollider>(); }
    }


    public Rect PosInTheScene;

    public int IndexInTheTopBar;

    void Start ()
    {
        InitRayonAction();
		if(light != null){light.range = rayonAction;}
        IsActif = true;
        id = IdCounter;
        IdCounter++;
    }

    void InitRayonAction()
    {
        // Scaling multiplies, so a second pending call would apply the radius twice; clearing any
        // scheduled retry first prevents that.
        CancelInvoke("InitRayonAction");
        Transform actionField = transform.GetChild(1);
        if (actionField != null)
        {
            actionField.localScale *= rayonAction;
        }
        else
        {
            // Retries every 0.1 seconds until the child is found.
            Invoke("InitRayonAction", 0.1f);
        }

    }

    /// <summary>
    /// Shows the action radius in the editor as a translucent yellow sphere.
    /// </summary>
    void OnDrawGizmos()
    {
        Color c = Color.yellow;
        c.a = 0.3f;
        Gizmos.color = c;
        Gizmos.DrawSphere(transform.position, rayonAction);
    }
}
