/*
 * Destroys its game object secs seconds after Start by invoking destroySelf by name.
 */
using UnityEngine;

public class DestroyAfterSecs : MonoBehaviour
{
	public float secs = 3;

	// Use this for initialization
	void Start()
	{
		Invoke("destroySelf", secs);
	}

	void destroySelf()
	{
		Destroy(gameObject);
	}
}
