/*
 * Hands a finished game's result to the score screen by writing the inspector-chosen next and
 * current scene, the absolute score and a time-out flag into PlayerPrefs, then loading
 * "scn_ScoreScreen".
 */
using UnityEngine;

public class scr_GotToSceneScore : MonoBehaviour {

    public scr_Enums.NEXT_SCENE_GTS nextScene;
    public scr_Enums.CURRENT_SCENE_GTS currentScene;

    public void GoToSceneScore(int score)
    {
        // Enums are saved by member name, for example "scn_MenuScreen", not by number.
        PlayerPrefs.SetString("NextScene", System.Convert.ToString(nextScene));
        PlayerPrefs.SetString("CurrentScene", System.Convert.ToString(currentScene));
        // Mathf.Abs turns a score of -30 into 30.
        PlayerPrefs.SetInt("TemporaireScore", Mathf.Abs(score));
        // Writes 0 explicitly so a flag of 1 left by an earlier time-out call is overwritten.
        PlayerPrefs.SetInt("TimeOut", 0);
        Application.LoadLevel("scn_ScoreScreen");
    }

    public void GoToSceneScore(int score, bool timeOut)
    {
        PlayerPrefs.SetString("NextScene", System.Convert.ToString(nextScene));
        PlayerPrefs.SetString("CurrentScene", System.Convert.ToString(currentScene));
        PlayerPrefs.SetInt("TemporaireScore", Mathf.Abs(score));
        if (timeOut)
        {
            PlayerPrefs.SetInt("TimeOut", 1);
        }
        else
        {
            PlayerPrefs.SetInt("TimeOut", 0);
        }
        Application.LoadLevel("scn_ScoreScreen");
    }
}
