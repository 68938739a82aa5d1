/*
 * Builds the level upward in fixed 19.2-unit steps ahead of the camera and removes pieces left far
 * behind the player. Each pattern is three instances placed at the same height: walls, glow and
 * stroke, under separate parents. Before the game starts the start pattern repeats. Afterwards one
 * random index picks matching entries from the three random arrays, so those arrays must keep the
 * same length and order. Once the game starts, timers begin for the line effect and for periodic
 * cleanup.
 */
using UnityEngine;

public class GameLevelBuildier : NeonShiftElement {

	public GameObject startPattern;
	public GameObject startPatternGlow;
	public GameObject startPatternStroke;

	public Transform WallsAndStrokes;
	public Transform GlowView;

	public GameObject laEffectLinePrefab;

	/// <summary>
	/// Step count of the newest pattern; its height is this times nextPatternPositionY.
	/// </summary>
	private int nextPatternPos;
	private GameObject nextPattern;
	private GameObject nextPatternGlow;
	private GameObject nextPatternStroke;

	private float nextPatternPositionY = 19.2f;

	public GameObject[] randomPattern;
	public GameObject[] randomPatternGlow;
	public GameObject[] randomPatternStroke;

	public int random;

	/// <summary>
	/// Ensures the timers are set up only once.
	/// </summary>
	private bool InvokeOnceAGame = true;

	public GameObject[] powerUpPlaceOnPattern;

	void Start () {

        nextPatternPos = 1;
        // The first pattern sits one step up, at 19.2.
        nextPattern = Instantiate(startPattern, new Vector3(0,nextPatternPositionY*nextPatternPos,0), Quaternion.identity, WallsAndStrokes);
		nextPatternGlow = Instantiate(startPatternGlow, new Vector3(0,nextPatternPositionY*nextPatternPos,0), Quaternion.identity, GlowView);
		nextPatternStroke = Instantiate(startPatternStroke, new Vector3(0,nextPatternPositionY*nextPatternPos,0), Quaternion.identity, WallsAndStrokes);
	}

	void Update () {
		if(InvokeOnceAGame && app.model.gameStarted){
			// Integer Random.Range gives the first line after 15 to 29 seconds and then one every
			// 30 to 49, both fixed once chosen.
			InvokeRepeating("AppearAlLine", Random.Range(15,30), Random.Range(30,50));
			InvokeRepeating("DestroyCompletedPatterns", 2f, 5f);
			InvokeOnceAGame = false;
		}

		// A new pattern is added only when the camera reaches the newest one, e.g. camera at 38.4
		// with pattern 2 adds pattern 3 at 57.6.
		if(app.view.cameraView.cameraGameObject.transform.position.y>=nextPattern.transform.position.y){

			nextPatternPos+=1;

			if(!app.model.gameStarted){
				nextPattern = Instantiate(startPattern, new Vector3(0,nextPatternPositionY*nextPatternPos,0), Quaternion.identity, WallsAndStrokes);
			    nextPatternGlow = Instantiate(startPatternGlow, new Vector3(0,nextPatternPositionY*nextPatternPos,0), Quaternion.identity, GlowView);
			    nextPatternStroke = Instantiate(startPatternStroke, new Vector3(0,nextPatternPositionY*nextPatternPos,0), Quaternion.identity, WallsAndStrokes);
			}else{
				random = Random.Range(0,randomPattern.Length);
				nextPattern = Instantiate(randomPattern[random], new Vector3(0,nextPatternPositionY*nextPatternPos,0), Quaternion.identity, WallsAndStrokes);
				nextPatternGlow = Instantiate(randomPatternGlow[random], new Vector3(0,nextPatternPositionY*nextPatternPos,0), Quaternion.identity, GlowView);
			    nextPatternStroke = Instantiate(randomPatternStroke[random], new Vector3(0,nextPatternPositionY*nextPatternPos,0), Quaternion.identity, WallsAndStrokes);

				// Values 0 to 2 out of 0 to 6 enable the power-up spot, a 3 in 7 chance.
				var chance = Random.Range(0,7);
				if(chance <=2){
					chance = 1;
				}else{
					chance = 0;
				}
				print(chance+"- CHANCE");

				// Each random stroke prefab needs a child named PotentialPowerupPlace for this
				// lookup.
				nextPatternStroke.transform.Find("PotentialPowerupPlace").gameObject.SetActive(System.Convert.ToBoolean(chance));
			}
		}

		// Only the newest glow is recoloured each frame.
		nextPatternGlow.GetComponent<SpriteRenderer>().color = app.controller.smoothLerpColor;

	}

	void AppearAlLine(){
		Instantiate(laEffectLinePrefab, new Vector3(0, app.view.cameraView.transform.position.y+10, 0), Quaternion.identity, gameObject.transform);
	}

	void DestroyCompletedPatterns(){
		GameObject[] walls = GameObject.FindGameObjectsWithTag("Walls");
		foreach (GameObject wall in walls)
		{
			// Anything more than 30 units from the player is destroyed 2 seconds later.
			if(Vector3.Distance(wall.transform.position, app.view.playerView.transform.position)>30){
				Destroy(wall, 2f);
			}
		}
		GameObject[] glow = GameObject.FindGameObjectsWithTag("Glow");
		foreach (GameObject glows in glow)
		{
			if(Vector3.Distance(glows.transform.position, app.view.playerView.transform.position)>30){
				Destroy(glows, 2f);
			}
		}
		GameObject[] strokes = GameObject.FindGameObjectsWithTag("Stroke");
		foreach (GameObject stroke in strokes)
		{
			if(Vector3.Distance(stroke.transform.position, app.view.playerView.transform.position)>30){
				Destroy(stroke, 2f);
			}
		}
	}
}
