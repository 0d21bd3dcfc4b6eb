/*
 * Moves a top-down camera over a bounded ground area and drives its orthographic zoom from the
 * game manager's flags. Start reads three bound markers on the ground and the camera's starting
 * offset to derive a clamp box, centres the camera over the ground, and derives a zoom rate.
 * Before play begins, Update schedules ZoomIn until the in-game size is reached, and that clears
 * the manager's GameDidNotStart flag. During play, touch drags and keyboard axes pan the camera
 * inside the box, and once StopTheGame is set the camera glides to the level centre and zooms out.
 * Assigning LastPnj makes Update pull the camera onto that character through MoveToCible.
 */
using System;
using UnityEngine;

public class scr_CamMove : MonoBehaviour
{
    /// <summary>
    /// When set, each frame of play moves the camera toward this character, and MoveToCible clears
    /// it once the camera arrives.
    /// </summary>
    public scr_NPCBehavior LastPnj;

    public float speed = 5.0f;
    public float smooth = 3f;
    private bool moving;
    private float journeyLength;
    private GameObject ground;
    private Vector3 cameraLastGoodPosition;

    private Vector3 coord1;
    private Vector3 coord2;
    private Vector3 coord3;

    private float height;
    private float width;
    private Vector3 offset;

    private scr_GameManagerSC Gamemanager;
    private GameObject Center;

    public bool canLookForLastPnj { get; private set; }
    /// <summary>
    /// Counts arrivals: MoveToCible adds one each time it snaps onto LastPnj.
    /// </summary>
    public int followCounter { get; set; }
    public float ZoomTimeInSec;
    /// <summary>
    /// Zoom rate in size units per second, shared by ZoomIn and ZoomOut.
    /// </summary>
    private float ZoomAccel;
    private float ZoomDecel;

    public float CameraZoomInGame;
    public float CameraZoomEndGame;
    private float cameraZoomStartGame;

    // Use this for initialization
    void Start()
    {
        Center = GameObject.FindGameObjectWithTag("LevelCenter");
        ZoomAccel = 1f;
        followCounter = 0;
        canLookForLastPnj = false;
        moving = false;
        LastPnj = null;
        coord1 = Vector3.zero;
        coord2 = Vector3.zero;
        coord3 = Vector3.zero;
        height = 0;
        width = 0;
        // The camera's starting position, whose x and z magnitudes shrink the upper clamp limits
        // computed below.
        offset = Camera.main.transform.position;
        if (!ground)
        {
            ground = GameObject.FindGameObjectsWithTag("Ground")[0];
        }
        if (ground)
        {
            coord1 = ground.transform.FindChild("Bound Left Down").transform.position;
            coord2 = ground.transform.FindChild("Bound Right Down").transform.position;
            coord3 = ground.transform.FindChild("Bound Left Up").transform.position;
            // Upper clamp limits, with the left-down marker's x and z as the lower ones. For
            // example, markers 20 apart in x, a starting x of -3 and ground at x 0 give width = 10
            // - 3 + 0 = 7.
            width = (coord1 - coord2).magnitude / 2 - Mathf.Abs(offset.x) + ground.transform.position.x;
            height = (coord1 - coord3).magnitude / 2 - Mathf.Abs(offset.z) + ground.transform.position.z;
        }
        var managerObject = GameObject.FindGameObjectWithTag("SmartCellManager");
        if (managerObject != null)
        {
            Gamemanager = managerObject.GetComponent<scr_GameManagerSC>();
        }
        this.gameObject.camera.transform.position = new Vector3(ground.transform.position.x, this.transform.position.y, ground.transform.position.z);
        cameraZoomStartGame = this.gameObject.camera.orthographicSize;
        // For example, a starting size of 10, an in-game size of 5 and ZoomTimeInSec of 2 give 2.5
        // units per second, so the zoom-in takes about two seconds.
        ZoomAccel = (cameraZoomStartGame - CameraZoomInGame) / ZoomTimeInSec;
    }

    public void ZoomIn()
    {
        // Shrinks only while the pre-game flag is up, and reaching CameraZoomInGame clears the
        // flag, which lets Update start taking pan input.
        if (Gamemanager.GameDidNotStart)
        {
            if (this.gameObject.camera.orthographicSize > CameraZoomInGame)
            {
                this.gameObject.camera.orthographicSize -= ZoomAccel * Time.deltaTime;
            }
            else
            {
                Gamemanager.GameDidNotStart = false;
            }
        }
    }

