/*
 * Patrols the object left and right between minX and maxX at moveSpeed units per second, starting
 * leftward.
 */
using UnityEngine;

public class Moving : MonoBehaviour {
    public int maxX;
    public int minX;
    public float moveSpeed;
    private bool left;

    // Use this for initialization
    void Start () {
        left = true;
    }
	
	// Update is called once per frame
	void Update () {

        // Direction flips only after a bound is crossed, so the object overshoots by up to one
        // frame's step.
        if (transform.position.x < minX && left)
            left = false;
        if (transform.position.x > maxX && !left)
            left = true;

        if (left) transform.Translate(new Vector2(-1 * moveSpeed * Time.deltaTime, 0));
        else transform.Translate(new Vector2(moveSpeed * Time.deltaTime, 0));
    }
}
