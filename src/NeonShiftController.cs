/*
 * Drives one game session. Each frame it reads the shared app model and view, sets the player
 * sprite by the saved skin, derives thrust and steering angle from time since level load, and runs
 * a timed colour shift that pushes one colour to glow, player, stars, bubbles, obstacles, spikes,
 * particles and background. ShiftAndChangeDir relaunches the player, OnStarCollect scores pickups,
 * and OnPlayerWallHit ends the run, saves totals and may show an ad. Each power-up runs as a
 * coroutine that sets a model flag and waits until other code clears it. Update fills
 * neonShiftView and neonShiftModel, so the methods that use them depend on at least one Update
 * having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NeonShiftController : NeonShiftElement
{
    PlayerView playerView;
    GlowView glowView;
    CameraView cameraView;

    /// <summary>
    /// Base thrust, copied from the model at Start; Update adds a time-based term to it.
    /// </summary>
    float shiftForce;
    Rigidbody2D rb;
    bool dirToChange;


    public float t = 1f;
    public float value = -24f;

    /// <summary>
    /// Starting colour, given to the star particle tint and the glow emission at Start.
    /// </summary>
    public Color setColor;
    /// <summary>
    /// Force applied on each shift. Update recomputes it from shiftForce plus growth, holds it at
    /// 475 once reached, and sets it to 400 after death.
    /// </summary>
    public float playerThrust;

    public GameObject crash;

    /// <summary>
    /// Ambient colour during a colour shift; other scripts read it so that stars and UI match.
    /// </summary>
    public Color smoothLerpColor;

    /// <summary>
    /// Palette that the colour shift walks through. Both ends of the lerp index it modulo its
    /// length, so it needs at least one entry.
    /// </summary>
    public Color[] colorList;

    /// <summary>
    /// Copied each frame from comboSequence.starCounter; OnStarCollect uses it to pick the points
    /// band.
    /// </summary>
    public int starCounter;
    public ComboSequence comboSequence;

    public float elapsedTime;

    /// <summary>
    /// Steering angle in degrees; ShiftAndChangeDir turns the player to it or to its negative.
    /// </summary>
    float angleGameMontion;

    /// <summary>
    /// Makes the two 20-second repeating invokes get scheduled once, on the first frame after the
    /// game has started.
    /// </summary>
    bool startInvokesFlag = true;

    public int repeatingColorCount;

    public float timeSinceStart;

    /// <summary>
    /// Seconds since the current run began; it advances only while the game has started and the
    /// player is alive.
    /// </summary>
    public float gsTime;
    /// <summary>
    /// Kept equal to Time.time until the run starts, so gsTime starts from zero.
    /// </summary>
    float timeBeforeGameStarted;

    /// <summary>
    /// Point multiplier; StarMultiplierPowerUp sets it to 2 and then back to 1.
    /// </summary>
    int multiplier = 1;
    public int realStarCounter;

    public float ColorGradingHueShiftValue = -24f;

    public GameObject topSpikes;
    public GameObject bottomSpikes;

    public GameObject sceneEffects;

    /// <summary>
    /// Progress of the current colour shift, from 0 to 1; ResetColorTime zeroes it every 20
    /// seconds.
    /// </summary>
    public float time;
    /// <summary>
    /// Index of the palette colour the next shift starts from; it grows by one after each finished
    /// shift.
    /// </summary>
    public int colorCounter;

    /// <summary>
    /// Set by AutoColorChange and cleared when a shift completes.
    /// </summary>
    bool startColorShift;

    /// <summary>
    /// When true, Update lowers the AudioManager pitch toward 0.7; otherwise it raises the pitch
    /// toward 1.
    /// </summary>
    public bool pithOnDeath;

    public Material glowMaterial;
    public Material starParticle;

    public Image audioControlsImage;
    public Sprite audioOn;
    public Sprite audioOff;

    public Material starPrefabMaterial;

    public AudioSource defaultAudioSource;
    public AudioClip deathSound;
    /// <summary>
    /// Audio source of the AudioManager object if that object existed at Start; otherwise null.
    /// </summary>
    AudioSource audioManager;

    public GameObject neoProtectorPrefab;
    public PhysicsMaterial2D bouncePhysicsMaterial;

    public Sprite arrowSpriteToUp;

    public GameObject settingsPanel;

    /// <summary>
    /// Both are assigned from app at the top of every Update.
    /// </summary>
    NeonShiftView neonShiftView;
    NeonShiftModel neonShiftModel;

    void Start ()
    {
        // The death sound is loaded into this object's own audio source, so OnPlayerWallHit only
        // needs to call Play.
        defaultAudioSource = GetComponent<AudioSource>();
        defaultAudioSource.clip = deathSound;

        playerView = app.view.playerView;
        shiftForce = app.model.shiftForce;
        rb = playerView.GetComponent<Rigidbody2D>();

        // The screen starts fully black and fades to transparent black over 1.5 seconds.
        app.view.cameraView.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0.0f, 0.0f, 0.0f, 1.0f));
        app.view.cameraView.GetComponent<CameraFade>().StartFade(new Color(0.0f, 0.0f, 0.0f, 0.0f), 1.5f);
        
        // A saved audioState of 1 means on. Any other value, including the 0 that PlayerPrefs
        // returns for a missing key, turns the listener off.
        if(PlayerPrefs.GetInt("audioState") == 1) // change sprite at startup (by saved data)
        {
            audioControlsImage.sprite = audioOn;
            app.view.cameraView.GetComponent<AudioListener>().enabled = true;
        }
        else
        {
            audioControlsImage.sprite = audioOff;
            app.view.cameraView.GetComponent<AudioListener>().enabled = false;
        }

        // The FPS counter shows only when its saved flag is exactly 1.
        if (PlayerPrefs.GetInt("fpsCounter_state") == 1)
        {
            GetComponent<FPSCounter>().enabled = true;
        }
        else
        {
            GetComponent<FPSCounter>().enabled = false;
        }

        if (GameObject.Find("AudioManager") != null)
        {
            audioManager = GameObject.Find("AudioManager").GetComponent<AudioSource>();
        }

        // Every sprite under the player's second child gets the skin at the saved index, so
        // current_skin must be a valid index into skins.
        SpriteRenderer[] allSprites = playerView.transform.GetChild(1).GetComponentsInChildren<SpriteRenderer>(); // change player sprites by saved data

        foreach (SpriteRenderer sprite in allSprites)
        {
            sprite.sprite = playerView.skins[PlayerPrefs.GetInt("current_skin")];
        }

        starParticle.SetColor("_TintColor", setColor);
        glowMaterial.SetColor("_EmissionColor", setColor);
    }

    /// <summary>
    /// Ends the run: it counts the game, marks the player dead, starts game over, plays the death
    /// sound, scatters the crash pieces, then saves points and may show an ad.
    /// </summary>
    public void OnPlayerWallHit() // when player stuck in the wall
    {
        // The incremented count is read again at the end to decide on the ad, so this step has to
        // come first.
        PlayerPrefs.SetInt("played_games", PlayerPrefs.GetInt("played_games") + 1);

        neonShiftModel.isAlive = false;
        StartCoroutine(neonShiftView.canvasView.GameOver());

        defaultAudioSource.Play();

        pithOnDeath = true;

        // The crash object and the player's trail are unparented so they stay in the scene after
        // the player object is deactivated.
        crash.SetActive(true);
        crash.transform.parent = null;

        neonShiftView.playerView.tr.gameObject.transform.parent = null;
        neonShiftView.playerView.gameObject.SetActive(false);

        neonShiftView.cameraView.GetComponent<CameraShake>().ShakeCamera();

        // Dead is triggered only while the camera animator's base layer is in the lensAberrations
        // state.
        if (neonShiftView.cameraView.anim.GetCurrentAnimatorStateInfo(0).IsName("lensAberrations"))
        {
            neonShiftView.cameraView.anim.SetTrigger("Dead");
        }

        Rigidbody2D[] crashRigids = crash.GetComponentsInChildren<Rigidbody2D>();

        foreach (Rigidbody2D rigid in crashRigids)
        {
            // Each crash piece gets a random push, with both components between -100 and 100.
            rigid.AddForce(new Vector2(Random.Range(100f, -100f), Random.Range(100f, -100f)));
        }

        // The first death seeds allPoints; each later death adds this run's points to the saved
        // total.
        if (!PlayerPrefs.HasKey("allPoints"))
        {
            PlayerPrefs.SetInt("allPoints", neonShiftModel.points);
        }
        else
        {
            int getAllPoints = PlayerPrefs.GetInt("allPoints");
            PlayerPrefs.SetInt("allPoints", getAllPoints + neonShiftModel.points);
        }

        GooglePlayGamesScript.AddScoreToLeaderboard("LEADERBOARD_ID", neonShiftModel.points);

        if(GameObject.Find("AudioManager") != null) // change audio state on player death
        {
            GameObject.Find("AudioManager").GetComponent<Animator>().SetBool("end", true);
        }

        // An ad plays on every sixth game played, for example at counts 6, 12 and 18.
        if (PlayerPrefs.GetInt("played_games") % 6 == 0)
        {
            neonShiftView.adManager.PlayAd();
        }

    }

    public void ShowRewardedVideo ()
    {
        neonShiftView.adManager.PlayRewardedAd();
    }

    /// <summary>
    /// Points come by band of starCounter, times the multiplier: up to 6 gives 100, 7–13 gives 200,
    /// 14–20 gives 400, 21 and up gives 600. For example, at count 15 with the multiplier at 2, the
    /// star is worth 400 * 2 = 800.
    /// </summary>
    public void OnStarCollect(GameObject star)
    {
        realStarCounter += 1;
        star.GetComponent<Animator>().enabled = true;

        if (starCounter <= 6)
        {
            // The multiplier is 2 only while the star multiplier power-up runs.
            neonShiftModel.points += 100 * multiplier;
        }
        else if (starCounter >= 7 && starCounter <= 13)
        {
            neonShiftModel.points += 200 * multiplier;
        }
        else if (starCounter >= 14 && starCounter <= 20)
        {
            neonShiftModel.points += 400 * multiplier;
        }
        else if (starCounter >= 21)
        {
            neonShiftModel.points += 600 * multiplier;
        }

        // Registers this star, with its pickup time, in the combo sequence.
        comboSequence.AddStarToCombo(Time.time);

        // Combo text shows on every sixth star when the magnet is off, and only on every
        // eighteenth while the magnet runs.
        if (neonShiftView.comboSequence.starCounter % 6 == 0 && !(neonShiftModel.isMagnetPowerUpActive))
        {
            neonShiftView.effectsView.ShowComboText();
        }
        else if (neonShiftView.comboSequence.starCounter % 18 == 0 && (neonShiftModel.isMagnetPowerUpActive))
        {
            neonShiftView.effectsView.ShowComboText();
        }

        // The star and its floating point counter are both removed after 0.4 seconds.
        StartCoroutine(EndOfLifeStar(star));
    }

    IEnumerator EndOfLifeStar(GameObject star)
    {
        yield return new WaitForSeconds(0.01f);

        // A copy of the camera's point counter is made as a child of the camera and its animation
        // started.
        GameObject instantiatePointCounter = Instantiate(neonShiftView.cameraView.pointCounter.gameObject, neonShiftView.cameraView.cameraGameObject.transform, false);
        instantiatePointCounter.GetComponent<Animator>().enabled = true;
        Destroy(instantiatePointCounter, 0.4f);

        Destroy(star, 0.4f);
    }

    /// <summary>
    /// Velocity is zeroed so earlier motion is dropped. The body is then turned to plus or minus
    /// angleGameMontion by dir, and playerThrust is applied along this controller's up vector, read
    /// in the rotated body's local space.
    /// </summary>
    public void ShiftAndChangeDir (bool dir)
    {
        if (dir)
        {
            rb.velocity = Vector2.zero;
            playerView.transform.eulerAngles = new Vector3(0.0f, 0.0f, angleGameMontion);
            rb.AddRelativeForce(playerThrust * transform.up, ForceMode2D.Force);
        }
        else
        {
            rb.velocity = Vector2.zero;
            playerView.transform.eulerAngles = new Vector3(0.0f, 0.0f, -angleGameMontion);
            rb.AddRelativeForce(playerThrust * transform.up, ForceMode2D.Force);
        }
    }

    public void ChangePlayerColor(Color color) // when color is changed, set same color for all game objects
    {
        // Each part is recoloured only if it is present.
        if (neonShiftView.playerView.tr != null)
        {
            neonShiftView.playerView.tr.startColor = color;
        }

        if (neonShiftView.playerView.srGlow != null)
        {
            neonShiftView.playerView.srGlow.GetComponent<SpriteRenderer>().color = color;
        }
    }

    public void ChangeBackgroundColor(Color color)
    {
        // The background keeps the colour but uses alpha 0.35.
        Color bgColor = new Color(color.r, color.g, color.b, 0.35f);
        neonShiftView.cameraView.sr.material.color = bgColor;
    }

    public void ChangeGlowColor(Color color)
    {
        glowMaterial.color = color;
        glowMaterial.SetColor("_EmissionColor", color);
    }

    public void ChangeStarsColor(Color color)
    {
        // Emission is switched on and given double the colour, so stars glow brighter than the
        // base colour.
        starPrefabMaterial.EnableKeyword("_EMISSION");
        starPrefabMaterial.SetColor("_EmissionColor", color * 2);
    }

    public void ChangeBubblesColor(Color color)
    {
        foreach (SpriteRenderer sr in neonShiftView.effectsView.sr)
        {
            // Only effect sprites tagged Bubble are recoloured.
            if (sr.gameObject.tag == "Bubble")
            {
                sr.color = color;
            }
        }
    }

    public void ChangeSpikesColor(Color color)
    {
        // Both spike sprites take the colour at alpha 0.85.
        topSpikes.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, 0.85f);
        bottomSpikes.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, 0.85f);
    }

    public void ChangeParticlesColor(Color color)
    {
        starParticle.SetColor("_TintColor", color);

    }

    public void ChangeObstacleColor(Color color)
    {
        // Only sprites named as spawned falling obstacle outlines change colour; obstacle trails
        // take the colour at full alpha.
        if(neonShiftView.obstaclesView.GetComponentInChildren<SpriteRenderer>() != null)
        {
            foreach (SpriteRenderer sr in neonShiftView.obstaclesView.sr)
            {
                if (sr.gameObject.name == "falling_obstacle_outline(Clone)")
                {
                    sr.color = color;
                }

            }
        }

        if(neonShiftView.obstaclesView.GetComponentInChildren<TrailRenderer>() != null)
        {
            foreach (TrailRenderer tr in neonShiftView.obstaclesView.tr)
            {
                tr.startColor = new Color(color.r, color.g, color.b, 1f);
            }
        }
    }

    /// <summary>
    /// The new bubble takes the current ambient colour and is parented under the object named
    /// Effects, which must exist.
    /// </summary>
    public void InstanitateBubble() // spawn a bubble at the player position
    {
        GameObject bubblePrefab = neonShiftView.playerView.bubblePrefab;
        Transform playerTransform = neonShiftView.playerView.gameObject.transform;
        GameObject bubble = Instantiate(bubblePrefab, playerTransform.position, Quaternion.identity);
        bubble.GetComponent<SpriteRenderer>().color = smoothLerpColor;
        bubble.transform.parent = GameObject.Find("Effects").transform;
    }

    /// <summary>
    /// Skins above index 2 turn their first child a quarter turn; DecreaseAngle turns it back the
    /// same amount.
    /// </summary>
    public void IncreaseAngle()
    {
        if (PlayerPrefs.GetInt("current_skin") > 2)
        {
            playerView.transform.GetChild(0).gameObject.transform.Rotate(0f, 0f, 90f);
        }
    }

    public void DecreaseAngle()
    {
        if (PlayerPrefs.GetInt("current_skin") > 2)
        {
            playerView.transform.GetChild(0).gameObject.transform.Rotate(0f, 0f, -90f);
        }
    }

    void Update()
    {
        // Refreshing these every frame is what supplies them to the other methods.
        neonShiftView = app.view;
        neonShiftModel = app.model;

        // Skin 1 shows an up arrow before the start, then its skin sprite flipped by direction.
        // Skins other than 0, 1 and 2 spin their first child at 350 degrees per second.
        if (PlayerPrefs.GetInt("current_skin") == 1) // change player sprite
        {
            if (neonShiftModel.gameStarted)
            {
                playerView.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = playerView.skins[1];

                if (!neonShiftModel.ChangeDirection)
                {
                    playerView.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().flipX = true;
                }
                else
                {
                    playerView.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().flipX = false;
                }
            }
            else
            {
                playerView.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = arrowSpriteToUp;
            }
        }
        else if (PlayerPrefs.GetInt("current_skin") != 0 && PlayerPrefs.GetInt("current_skin") != 2) // rotate sprites
        {
            if (neonShiftModel.ChangeDirection)
            {
                playerView.transform.GetChild(0).gameObject.transform.Rotate(0f, 0f, -Time.deltaTime * 350f);
            }
            else
            {
                playerView.transform.GetChild(0).gameObject.transform.Rotate(0f, 0f, -Time.deltaTime * 350f);
            }
        }

        // The camera listener follows the saved audio state every frame and is on for any value
        // other than 0.
        if (PlayerPrefs.GetInt("audioState") == 0) // set audio state (on/off) at runtime
        {
            Camera.main.GetComponent<AudioListener>().enabled = false;
        }
        else
        {
            Camera.main.GetComponent<AudioListener>().enabled = true;
        }

        if (neonShiftModel.gameStarted && neonShiftModel.isAlive)
        {
            angleGameMontion -= gsTime * 1000;
        }

        // After a 20-second delay, both repeat every 20 seconds: AutoColorChange starts a shift
        // and ResetColorTime restarts its timer.
        if (neonShiftModel.gameStarted && startInvokesFlag) // some stuff invokers
        {
            InvokeRepeating("AutoColorChange", 20.0f, 20.0f);
            InvokeRepeating("ResetColorTime", 20.0f, 20.0f);
            startInvokesFlag = false;
        }

        if (neonShiftModel.gameStarted && neonShiftModel.isAlive)
        {
            gsTime = Time.time - timeBeforeGameStarted;
        }
        else
        {
            timeBeforeGameStarted = Time.time;
        }

        

        // Before the start, the player is held upright and given an upward speed of 4.8 while
        // keeping its horizontal speed.
        if (!neonShiftModel.gameStarted)
        {
            neonShiftView.playerView.transform.eulerAngles = Vector3.zero;
            neonShiftView.playerView.GetComponentInChildren<Rigidbody2D>().velocity = new Vector2(neonShiftView.playerView.GetComponentInChildren<Rigidbody2D>().velocity.x, 4.8f);
        }

        if (neonShiftModel.gameStarted)
        {
            // The steering angle starts at 45 and drops with time since level load; for example, a
            // motion factor of 1 after 10 seconds gives 45 - 9 = 36 degrees.
            angleGameMontion = 45 - (neonShiftView.cameraView.gameMotionFactor * (Time.timeSinceLevelLoad * 0.9f));
            // The first child tilts by minus a tenth of a degree per second, mirrored by
            // direction.
            float angleZ = -Time.timeSinceLevelLoad / 10;
            if (neonShiftModel.ChangeDirection)
            {
                playerView.gameObject.transform.GetChild(0).transform.localEulerAngles = new Vector3(0.0f, 0.0f, angleZ);
            }
            else
            {
                playerView.gameObject.transform.GetChild(0).transform.localEulerAngles = new Vector3(0.0f, 0.0f, -angleZ);
            }
        }

        // Thrust grows as shiftForce + factor * t * 4.5 until a frame's value reaches 475, and
        // from then on it stays at 475.
        if (!neonShiftModel.isAlive)
        {
            playerThrust = 400.0f;
        }
        else if (playerThrust < 475.0f)
        {
            playerThrust = shiftForce + (neonShiftView.cameraView.gameMotionFactor * (Time.timeSinceLevelLoad * 4.5f));
        }
        else
        {
            playerThrust = 475.0f;
        }

        starCounter = comboSequence.starCounter;


        // A shift lasts about a second: time rises by deltaTime each frame and blends palette
        // entry colorCounter into the next one. For example, with 4 colours and colorCounter 3,
        // entry 3 blends into entry 0.
        if (startColorShift && neonShiftModel.isAlive) // colorShift animation
        {
            if (time < 1f)
            {
                time += Time.deltaTime / 1f;
                // Both indices wrap round colorList, so a long game starts the list again.
                smoothLerpColor = Color.Lerp(colorList[colorCounter % colorList.Length], colorList[(colorCounter + 1) % colorList.Length], time);

                ChangeGameAmbientColor(smoothLerpColor);
            }
            else if (time > 1f)
            {
                colorCounter += 1;
                startColorShift = false;
            }
        }

        // After death the pitch slides down by a third per second to 0.7; otherwise it rises by a
        // half per second toward 1.
        if (GameObject.Find("AudioManager") != null) // audio pitch
        {
            if (pithOnDeath)
            {
                if (GameObject.Find("AudioManager").GetComponent<AudioSource>().pitch > 0.7f)
                {
                    GameObject.Find("AudioManager").GetComponent<AudioSource>().pitch -= Time.deltaTime * 1f / 3f;
                }
            }
            else
            {
                if (GameObject.Find("AudioManager").GetComponent<AudioSource>().pitch <= 1.0f)
                {
                    GameObject.Find("AudioManager").GetComponent<AudioSource>().pitch += Time.deltaTime * 1f / 2f;
                }
            }
        }
    }

    void AutoColorChange()
    {
        startColorShift = true;
    }

    void ResetColorTime()
    {
        time = 0;
    }

    /// <summary>
    /// Applies one colour to every themed element; it is called on each frame of a colour shift.
    /// </summary>
    public void ChangeGameAmbientColor(Color color)
    {
        ChangeGlowColor(color);
        ChangePlayerColor(color);
        ChangeStarsColor(color);
        ChangeBubblesColor(color);
        ChangeObstacleColor(color);
        ChangeSpikesColor(color);
        ChangeParticlesColor(color);
        ChangeBackgroundColor(color);
    }

    public void ReloadLevel() // Reload level
    {
        // Restarts by reloading the active scene by its build index.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void ShowSettingsPanel() // show settings panel
    {
        settingsPanel.SetActive(true);
        settingsPanel.GetComponent<Animator>().Play("showSettingsScreen");
    }

    public void ExitSettingsPanel() // hide setting panel
    {
        settingsPanel.GetComponent<Animator>().Play("exitSettingsScreen");
    }

    /// <summary>
    /// Flips the saved audio state and its sprite. The camera listener and AudioManager source are
    /// then toggled from the listener's own current state, not from the saved value.
    /// </summary>
    public void AudioControls() // change audio state (on/off) at runtime in minicard
    {
        if (PlayerPrefs.GetInt("audioState") != 1)
        {
            audioControlsImage.sprite = audioOn;
            PlayerPrefs.SetInt("audioState", 1);
        }
        else
        {
            audioControlsImage.sprite = audioOff;
            PlayerPrefs.SetInt("audioState", 0);
        }

        if (!neonShiftView.cameraView.GetComponent<AudioListener>().enabled)
        {
            print("works");
            neonShiftView.cameraView.GetComponent<AudioListener>().enabled = true;
            // audioManager is set at Start only when AudioManager exists.
            if (audioManager != null)
            {
                audioManager.enabled = true;
            }
        }
        else
        {
            neonShiftView.cameraView.GetComponent<AudioListener>().enabled = false;
            if (audioManager != null)
            {
                audioManager.enabled = false;
            }
        }
    }

    public void LoadNeonShop() // Load NeonShop scene
    {
        SceneManager.LoadScene("NeonShop", LoadSceneMode.Single);
    }

    public void LoadWeekChellange() // Load WeekChallenge Scene
    {
        SceneManager.LoadScene("WeekChallenge", LoadSceneMode.Single);
    }

    /// <summary>
    /// 0 is magnet, 1 star multiplier, 2 protector, 3 shooting stars; any other value does nothing.
    /// </summary>
    public void CallPowerUpEffect(int powerUpPosition) // Separate by power up type (from GlowView)
    {
        switch (powerUpPosition)
        {
            case 0: StartCoroutine(StellarMagnetPowerUp()); break;
            case 1: StartCoroutine(StarMultiplierPowerUp()); break;
            case 2: StartCoroutine(NeoProtectorPowerUp()); break;
            case 3: StartCoroutine(ShootingStarsPowerUp()); break;
        }
    }

    /// <summary>
    /// Sets the magnet flag and waits until other code clears it; the coroutine keeps no timer of
    /// its own.
    /// </summary>
    IEnumerator StellarMagnetPowerUp()
    {
        neonShiftModel.isMagnetPowerUpActive = true;
        while(neonShiftModel.isMagnetPowerUpActive)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Points stay doubled as long as the flag stays set, then the multiplier goes back to 1.
    /// </summary>
    IEnumerator StarMultiplierPowerUp()
    {
        neonShiftModel.isStarMultiplierPowerUpActive = true;
        multiplier = 2;
        while (neonShiftModel.isStarMultiplierPowerUpActive)
        {
            yield return null;
        }
        multiplier = 1;
    }

    /// <summary>
    /// The player bounces through the bounce material and gets one protector child, skipped if one
    /// already exists. When the flag clears, both are removed.
    /// </summary>
    IEnumerator NeoProtectorPowerUp()
    {
        neonShiftModel.isNeoProtectorPowerUpActive = true;
        playerView.GetComponent<PolygonCollider2D>().sharedMaterial = bouncePhysicsMaterial;
        if(GameObject.Find("neoProtector(Clone)") == null)
        {
            Instantiate(neoProtectorPrefab, playerView.gameObject.transform);
        }
        while(neonShiftModel.isNeoProtectorPowerUpActive)
        {
            yield return null;
        }
        playerView.GetComponent<PolygonCollider2D>().sharedMaterial = null;
        Destroy(GameObject.Find("neoProtector(Clone)"));
    }

    /// <summary>
    /// Starts lens aberration and the audio fade, and spawns star rain every 0.44 seconds until the
    /// flag clears. It then fades the audio back and stops the rain.
    /// </summary>
    IEnumerator ShootingStarsPowerUp()
    {
        // Stop audio from crash
        if (GameObject.Find("AudioManager") != null)
        {
            GameObject.Find("AudioManager").GetComponent<Animator>().SetBool("end", false);
        }

        neonShiftModel.isShootingStarsPowerUpActive = true;
        neonShiftView.cameraView.StartLensAberrationEffect();

        if (GameObject.Find("AudioManager") != null) // run up the pitch
        {
            GameObject.Find("AudioManager").GetComponent<Animator>().Play("audioFade");
        }

        // This check keeps a repeat activation from scheduling a second rain loop.
        if (!IsInvoking("InvokeMVC_MakeItRain"))
        {
            InvokeRepeating("InvokeMVC_MakeItRain", 0f, 0.44f); // start rain invoke
        }

        while (neonShiftModel.isShootingStarsPowerUpActive) // wait while power up is active
        {
            yield return null;
        }

        if (GameObject.Find("AudioManager") != null) // return pitch to default
        {
            GameObject.Find("AudioManager").GetComponent<Animator>().Play("audioDeFade");
        }


        CancelInvoke("InvokeMVC_MakeItRain");
    }

    void InvokeMVC_MakeItRain() // call particle
    {
        neonShiftView.starView.MakeItRain();
    }
}
