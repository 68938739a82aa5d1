/*
 * Each frame, tints this sprite with the controller's current ambient colour.
 */
using UnityEngine;

public class InstantiatedStarColorResolver : MonoBehaviour
{

    void Update()
    {
        gameObject.GetComponent<SpriteRenderer>().color = GameObject.Find("Controller").GetComponent<NeonShiftController>().smoothLerpColor;
    }
}
