/*
 * Refreshes the array of child sprite renderers every frame.
 */
using UnityEngine;

public class GlowView : NeonShiftElement {

	public SpriteRenderer[] sr;
	void Update () {
		sr = GetComponentsInChildren<SpriteRenderer>();
	}
}
