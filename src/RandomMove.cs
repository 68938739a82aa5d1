using UnityEngine;

public class RandomMove : MonoBehaviour {

    Rigidbody2D rb;
    float randVelX;
    float randVelY;

	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody2D>();
        // Picks a new random velocity every 0.2 seconds, starting one second after Start.
        InvokeRepeating("ChangeVelocityValue", 1, 0.2f);
    }

    // Update is called once per frame
    void Update () {

    }

    void ChangeVelocityValue()
    {
        // onUnitSphere is 3D; dropping z leaves a 2D speed of at most 0.5.
        rb.velocity = Random.onUnitSphere*0.5f;
    }
}
