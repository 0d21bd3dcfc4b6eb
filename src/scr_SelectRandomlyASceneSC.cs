/*
 * Picks one of four puzzle scenes at random and loads it asynchronously as soon as this object
 * starts. The current scene's name decides which family of puzzles is used, and the index is drawn
 * once and shared by both checks. The chosen name is kept in a field so that the coroutine started
 * at the end can read it.
 */
using UnityEngine;
using System.Collections;

public class scr_SelectRandomlyASceneSC : MonoBehaviour
{
    private enum LEVEL_CYVEFEN
    {
        scn_PuzzleCYVEFEN01,
        scn_PuzzleCYVEFEN02,
        scn_PuzzleCYVEFEN03,
        scn_PuzzleCYVEFEN04,
    };
    private enum LEVEL_ROOKIE
    {
        scn_PuzzleRookie01,
        scn_PuzzleRookie02,
        scn_PuzzleRookie03,
        scn_PuzzleRookie04,
    };

    private string _level = string.Empty;

    void Start ()
    {
        // The integer overload excludes the upper bound, so random is 0 to 3 and matches the four
        // cases below.
        int random = Random.Range(0,4);

        if (Application.loadedLevelName.Contains("BW"))
        {
            switch (random)
            {
                case 0:
                    _level = "scn_PuzzleCYVEFEN01";
                    break;
                case 1:
                    _level = "scn_PuzzleCYVEFEN02";
                    break;
                case 2:
                    _level = "scn_PuzzleCYVEFEN03";
                    break;
                case 3:
                    _level = "scn_PuzzleCYVEFEN04";
                    break;
            }
        }
        // This check runs after the first one, so if the scene name matches both, the Rookie scene
        // overwrites the earlier choice.
        if (Application.loadedLevelName.Contains("ook"))
        {
            switch (random)
            {
                case 0:
                    _level = "scn_PuzzleRookie01";
                    break;
                case 1:
                    _level = "scn_PuzzleRookie02";
                    break;
                case 2:
                    _level = "scn_PuzzleRookie03";
                    break;
                case 3:
                    _level = "scn_PuzzleRookie04";
                    break;
            }
        }
        // The coroutine is started by its name, so this string must match the LoadLevel method
        // exactly.
        StartCoroutine("LoadLevel");
    }

    private IEnumerator LoadLevel ()
    {
        yield return Application.LoadLevelAsync (_level);
    }	
}
