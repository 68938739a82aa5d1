/*
 * Runs the game-over UI. While the player is dead it turns on star emission, and on the first dead
 * frame it tints the panel once with the controller's color. GameOver plays the panel animation
 * after two seconds. SetEndPointCounter saves the new "allStars" total first and then counts the
 * displayed number up to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasView : NeonShiftElement {

    public GameObject gameOverPanel;
    public Text endPointCounterText;
    public ParticleSystem shootingStarsEffect;

    Animator anim;

    /// <summary>
    /// This flag lets SetParticleStars run only once, on the first frame after death.
    /// </summary>
    bool setPSonce = true;

    void Start () {
        endPointCounterText.text = PlayerPrefs.GetInt("allStars").ToString();
        anim = GetComponent<Animator>();

    }
	// Update is called once per frame
	void Update () {

        if (app.model.isAlive)
        {
            shootingStarsEffect.enableEmission = false;
        }
        else
        {
            shootingStarsEffect.enableEmission = true;

            if (setPSonce)
            {
                SetParticleStars();
            }
        }		
	}

    void SetParticleStars()
    {
        gameOverPanel.GetComponent<Image>().material.color = app.controller.smoothLerpColor;
        setPSonce = false;
    }
    public void StartPointAdding()
    {
        StartCoroutine(SetEndPointCounter());
    }

    public IEnumerator GameOver()
    {
        yield return new WaitForSeconds(2);
        anim.Play("panelAppear");
    }

    public IEnumerator SetEndPointCounter()
    {
        int savedPoints = PlayerPrefs.GetInt("allStars");
        int claimedPoints = app.model.points;
        int sumPoints = savedPoints + claimedPoints;
        // The total is saved before the animation, so it is stored even if the coroutine stops
        // early.
        PlayerPrefs.SetInt("allStars", sumPoints);
        int counter = savedPoints;
        int addingFactor = 0;

        // The step is 100 below 10000 claimed points and 1000 from 10000 up.
        if (claimedPoints < 10000)
        {
            addingFactor = 100;
        }

        if (claimedPoints >= 10000)
        {
            addingFactor = 1000;
        }
        
        // For example, saved 2500 and claimed 350 show 2500, 2600, 2700 and 2800, and the loop
        // stops because 2900 is above 2850.
        for (int i = savedPoints; i <= sumPoints; i += addingFactor)
        {
            // Unscaled time is used, so the count still runs if the time scale is zero.
            yield return new WaitForSecondsRealtime(0.001f);
            counter = i;
            endPointCounterText.text = counter.ToString();

        }

        // This line shows the exact sum, 2850 in that example, which the stepping can skip.
        endPointCounterText.text = sumPoints.ToString();
    }
}
