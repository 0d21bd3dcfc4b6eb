/*
 * Tutorial popup that pauses the game's timer when it appears. When clicked, it resumes the timer
 * and records the tutorial as seen through scr_DataManager. It then destroys the matching UI
 * object.
 */
using UnityEngine;

public class scr_TutorielSC : MonoBehaviour {

    public scr_Enums.TYPE_TUTO_SC typeTuto;

    void Start ()
    {
        // The timer lives on the object tagged SmartCellManager, and OnClick undoes this pause
        // through the same object.
        GameObject.FindGameObjectWithTag("SmartCellManager").GetComponent<scr_Time>().StartPause();
    }

    public void OnClick()
    {
        // Without a scr_DataManager on this object, a click does nothing, and the pause stays on.
        if (GetComponent<scr_DataManager>() != null)
        {
            GameObject.FindGameObjectWithTag("SmartCellManager").GetComponent<scr_Time>().StopPause();
            if (typeTuto == scr_Enums.TYPE_TUTO_SC.dropSmallCell)
            {
                GetComponent<scr_DataManager>().SetFirstPlaySC();
                // The UI object is found by a tag equal to the enum value's name, so the scene's
                // tags must match those names exactly.
                Destroy(GameObject.FindGameObjectWithTag(scr_Enums.TAGS_UI.SC_UIFirstPlay.ToString()));
            }
            if (typeTuto == scr_Enums.TYPE_TUTO_SC.broadcastNetworkGeek)
            {
                GetComponent<scr_DataManager>().SetFirstProvideGeek();
                Destroy(GameObject.FindGameObjectWithTag(scr_Enums.TAGS_UI.SC_UIGeek.ToString()));
            }
            if (typeTuto == scr_Enums.TYPE_TUTO_SC.notResolvePuzzle)
            {
                GetComponent<scr_DataManager>().SetFirstNoResolveSC();
                Destroy(GameObject.FindGameObjectWithTag(scr_Enums.TAGS_UI.SC_UIResolve.ToString()));
            }
        }
    }
}
