/*
 * Tracks a star combo. Each AddStarToCombo call resets the timeout to 2 and raises starCounter.
 * Update drains the timeout at 2 per second, so the combo ends about one second after the last
 * star, and then the counter resets. Above three stars, the side particle systems emit, and the
 * bar's width and color follow the remaining timeout.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboSequence : NeonShiftElement
{

    public int starCounter;
    public float comboTimeout;

    public Image comboTimeBar;

    public ParticleSystem leftComboParticleSystem;
    public ParticleSystem rightComboParticleSystem;

	// Use this for initialization
	void Start () {
        // The bar starts with zero width and keeps its height.
        comboTimeBar.rectTransform.sizeDelta = new Vector2(0, comboTimeBar.rectTransform.sizeDelta.y);
    }
	
	// Update is called once per frame
	void Update () {
  
        if (comboTimeout >= 0f)
        {
            comboTimeout -= 2F * Time.deltaTime;
        }
        else
        {
            comboTimeout = 0;        
            starCounter = 0;
        }

        if (starCounter > 3)
        {
            leftComboParticleSystem.enableEmission = true;
            rightComboParticleSystem.enableEmission = true;

            // The width is 400 times the timeout, for example 800 right after a star and 200 at
            // 0.5.
            comboTimeBar.rectTransform.sizeDelta = new Vector2(400 * comboTimeout, comboTimeBar.rectTransform.sizeDelta.y);
            // Color.Lerp clamps t to 1, so the bar keeps its full color until the timeout falls
            // below 0.4 and then fades toward 40 percent of it.
            comboTimeBar.material.color = Color.Lerp(new Color(0, 0, 0, 0), app.controller.smoothLerpColor, comboTimeout + 0.6f);
        }
        else
        {
            leftComboParticleSystem.enableEmission = false;
            rightComboParticleSystem.enableEmission = false;
        }
    }

    public void AddStarToCombo(float starClaimTime)
    {
        comboTimeout = 2F;
        if (comboTimeout > 0.2F)
            starCounter++;
    }

}
