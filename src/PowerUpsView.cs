/*
 * Shows a timer icon for each collected power-up, as a child of this object. AddPowerUp creates an
 * icon named after the sprite, or refills one that already exists. Update drains each active
 * power-up's icon over 15 seconds, then clears the model flag, enables the icon's Animator and
 * destroys the icon. Update finds icons by four fixed names, so an icon is found only when its
 * power-up sprite carries that name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpsView : NeonShiftElement
{
    public GameObject powerUpTimerPrefab;

    /// <summary>
    /// Holds the child count seen on the last Update, which AddPowerUp uses to pick the next slot.
    /// </summary>
    public int activePowerUps;

    public bool allignPowerUps;

    RectTransform powerUpsRect;
    NeonShiftModel neonShiftModel;

    void Start()
    {

    }

    void Update()
    {
        // The child count goes through CheckPosChange, so the timers after a destroyed one shift
        // left.
        CheckPosChange = gameObject.transform.childCount;

        // Refreshed from app.model on every frame.
        neonShiftModel = app.model;

        if (neonShiftModel.isMagnetPowerUpActive)
        {
            // Removing Time.deltaTime / 15 each frame empties a full fill in 15 seconds; at 60
            // frames per second that is about 0.0011 per frame.
            GameObject.Find("StellarMagnetPowerUp").transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount -= Time.deltaTime / 15f;

            if (GameObject.Find("StellarMagnetPowerUp").transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount <= 0f)
            {
                neonShiftModel.isMagnetPowerUpActive = false;
                GameObject.Find("StellarMagnetPowerUp").GetComponent<Animator>().enabled = true;
                Destroy(GameObject.Find("StellarMagnetPowerUp"), 0.5f);
                GameObject.Find("StellarMagnetPowerUp").name = "EndedPowerUp";
            }
        }

        if (neonShiftModel.isShootingStarsPowerUpActive)
        {
            GameObject.Find("ShootingStarsPowerUp").transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount -= Time.deltaTime / 15f;

            if (GameObject.Find("ShootingStarsPowerUp").transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount <= 0f)
            {
                neonShiftModel.isShootingStarsPowerUpActive = false;
                GameObject.Find("ShootingStarsPowerUp").GetComponent<Animator>().enabled = true;
                Destroy(GameObject.Find("ShootingStarsPowerUp"), 0.5f);
                GameObject.Find("ShootingStarsPowerUp").name = "EndedPowerUp";
            }
        }

        if (neonShiftModel.isNeoProtectorPowerUpActive)
        {
            GameObject.Find("NeoProtectorPowerUp").transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount -= Time.deltaTime / 15f;

            // With fill between 0.2 and 0.15, about 3 to 2.25 seconds remain. In that window the
            // shield object named neoProtector(Clone) is told to play neoProtectorEnd on every
            // frame.
            if (GameObject.Find("NeoProtectorPowerUp").transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount < 0.2 && GameObject.Find("NeoProtectorPowerUp").transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount > 0.15)
            {
                GameObject.Find("neoProtector(Clone)").GetComponent<Animator>().Play("neoProtectorEnd");
            }

            if (GameObject.Find("NeoProtectorPowerUp").transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount <= 0f)
            {
                neonShiftModel.isNeoProtectorPowerUpActive = false;
                GameObject.Find("NeoProtectorPowerUp").GetComponent<Animator>().enabled = true;
                // The half-second delay gives the icon's exit animation time to play; renamed, the
                // ending icon is not refilled, and the next pickup gets a timer of its own.
                Destroy(GameObject.Find("NeoProtectorPowerUp"), 0.5f);
                GameObject.Find("NeoProtectorPowerUp").name = "EndedPowerUp";
            }
        }

        if (neonShiftModel.isStarMultiplierPowerUpActive)
        {
            GameObject.Find("StarMultiplierPowerUp").transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount -= Time.deltaTime / 15f;

            if (GameObject.Find("StarMultiplierPowerUp").transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount <= 0f)
            {
                neonShiftModel.isStarMultiplierPowerUpActive = false;
                GameObject.Find("StarMultiplierPowerUp").GetComponent<Animator>().enabled = true;
                Destroy(GameObject.Find("StarMultiplierPowerUp"), 0.5f);
                GameObject.Find("StarMultiplierPowerUp").name = "EndedPowerUp";

            }
        }
    }

    /// <summary>
    /// Setting a lower count of at least 1 puts the first value timers in their slots, which moves
    /// those after a destroyed timer left by one; negatives are ignored.
    /// </summary>
    public int CheckPosChange
    {
        get { return activePowerUps; }

        set
        {
            // The child count drops only when the delayed Destroy completes. For example, with
            // three icons, ending the middle one makes the count 2, so ChangePUPos(1) puts
            // children 0 and 1 at x 60 and 150. Increases only update the stored count.
            if (value < activePowerUps && value >= 1)
            {
                ChangePUPos(value - 1);
            }

            if (value >= 0)
            {
                activePowerUps = value;
            }
        }
    }

    /// <summary>
    /// Takes the index of the last child to place, inclusive.
    /// </summary>
    void ChangePUPos(int active)
    {
        print("closer");
        for (int i = 0; i <= active; i++)
        {

            powerUpsRect = gameObject.transform.GetChild(i).GetComponent<RectTransform>();

            print("POWERUP " + i + " HAS BEEN MOVED");

            // One slot is 90 units wide, matching the spacing used in AddPowerUp; each timer goes to
            // the slot of its place, so only those after a destroyed one move left.
            powerUpsRect.anchoredPosition = new Vector3(60 + i * 90, powerUpsRect.anchoredPosition.y, 0);
        }
    }

    public void AddPowerUp(Sprite powerUpSprite)
    {
        try
        {
            // A sprite name with no matching object gets a new icon. Because ended icons are
            // renamed, a power-up picked up again while its old icon is fading also gets a new
            // one.
            if (GameObject.Find(powerUpSprite.name) == null)
            {
                GameObject powerUpInstance = Instantiate(powerUpTimerPrefab, transform.position, Quaternion.identity, gameObject.transform);

                powerUpInstance.gameObject.name = powerUpSprite.name;

                powerUpInstance.GetComponent<Image>().sprite = powerUpSprite;

                powerUpInstance.transform.GetChild(0).GetComponent<Image>().sprite = powerUpSprite;

                // For example, with two icons showing, the new icon goes at x 60 + 2 × 90 = 240.
                // The count is from the last Update, so two pickups in one frame share a slot.
                powerUpInstance.GetComponent<RectTransform>().anchoredPosition = new Vector2(60 + activePowerUps * 90, 0f);

                powerUpInstance.transform.GetChild(0).GetComponent<Image>().fillAmount = 1f;
            }

            else
            {

                GameObject.Find(powerUpSprite.name).transform.GetChild(0).GetComponent<Image>().fillAmount = 1f;
            }

        }
        catch (System.Exception e)
        {
            print("POWERUP ERROR: " + e);
        }
    }
}