    public void ZoomOut(float zoomfactor)
    {
        // Grows at the same rate as the zoom-in and stops once the size reaches or passes
        // zoomfactor, so it can end up to one frame's step beyond it.
        if (this.gameObject.camera.orthographicSize < zoomfactor)
        {
            this.gameObject.camera.orthographicSize += ZoomAccel * Time.deltaTime;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Gamemanager.GameDidNotStart)
        {
            // While the flag is up, each frame queues another ZoomIn two seconds later, so the
            // zoom starts after that delay and advances as the queued calls run.
            Invoke("ZoomIn", 2f);
        }


        var MoveDir = Vector3.zero;
        if (Gamemanager.StopTheGame == false)
        {
            if (Gamemanager.GameDidNotStart.Equals(false))
            {
                if (Input.touchCount > 0)
                {
                    var touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Moved)
                    {
                        moving = true;

                        var x = touch.deltaPosition.x;
                        var y = touch.deltaPosition.y;

                        var rightway = new Vector3(Camera.main.transform.right.x, 0, Camera.main.transform.right.z);
                        var frontward = Vector3.Normalize(new Vector3(Camera.main.transform.forward.x, 0, Camera.main.transform.forward.z));

                        Vector3 direction = Vector3.zero;
                        Vector3 velocity = Vector3.zero;

                        // Drag deltas within ±0.1 on an axis are ignored, and larger ones are
                        // mapped onto the camera's right and flattened forward directions so the
                        // pan follows the view's yaw.
                        if (x > .1f || x < -.1f)
                        {
                            velocity = rightway * x;
                        }
                        if (y > .1f || y < -.1f)
                        {
                            var velocity2 = frontward * y;
                            velocity.x += velocity2.x;
                            velocity.y = 0;
                            velocity.z += velocity2.z;
                        }
                        velocity *= speed;

                        // Subtracting moves the camera opposite to the finger, so the ground
                        // appears to follow the drag.
                        direction = transform.position - velocity;
                        var move = new Vector3(Mathf.Clamp(direction.x, coord1.x, width),
                                                direction.y,
                                                   Mathf.Clamp(direction.z, coord1.z, height));
                        // Lerping by smooth times frame time covers only part of the gap each
                        // frame, easing the camera in.
                        transform.position = Vector3.Lerp(transform.position, move, smooth * Time.smoothDeltaTime);
                    }
                }

                var horizontal = Input.GetAxis("Horizontal");
                var vertical = Input.GetAxis("Vertical");
                // Keyboard axes are read on every frame of play, even after a touch pan, and with
                // both axes at zero the target is the current position, apart from clamping.
                moving = true;
                MoveDir = new Vector3(horizontal, 0, vertical);
                var veloc = MoveDir * speed;
                var dir = veloc + transform.position;
                var move2 = new Vector3(Mathf.Clamp(dir.x, coord1.x, width),
                                        dir.y,
                                           Mathf.Clamp(dir.z, coord1.z, height));
                transform.position = Vector3.Lerp(transform.position, move2, smooth * Time.smoothDeltaTime);
            }
        }
        else if (Gamemanager.StopTheGame.Equals(true))
        {
            Vector3 target = new Vector3(Center.transform.position.x, this.transform.position.y, Center.transform.position.z);
            // Moves at 15 units per second. Because MoveTowards lands exactly on the target, the
            // equality test passes on arrival and the zoom-out runs on every later frame.
            gameObject.camera.transform.position = Vector3.MoveTowards(gameObject.camera.transform.position, target, 15 * Time.deltaTime);
            if (gameObject.camera.transform.position.Equals(target))
            {
                ZoomOut(CameraZoomEndGame);
            }
        }
        if (LastPnj != null)
        {
            canLookForLastPnj = true;
        }
        else
            canLookForLastPnj = false;
        // Following runs only during play, and MoveToCible may clear LastPnj and the flag within
        // this call.
        if (canLookForLastPnj && !Gamemanager.StopTheGame)
        {
            MoveToCible(this.gameObject.transform.position);
        }
        // Once the game stops, the camera no longer follows, and the follow flag is cleared.
        if (Gamemanager.StopTheGame)
        {
            canLookForLastPnj = false;
        }


    }

    public void MoveToCible(Vector3 DebPosition)
    {
        // The distance is measured from the position passed in, which Update gives as the
        // camera's current position. Above 3.47 the camera eases toward the character; at or
        // below it, the camera snaps straight onto the character.
        journeyLength = Vector3.Distance(DebPosition, new Vector3(LastPnj.transform.position.x,
                                                                    this.transform.position.y,
                                                                    LastPnj.transform.position.z));
        if (journeyLength > 3.47)
        {
            this.transform.position = Vector3.Lerp(this.transform.position, new Vector3(LastPnj.transform.position.x,
                                                                                    this.transform.position.y,
                                                                                    LastPnj.transform.position.z), 3f * Time.deltaTime);
        }
        else if (journeyLength <= 3.47)
        {
            // On arrival the camera snaps onto the character, counts it and drops LastPnj, so the
            // next frame's check turns following off.
            followCounter++;
            canLookForLastPnj = false;
            camera.transform.position = new Vector3(LastPnj.transform.position.x,
                                                    this.transform.position.y,
                                                    LastPnj.transform.position.z);
            LastPnj = null;
        }
    }
}
