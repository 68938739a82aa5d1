/*
 * Keeps an obstacle's trail hidden for 0.6 seconds after it starts, then enables it. Every frame
 * it copies the controller's smoothLerpColor into the trail's start colour, which needs a scene
 * object named Controller that carries a NeonShiftController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleTraiRendererResolver : MonoBehaviour
{
    TrailRenderer tr;
    void Start()
    {
        tr = GetComponent<TrailRenderer>();
        StartCoroutine(TurnOnTrailRenderer(0.6f));
    }

    void Update()
    {
        gameObject.GetComponent<TrailRenderer>().startColor = GameObject.Find("Controller").GetComponent<NeonShiftController>().smoothLerpColor;
    }

    IEnumerator TurnOnTrailRenderer(float delay)
    {
        yield return new WaitForSeconds(delay);
        tr.enabled = true;
    }
}
