/*
 * Base class that gives each element access to the scene's NeonShiftApplication.
 */
using UnityEngine;

public class NeonShiftElement : MonoBehaviour
{
    public NeonShiftApplication app
    {
        get { return FindObjectOfType<NeonShiftApplication>(); }
    }
}
