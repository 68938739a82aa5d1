/*
 * Picks a random power-up index when spawned and shows that sprite. PlayerView passes randomLabel
 * to the controller on pickup, and Random.Range keeps the index between 0 and Length minus 1.
 */
using UnityEngine;

public class PowerUpController : MonoBehaviour
{
    public Sprite[] powerUpLabel;
    public int randomLabel;

    void Start()
    {
        randomLabel = Random.Range(0, powerUpLabel.Length);

        print("LABEL: " + randomLabel);
        GetComponent<SpriteRenderer>().sprite = powerUpLabel[randomLabel];
    }

    void Update()
    {

    }
}
