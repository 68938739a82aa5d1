using UnityEngine;

public class PointToConnect : MonoBehaviour {

    public GameObject[] points;
    LineRenderer lr;

	// Use this for initialization
	void Start () {
        lr = GetComponent<LineRenderer>();

        
    }
	
	// Update is called once per frame
	void Update () {

        // Point i drives vertex i, so the LineRenderer needs at least points.Length positions.
        for(int i = 0; i < points.Length; i++)
        {
            lr.SetPosition(i, points[i].transform.position);
        }
	}
}
