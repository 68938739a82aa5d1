/*
 * Runs in-game visual effects: falling obstacle sequences, combo texts, and per-frame colouring
 * and cleanup of effect sprites. Once the model reports the game has started, Update schedules
 * RandomFallingObstacleCombination on a repeating timer. That method starts one of four
 * coroutines, which ask the camera view to spawn falling obstacles in lanes 0 to 2, one second
 * apart. ShowComboText picks a combo prefab through UniqueRandomValue and tints it with the
 * controller's shared colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectsView : NeonShiftElement {

	public SpriteRenderer[] sr;
	public GameObject[] comboTexts;
	/// <summary>
	/// Indices already returned by UniqueRandomValue in the current round.
	/// </summary>
	private List<int> usedValues;
	/// <summary>
	/// Gap in seconds between the obstacles of one sequence.
	/// </summary>
	private float time = 1f;
	bool startInvoke;
	private GameObject[] realTimeComboColorLabels;

	void Start(){
		usedValues = new List<int>();
		startInvoke = true;
	}

	public void RandomFallingObstacleCombination(){
	    // Integer Random.Range excludes the upper bound, so this picks 1 to 4, one value per case.
	    switch (Random.Range(1, 5))
	    {
	        case 1:
				StartCoroutine(FOleftToRight(time));
	            break;
	        case 2:
				StartCoroutine(FOmiddleLeftRight(time));
	            break;
	        case 3:
				StartCoroutine(FOmiddleRightLeft(time));
	            break;
			case 4:
				StartCoroutine(FOrightToLeft(time));
	            break;
		}
	}

	void Update () {
		sr = GetComponentsInChildren<SpriteRenderer>();
		
		foreach(SpriteRenderer srl in sr){
			// Child sprites tagged Bubble are scheduled for destruction one second out.
			if(srl.gameObject.tag == "Bubble"){
				Destroy(srl.gameObject, 1f);
			}
		}

		if(startInvoke && app.model.gameStarted){
			// The first call comes after 5 seconds. The interval is drawn once here and stays
			// fixed for the rest of the game, and startInvoke keeps this from being scheduled
			// twice.
			InvokeRepeating("RandomFallingObstacleCombination", 5f, Random.Range(20f,45f));
			startInvoke = false;
		}
		realTimeComboColorLabels = GameObject.FindGameObjectsWithTag("ComboEffect");
		foreach(GameObject rtcl in realTimeComboColorLabels){
				// Keeps every ComboEffect sprite in step with the controller's lerped colour.
				rtcl.GetComponent<SpriteRenderer>().color = app.controller.smoothLerpColor;
			}
	}

	public void ShowComboText(){
		int randomText = UniqueRandomValue(0,comboTexts.Length);
		// Spawned 4 units above the camera and parented to it so it moves with the view; removed
		// after 3 seconds.
		GameObject comboText = Instantiate(comboTexts[randomText], new Vector3(0, app.view.cameraView.transform.position.y+4, 0), Quaternion.identity, app.view.cameraView.gameObject.transform);
   		comboText.GetComponent<SpriteRenderer>().color = app.controller.smoothLerpColor;
		Destroy(comboText, 3f);
	}

	public int UniqueRandomValue(int min, int max)
   {
       // 0 is recorded before drawing, then values are drawn until one not yet recorded comes up.
       // With min 0, the list reaches max entries once every value in [0, max) is recorded, and it
       // is then cleared.
       int val = 0;
       if (!usedValues.Contains(val))
           usedValues.Add(val);

       while (usedValues.Contains(val))
           val = Random.Range(min, max);
       usedValues.Add(val);

       if (usedValues.Count == max)
           usedValues.Clear();
       return val;
   }

   /// <summary>
   /// Spawns lanes 0, 1, 2 with t seconds between each; the other three coroutines differ only in
   /// lane order.
   /// </summary>
   public IEnumerator FOleftToRight(float t){
		app.view.cameraView.InitializeFallingObstacle(0);
		yield return new WaitForSeconds(t);
		app.view.cameraView.InitializeFallingObstacle(1);
		yield return new WaitForSeconds(t);
		app.view.cameraView.InitializeFallingObstacle(2);
	}

	public IEnumerator FOrightToLeft(float t){
		app.view.cameraView.InitializeFallingObstacle(2);
		yield return new WaitForSeconds(t);
		app.view.cameraView.InitializeFallingObstacle(1);
		yield return new WaitForSeconds(t);
		app.view.cameraView.InitializeFallingObstacle(0);
	}

	public IEnumerator FOmiddleLeftRight(float t){
		app.view.cameraView.InitializeFallingObstacle(1);
		yield return new WaitForSeconds(t);
		app.view.cameraView.InitializeFallingObstacle(0);
		yield return new WaitForSeconds(t);
		app.view.cameraView.InitializeFallingObstacle(2);
	}

	public IEnumerator FOmiddleRightLeft(float t){
		app.view.cameraView.InitializeFallingObstacle(2);
		yield return new WaitForSeconds(t);
		app.view.cameraView.InitializeFallingObstacle(0);
		yield return new WaitForSeconds(t);
		app.view.cameraView.InitializeFallingObstacle(1);
	}
}
