using UnityEngine;

//terminal that controls mindlinks
public class MindTerminal : MonoBehaviour {
	//color data
	public Sprite engaged;
	public Sprite disengaged;

	MindLink link;
	SpriteRenderer spr;
	
	// Use this for initialization
	void Start()
	{
		spr = GetComponent<SpriteRenderer> ();
		link = GetComponent<MindLink> ();
	}
	
	// Update is called once per frame
	void Update()
	{
		// Needs a MindLink on this same object.
		if (link.connectedToZero) {
			spr.sprite = engaged;
		} else {
			spr.sprite = disengaged;
		}
	}
}
