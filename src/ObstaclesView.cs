/*
 * Spawns falling obstacles as children and sets how fast they fall. Gravity scale stays at 0.7
 * until the game starts, then rises by 0.013 for each second of play. Each Update also sets
 * FallingObstacle sprites to white and refreshes the sr and tr arrays from the current children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObstaclesView : NeonShiftElement
{
    public GameObject fallingObstacle;

    public float gravityScale;
    public float calculatedTime;
    public float gameplayStartTime;

    public SpriteRenderer[] sr;
    public TrailRenderer[] tr;

    void Start()
    {
        gravityScale = 0.7f;
    }

    void Update()
    {

        sr = GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer obj in sr)
        {
            if (obj.gameObject.tag == "FallingObstacle")
            {
                obj.color = Color.white;
            }
        }

        tr = GetComponentsInChildren<TrailRenderer>();

        if (!app.model.gameStarted)
        {
            gravityScale = 0.7f;
            // Before the first click, gameplayStartTime keeps following the clock, so elapsed play
            // time counts from the moment the game starts.
            gameplayStartTime = Time.time;
        }
        else
        {
            calculatedTime = Time.time - gameplayStartTime;
            // For example, after 100 seconds of play the scale is 0.7 + 1.3 = 2.0.
            gravityScale = 0.7f + calculatedTime * 0.013f;
        }
    }

    /// <summary>
    /// Waits one second, places the obstacle 20 units above the given point, and destroys it after
    /// 4 seconds. The gravity scale is read once at spawn, so later increases only affect obstacles
    /// spawned afterwards.
    /// </summary>
    public IEnumerator SpawnFallingObstacle(Vector2 position)
    {
        yield return new WaitForSeconds(1f);

        GameObject fallingObjectInstance = Instantiate(fallingObstacle, gameObject.transform, false);

        fallingObjectInstance.transform.position = new Vector2(position.x, position.y + 20f);

        fallingObjectInstance.GetComponent<Rigidbody2D>().gravityScale = gravityScale;

        Destroy(fallingObjectInstance, 4f);
    }

}
