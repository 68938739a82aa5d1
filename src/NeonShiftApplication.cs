/*
 * Holds the model, view and controller references that other elements reach through app.
 */
using UnityEngine;

public class NeonShiftApplication : MonoBehaviour
{
    public NeonShiftModel model;
    public NeonShiftView view;
    public NeonShiftController controller;

	void Start ()
    {
		
	}
}
