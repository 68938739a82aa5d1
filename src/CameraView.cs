/*
 * Moves the camera upward through its Rigidbody2D, shows the model's points on a child TextMesh
 * and spawns falling-obstacle alerts. Update re-reads the model, view and controller from app
 * every frame. InitializeFallingObstacle uses those cached references, so it relies on Update
 * having run at least once. The speed is 4.8 before the game starts and grows with time since the
 * level loaded. The vertical speed drops to zero once the player dies.
 */
using UnityEngine;

public class CameraView : NeonShiftElement {

    public SpriteRenderer sr;
    public TextMesh tm;

    public Transform pointCounter;

    public GameObject fallingAlertGameObject;
    public Camera cameraGameObject;

    public int index;
    public TextMesh pointsCounter;
    public float velocity;
    Rigidbody2D rb;

    public Animator anim;
    public float gameMotionFactor;

    NeonShiftModel neonShiftModel;
    NeonShiftView neonShiftView;
    NeonShiftController neonShiftController;

    void Start () {
        sr = GetComponentInChildren<SpriteRenderer>();
        tm = GetComponentInChildren<TextMesh>();
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        // Start resets the camera to x 0, y 0 and z -10 before the climb begins.
        transform.position = new Vector3(0, 0, -10);
        cameraGameObject = GetComponent<Camera>();

    }

    public void StartLensAberrationEffect()
    {
        anim.Play("lensAberrations");
    }

    // Update is called once per frame
    void Update () {
        neonShiftModel = app.model;
        neonShiftView = app.view;
        neonShiftController = app.controller;

        tm.text = neonShiftModel.points.ToString();

        //Deceleration effect
        if (neonShiftModel.isAlive){
            // The body's velocity is set from the value computed on the previous frame, so a
            // change made below takes effect one frame later.
            rb.velocity = new Vector2(0, velocity);

        } else
        {
            velocity = 0;
            // Only the vertical motion is stopped, and any horizontal velocity is kept.
            rb.velocity = new Vector2(rb.velocity.x,0);
        }
        
        //Acceleration effect
        if (neonShiftModel.gameStarted && neonShiftController.playerThrust < 475)
        {
            // For example, gameMotionFactor 1 and 10 seconds since level load give 3.8 + 1 * (10 *
            // 0.17) = 5.5.
            velocity = 3.8F + gameMotionFactor * (Time.timeSinceLevelLoad * 0.17f);
        }

        if (!neonShiftModel.gameStarted)
        {
            velocity = 4.8f;
        }     

        pointsCounter.color = neonShiftController.smoothLerpColor;
    }

    public void InitializeFallingObstacle(int index)
    {
        // There are three lanes at x -2.5, 0 and 2.5, each 8.5 units above the camera's current y,
        // and index must be 0 to 2.
        Vector2[] laserRangesPivotPositions = new Vector2[3];

        float posY = neonShiftView.cameraView.cameraGameObject.transform.position.y;

        laserRangesPivotPositions[0] = new Vector2(-2.5F,posY+8.5F);
        laserRangesPivotPositions[1] = new Vector2(0, posY + 8.5F);
        laserRangesPivotPositions[2] = new Vector2(2.5F,posY+8.5F);

        if (neonShiftModel.isAlive)
        {
            // The alert is parented to the camera and then given its world position, so it moves
            // along with the view.
            GameObject fallingAlertObject = Instantiate(fallingAlertGameObject, this.gameObject.transform, false);
            fallingAlertObject.transform.position = laserRangesPivotPositions[index];
            // The alert lives three seconds.
            Destroy(fallingAlertObject,3);
            StartCoroutine(neonShiftView.obstaclesView.SpawnFallingObstacle(laserRangesPivotPositions[index]));
        }
    }

   

}
