/*
 * Runs a one-time tutorial: a first box stays up until the player touches, then the side enclaves
 * appear and the rat may move. While the tutorial runs and the metro reaches a set gap ahead of
 * the player, time is frozen and a second box waits for a tilt or arrow press toward a side the
 * rat is not on. Once the tutorial ends and MetroSettings.isMetro is false, a third box appears
 * and a click reloads the game scene. State is shared through flags on the PlayerControls,
 * MetroSettings and RatSettings components, which are used without null checks.
 */
using UnityEngine;

public class scr_TutorielControls : MonoBehaviour
{

    private bool _showBox;
    private bool _show2ndBox;
    private float distanceMetro;
    private GameObject Metro;
    private GameObject Player;


    [HideInInspector]
    public bool onTuto;
    [HideInInspector]
    public bool pausable;
    [HideInInspector]
    public GameObject EnclaveDroite;
    [HideInInspector]
    public GameObject EnclaveGauche;
    [HideInInspector]
    public GameObject Enclaves;
    [HideInInspector]
    public GameObject Rat;
    public float limiteDistanceMetro;
    [HideInInspector]
    public scr_PlayerControls PlayerControls;
    [HideInInspector]
    public scr_MetroSettings MetroSettings;
    [HideInInspector]
    public scr_RatSettings RatSettings;

    public GameObject tutoPart1;
    public GameObject tutoPart2;
    public GameObject tutoPart3;
    private GameObject _tutoBox1;
    private GameObject _tutoBox2;
    private GameObject _tutoBox3;
    [HideInInspector]
    public static bool _offLight = true;
    private float _accelerationX;

    void Start()
    {
        onTuto = true;
        _showBox = true;
        pausable = false;
        _offLight = true;
        EnclaveDroite.SetActive(false);
        EnclaveGauche.SetActive(false);
        Metro = GameObject.Find("Metro");
        Player = GameObject.Find("pre_Player");
        _show2ndBox = true;
    }

    void Update()
    {
        // Read every frame because the resume check compares it against the tilt threshold.
        _accelerationX = Input.acceleration.x;
        if (_showBox)
        {
            RatSettings.ratCanMove = false;
            // Spawned once, far from the play area, since _showBox is cleared right after.
            _tutoBox1 = Instantiate(tutoPart1, new Vector3(1000, 1000, 1000), Quaternion.identity) as GameObject;
            _showBox = false;
        }

        if (pausable)
        {
            MetroSettings.isMetro = true;
            MetroSettings.trainSound.Pause();

            PlayerControls.working.Stop();
            EnclaveDroite.light.enabled = true;
            EnclaveGauche.light.enabled = true;

            PlayerControls.canCount = false;
            // Update keeps running at a time scale of zero, so the resume checks below still run
            // each paused frame.
            Time.timeScale = 0f;

            if (_show2ndBox)
            {
                _tutoBox2 = Instantiate(tutoPart2, new Vector3(1000, 1000, 1000), Quaternion.identity) as GameObject;
                _show2ndBox = false;
            }



            // Since && binds tighter than ||, either a tilt past the threshold or the left arrow
            // resumes, each only while the rat is not on the left; with a threshold of 0.3, a
            // reading of -0.5 qualifies.
            if (_accelerationX < -PlayerControls.tiltSensibitity && RatSettings.ratIsLeft == false || Input.GetKey(KeyCode.LeftArrow) && RatSettings.ratIsLeft == false)
            {
                pausable = false;
                Time.timeScale = 1f;

                if (!MetroSettings.trainSound.isPlaying)
                {
                    MetroSettings.trainSound.Play();
                }

                PlayerControls.moveLeft = true;
                PlayerControls.getSpeed = true;

                // Clearing onTuto keeps the distance window from pausing the game again.
                onTuto = false;
                Destroy(_tutoBox2);

            }
            if (_accelerationX > PlayerControls.tiltSensibitity && RatSettings.ratIsRight == false || Input.GetKey(KeyCode.RightArrow) && RatSettings.ratIsRight == false)
            {
                pausable = false;
                Time.timeScale = 1f;

                if (!MetroSettings.trainSound.isPlaying)
                {
                    MetroSettings.trainSound.Play();
                }

                Destroy(_tutoBox2);

                PlayerControls.moveRight = true;
                PlayerControls.getSpeed = true;
                onTuto = false;
            }
        }
        else if (!pausable)
        {
            // Outside the pause, the time scale is put back to normal every frame.
            Time.timeScale = 1f;
        }


        // Positive when the metro is ahead of the player along z.
        distanceMetro = Metro.transform.position.z - Player.transform.position.z;

        // The pause fires once, during the tutorial, while the gap is within a half-unit window.
        // With a limit of 10, gaps from 10 to 10.5 set pausable.
        if (onTuto && distanceMetro >= limiteDistanceMetro && distanceMetro <= limiteDistanceMetro + 0.5f)
        {

            pausable = true;
        }

        if (PlayerControls.touch == true)
        {
            // Because _tutoBox1 is destroyed here, the enclaves are switched on only once per tutorial.
            if (_tutoBox1 != null)
            {
                EnclaveDroite.SetActive(true);
                EnclaveGauche.SetActive(true);
                if (_tutoBox1 != null)
                {
                    Destroy(_tutoBox1);
                }
            }
            RatSettings.ratCanMove = true;
        }

        if (!onTuto && !MetroSettings.isMetro)
        {
            if (_tutoBox3 == null)
            {
                _tutoBox3 = Instantiate(tutoPart3, new Vector3(1000, 1000, 1000), Quaternion.identity) as GameObject;
            }

            if (Input.GetMouseButtonDown(0))
            {
                // The touch count is reset before the scene reloads, so the new run starts from
                // zero.
                PlayerControls.numberOfTouch = 0;
                Application.LoadLevel("scn_MetroRushSIBWM");
                Destroy(_tutoBox3);
            }
        }

    }

    void OnGUI()
    {
    }
}
