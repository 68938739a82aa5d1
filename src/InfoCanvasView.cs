using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Canvas that shows the player's saved level and progress bar, and writes the new level and points
/// once the player dies.
/// </summary>
public class InfoCanvasView : NeonShiftElement
{
    public GameObject progressPanel;
    public Image backgroundPanelGlow;
    public Text levelLabel;
    public Text percenteageLabel;
    public Slider levelProgressBar;
    public Image levelProgressBarFillColor;

    private int currentLevel;
    private int currentPoints; // stored in PlayerPrefs
    private int currentLevelToSet;
    private int currentPointsToSet;
    private int lastPoints;
    private Color currentAmbientColor;
    bool setOnce = true;

    void Start()
    {
        
        GetProfileData();
        ApplyGottenProfileData();
    }

    void Update()
    {
        // Read every frame so the canvas follows the controller's colour shift.
        currentAmbientColor = app.controller.smoothLerpColor; // get and set same color as player, stars and glow, etc.
        if (!app.model.isAlive) // if player is dead, set data about user and start the progress panel
        {
            // The save must run only once per death, so the flag blocks repeats from later frames.
            if (setOnce)
            {
                SetProfileData();
                setOnce = false;
            }
            // Runs on every frame while dead, so a new coroutine starts each frame until the scene
            // reloads.
            StartCoroutine(StartProgressPanel());
        }
        else
        {
            SetCanvasElementsColor(currentAmbientColor);
        }
    }

    IEnumerator StartProgressPanel()
    {
        yield return new WaitForSeconds(0.5f);
        progressPanel.GetComponent<Animator>().enabled = true;
        // Taken from the value read at Start, before IncreaseProgress reads the saved data again.
        lastPoints = currentPoints;
        yield return new WaitForSeconds(1f);
        IncreaseProgress();
    }

    void IncreaseProgress()
    {
        GetProfileData();
        levelLabel.text = "LEVEL " + currentLevel.ToString();
        // Integer division: 250 points give 2, not 2.5, so the bar target only moves in steps of
        // 100 points.
        levelProgressBar.value = Mathf.Lerp(levelProgressBar.value, lastPoints / 100, Time.deltaTime * 10);
        percenteageLabel.text = (Mathf.Round(levelProgressBar.normalizedValue * 100)).ToString() + "%";
    }

    void SetCanvasElementsColor(Color color) // Refresh color
    {
        backgroundPanelGlow.color = color;
        levelLabel.color = color;
        percenteageLabel.color = color;
        levelProgressBarFillColor.color = color;
    }


    /// <summary>
    /// A missing key reads as 0, so a fresh install starts at level 0 with 0 points.
    /// </summary>
    void GetProfileData() // Get user data
    {
        currentLevel = PlayerPrefs.GetInt("current_level");
        currentPoints = PlayerPrefs.GetInt("current_level_points");
    }

    void SetProfileData() // Set new user data
    {
        // The coroutine saves the new level and points once it has carried them over every level.
        StartCoroutine(AddRestOfPoints());
    }

    IEnumerator AddRestOfPoints() // Distribute rest of points after owerflov
    {
        currentLevelToSet = currentLevel;
        currentPointsToSet = currentPoints + app.model.points;
        // A level holds level * 10000 points; at level 0 the limit is 0, so any non-negative total
        // passes the test. Each pass goes up one level with what is left.
        while (currentPointsToSet >= currentLevelToSet * 10000)
        {
            levelProgressBar.value = 0;
            currentLevelToSet = currentLevelToSet + 1;
            // Example: level 2 with 15000 saved and 8000 earned gives 23000 - 20000 = 3000 carried
            // into level 3.
            int nextLevelRest = currentPointsToSet - ((currentLevelToSet - 1) * 10000);
            currentPointsToSet = nextLevelRest;
            StartCoroutine(NextLevelAnim());
            yield return new WaitForSeconds(0.5f);
        }
        PlayerPrefs.SetInt("current_level", currentLevelToSet);
        PlayerPrefs.SetInt("current_level_points", currentPointsToSet);
    }

    void ApplyGottenProfileData() // Attach data to game scene
    {
        // Example: 4500 saved points give 45 on a bar whose maximum is 100 per level.
        int actualLevelPoints = currentPoints / 100;
        levelLabel.text = "LEVEL " + currentLevel.ToString();
        levelProgressBar.maxValue = currentLevel * 100;
        levelProgressBar.value = actualLevelPoints;
        // Integer division; a saved level of 0 (a fresh device) divides by 1.
        percenteageLabel.text = (actualLevelPoints / Mathf.Max(currentLevel, 1)).ToString() + "%";
    }

    IEnumerator NextLevelAnim() // LevelUp animation
    {
        yield return new WaitForSeconds(1.5f);
        levelLabel.fontSize = 140;
        yield return new WaitForSeconds(0.1f);
        levelLabel.fontSize = 123;
    }
}
