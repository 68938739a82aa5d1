/*
 * Runs the player object. Start shows the equipped skin. During play, each Space press or new
 * touch turns the player through the controller, spawns a bubble and flips ChangeDirection.
 * Hitting the camera ends the run through OnPlayerWallHit, and so does hitting a wall or a falling
 * obstacle unless NeoProtector is active. Stars are collected, and power-ups apply their effect
 * and get a timer icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerView : NeonShiftElement
{
    public bool dirToChange;

    public GameObject srGlow;
    public GameObject srMain;

    public TrailRenderer tr;
    public GameObject bubblePrefab;

    public Sprite[] skins;
    public Sprite[] skinsGlow;

    void Start()
    {
        // Copied once at start and not kept in sync with the model afterwards.
        dirToChange = app.model.dirToChange;

        tr = GetComponentInChildren<TrailRenderer>();

        // One index selects the sprite from both arrays, and a missing key gives 0, so skins and
        // skinsGlow need an entry at every equippable index.
        int currentId = PlayerPrefs.GetInt("current_skin");
        srGlow.GetComponent<SpriteRenderer>().sprite = skinsGlow[currentId];
        srMain.GetComponent<SpriteRenderer>().sprite = skins[currentId];

        PlayerPrefs.SetInt("ID0", 1);

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Camera contact counts as a wall hit even while NeoProtector is active.
        if (coll.gameObject.tag == "MainCamera")
        {
            app.controller.OnPlayerWallHit();
        }

        // While NeoProtector is active, wall hits are ignored.
        if (coll.gameObject.tag == "Walls" && !app.model.isNeoProtectorPowerUpActive)
        {
            app.controller.OnPlayerWallHit();
        }
        else if (coll.gameObject.tag == "Walls" && app.model.isNeoProtectorPowerUpActive)
        {

        }
    }

  
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Stars")
        {
            app.controller.OnStarCollect(coll.gameObject);

            StartCoroutine(CounterAnim());
        }

        else if (coll.gameObject.tag == "FallingObstacle" && !app.model.isNeoProtectorPowerUpActive)
        {
            app.controller.OnPlayerWallHit();
        }
        else if (coll.gameObject.tag == "FallingObstacle" && app.model.isNeoProtectorPowerUpActive)
        {

        }
        else if (coll.gameObject.tag == "DiscortEffectIgnitor")
        {
            app.view.cameraView.StartLensAberrationEffect();
        }

        else if (coll.gameObject.tag == "PowerUp")
        {
            // Plays the pickup's end animation and applies the effect chosen by its randomLabel.
            // It adds or refills a timer icon keyed by the sprite's name, then destroys the pickup
            // after one second so the animation can play.
            coll.gameObject.GetComponent<Animator>().Play("powerUpEndLife");
            app.controller.CallPowerUpEffect(coll.gameObject.GetComponent<PowerUpController>().randomLabel);
            app.view.powerUpsView.AddPowerUp(coll.gameObject.GetComponent<SpriteRenderer>().sprite);
            Destroy(coll.gameObject, 1f);
        }
    }

    /// <summary>
    /// Briefly enlarges the point counter to 0.09 by 0.12 for 0.07 seconds, then sets it back to
    /// 0.08 by 0.11.
    /// </summary>
    IEnumerator CounterAnim()
    {
        app.view.cameraView.pointCounter.transform.localScale = new Vector3(0.09f, 0.12f, 0f);

        yield return new WaitForSeconds(0.07f);

        app.view.cameraView.pointCounter.transform.localScale = new Vector3(0.08f, 0.11f, 0f);
    }

    void Update()
    {
        if (app.model.gameStarted)
        {
            // The isAlive check stops input after the player dies.
            if (Input.GetKeyDown(KeyCode.Space) && app.model.isAlive)
            {
                ClickControlls();
            }

            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began && app.model.isAlive)
                {
                    ClickControlls();
                }
            }

            if (app.model.gameStarted)
            {
                tr.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
        }
    }

    private void ClickControlls()
    {
        if (!app.model.gameStarted)
        {
            app.model.gameStarted = true;
        }

        // The controller receives the direction before the flip. The setter then turns using the
        // new value, so from false the controller gets false and IncreaseAngle runs.
        app.controller.ShiftAndChangeDir(app.model.ChangeDirection);

        app.controller.InstanitateBubble();

        app.model.ChangeDirection = !app.model.ChangeDirection;
    }

    /// <summary>
    /// Meant for the start-menu button: it hides the menu's third child, runs the first click
    /// (which sets gameStarted), and enables the menu's Animator.
    /// </summary>
    public void HandleControls()
    {
        app.view.canvasStartMenuView.transform.GetChild(2).gameObject.SetActive(false);
        ClickControlls();
        app.view.canvasStartMenuView.GetComponent<Animator>().enabled = true;
    }
}
