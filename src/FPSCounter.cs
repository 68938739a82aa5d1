/*
 * Shows frame time and frame rate in the top-left corner, smoothing unscaled frame time with an
 * exponential average.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour {
 	
	float deltaTime = 0.0f;
	
	void Start() {
 
	}
 
	void Update() {
		// Moves 10% toward the latest frame time; from 0.016, a 0.020 s frame gives 0.0164.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
	}
	 
	void OnGUI() {
		int w = Screen.width, h = Screen.height;
		GUIStyle style = new GUIStyle();

		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		// Font size is 2% of screen height, e.g. 38 px at 1920.
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color (0.0f, 1.0f, 0.0f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
