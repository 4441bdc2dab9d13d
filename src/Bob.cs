/*
 * Pulses an object's scale each physics step, multiplying or dividing it by (1 + bobGrowth) while
 * the bob counter walks between -bobAmmount and +bobAmmount and then reverses.
 */
using UnityEngine;

public class Bob : MonoBehaviour
{
	public float bobAmmount;
	public float bobGrowth;

	private float bobMax;
	private float bobMin;
	private float bob;
	private bool up;

	// Use this for initialization
	void Start()
	{
		bobMax = bobAmmount;
		bobMin = -1 * bobAmmount;
		bob = 0;
		// Random.value picks the starting direction with even odds.
		if (Random.value > 0.5f) {
			up = true;
		} else {
			up = false;
		}
	}
	
	void FixedUpdate()
	{
		if (up) {
			if (bob < bobMax) {
				transform.localScale = transform.localScale * (1 + bobGrowth);
				bob++;
			} else {
				up = false;
			}
		} else {
			if (bob > bobMin) {
				transform.localScale = transform.localScale / (1 + bobGrowth);
				bob--;
			} else {
				up = true;
			}
		}
	}
}
