using UnityEngine;

/// <summary>
/// Drops stars while the shooting stars power-up runs, and pulls the stars near the player towards
/// it while the magnet runs.
/// </summary>
public class StarView : NeonShiftElement
{
    public GameObject starPrefab;

    // Stars closer than this to the player are pulled in at magnetSpeed units a second.
    public float magnetRange = 6f;
    public float magnetSpeed = 8f;

    public void MakeItRain()
    {
        // One star at a random x in the lanes' span, above the top of the camera's view.
        Vector3 position = new Vector3(Random.Range(-2.5f, 2.5f), app.view.cameraView.transform.position.y + 10f, 0f);
        Instantiate(starPrefab, position, Quaternion.identity, transform);
    }

    void Update()
    {
        if (app.model.isMagnetPowerUpActive)
        {
            Vector3 playerPosition = app.view.playerView.transform.position;
            foreach (GameObject star in GameObject.FindGameObjectsWithTag("Stars"))
            {
                if (Vector3.Distance(star.transform.position, playerPosition) < magnetRange)
                {
                    star.transform.position = Vector3.MoveTowards(star.transform.position, playerPosition, magnetSpeed * Time.deltaTime);
                }
            }
        }
    }
}
