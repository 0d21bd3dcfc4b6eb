/*
 * Sizes a GUI button to the screen each frame and, once SetMovement is called, activates the next
 * level and moves the main camera toward nexpos. When the camera reaches that exact position, it
 * activates the next scene objects and destroys the past ones. It then calls Clear three seconds
 * later to reinitialize the manager and reset the game-over state, and Happened keeps this
 * sequence from running twice.
 */
using UnityEngine;

public class scr_ContinueButton : MonoBehaviour {

	// Use this for initialization
    scr_SceneNav nav;
    private float rw, rh, rx, ry;
    public GameObject NextLevel;
        public Transform nexpos;
        private bool move;
        public GameObject[] NextSceneobj;
        public GameObject[] PastSceneObj;
        private bool loadnextobj;
        private bool Happened;

	void Start () {
	
	}

    public void SetMovement() { move = true; }

    void Clear()
    {
        GameObject.Find("pre_Connecteur").GetComponent<scr_ManagerNewStyle>().Initialization();
        GameObject.Find("pre_Connecteur").GetComponent<scr_SceneNav>().ResetGameOver();
    }
	// Update is called once per frame
	void Update () {
	
        nav = GameObject.Find("pre_Connecteur").GetComponent<scr_SceneNav>();
        
        // The inset is in pixels taken as screen fractions: at 1920 by 1080 it is 384 by 129.6,
        // placed at (-192, -39.96).
        rw = 0.2f*Screen.width;
        rh = 0.12f * Screen.height;
        
        rx = -0.1f*Screen.width;
         ry = -0.037f * Screen.height;

        GetComponent<GUITexture>().guiTexture.pixelInset = new Rect(rx, ry, rw, rh);
        if(move)
        {
                         NextLevel.SetActive(true);
            GameObject.Find("pre_Maincamera").transform.position = Vector3.MoveTowards(GameObject.Find("pre_Maincamera").transform.position, nexpos.position, 6f * Time.deltaTime);

        }

        if(GameObject.Find("pre_Maincamera").transform.position == nexpos.position && !Happened )//si on a atteint la position ou l'on aimerait changer le niveau
        {
            loadnextobj = true;

        }

        if (loadnextobj == true)
        {
               
                Debug.LogError("nextloading");


                foreach(GameObject obj in NextSceneobj)
                    {
                        obj.SetActive(true);
                    }

                foreach(GameObject _obj in PastSceneObj)
                    {
                        Destroy(_obj);
                    }
                    loadnextobj = false;
                    Happened = true;
                    Debug.LogWarning("foooo");
                    Invoke("Clear", 3f);

        }
	
	}
}
