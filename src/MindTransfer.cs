using UnityEngine;
using System.Collections.Generic;

//a noise that zooms between points for a specified time
public class MindTransfer : MonoBehaviour
{
	public List<Vector2> poses;
	public float transferTime;

	float t;
	float timeInterval;
	int curIndex;

	// Use this for initialization
	void Start()
	{
		transform.position = poses [0];
		t = 0;
		curIndex = 0;
		// Needs at least two poses. For example, 3 poses and transferTime 2 give an interval of 1
		// per leg.
		timeInterval = transferTime / (poses.Count-1);
	}
	
	// Update is called once per frame
	void Update()
	{

		if (curIndex < poses.Count - 1) {
			transform.position = Vector2.Lerp(poses[curIndex],poses[curIndex+1],t/timeInterval);
			t += Time.deltaTime;
			if (t >= timeInterval) {
				curIndex++;
				t = 0;
			}
		} else {
			// After the last point the object stays hidden for 3 intervals before it is destroyed.
			GetComponentInChildren<SpriteRenderer>().enabled = false;
			t += Time.deltaTime;
			if (t > timeInterval * 3) {
				Destroy(gameObject);
			}
		}

		// Volume peaks at 1 when t is 0.5 and falls to 0 at t = 0 and t = 1.
		GetComponentInChildren<AudioSource> ().volume = 1 - 2 * Mathf.Abs(t - 0.5f) * (2 * Mathf.Abs(t - 0.5f));
	}
}
