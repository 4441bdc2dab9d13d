/*
 * Awake clears the static instance; in Start, the first object to find it empty claims it and the
 * others destroy themselves.
 */
using UnityEngine;

public class CoffeeMachine : MonoBehaviour
{
	public static CoffeeMachine instance;

	void Awake()
	{
		instance = null;
	}

	// Use this for initialization
	void Start()
	{
		if (instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
		}
	}
}
