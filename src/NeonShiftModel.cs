/*
 * Holds the shared game state that other elements read through app.model: score and combo counts,
 * the alive, started and direction flags, and one flag per power-up. Start marks the player alive
 * and not yet started, and runs game time at 1.3 times normal speed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class NeonShiftModel : NeonShiftElement
{
    public int points;
    public int comboCounter;

    public bool isAlive;

    public float shiftForce;

    public bool dirToChange;
    public bool gameStarted;

    public bool isMagnetPowerUpActive;
    public bool isShootingStarsPowerUpActive;
    public bool isNeoProtectorPowerUpActive;
    public bool isStarMultiplierPowerUpActive;

    private void Start()
    {
        isAlive = true;
        gameStarted = false;
        Time.timeScale = 1.3f;
    }

    /// <summary>
    /// Setting the property stores the flag, then asks the controller to raise the angle for true
    /// or lower it for false. Reading it returns the stored flag with no side effects.
    /// </summary>
    public bool ChangeDirection
    {
        get { return dirToChange; }

        set
        {
            dirToChange = value;

            if (value)
            {
                app.controller.IncreaseAngle();
            
            }
                
            else
            {
                app.controller.DecreaseAngle();

            }
                
        }
    }
}
