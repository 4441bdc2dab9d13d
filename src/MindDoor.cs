using UnityEngine;

//a door that uses mind power to open
public class MindDoor : MonoBehaviour
{
	bool opened;
	BoxCollider2D col;
	AudioSource aud;

	public AudioClip openSound;
	public AudioClip closeSound;

	public Sprite openSprite;
	public Sprite closeSprite;

	// Use this for initialization
	void Start()
	{
		col = GetComponent<BoxCollider2D> ();
		aud = GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update()
	{
		// The sprite and collider are reapplied every frame. A disabled collider lets things pass
		// through the open door.
		if (opened) {
			GetComponent<SpriteRenderer>().sprite = openSprite;
			col.enabled = false;
		} else {
			GetComponent<SpriteRenderer>().sprite = closeSprite;
			col.enabled = true;
		}
	}

	public void open()
	{
		// Sound plays only when the state changes, so repeated calls are silent.
		if (!opened) {
			aud.clip = openSound;
			aud.Play();
		}
		opened = true;
	}

	public void close()
	{
		if (opened) {
			aud.clip = closeSound;
			aud.Play();
		}
		opened = false;
	}
}
