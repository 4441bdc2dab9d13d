using UnityEngine;
using System.Collections.Generic;

//a mind that control passes through; link zero is the player's own mind
public class MindLink : MonoBehaviour
{
	public bool connectedToZero;
	public List<MindLink> links = new List<MindLink>();
	public List<MindDoor> doors = new List<MindDoor>();

	// Control is taken only through a link that is already connected to zero; it then opens this
	// link's doors.
	public void attemptControl()
	{
		foreach (MindLink link in links) {
			if (link.connectedToZero) {
				connectedToZero = true;
				foreach (MindDoor door in doors) {
					door.open();
				}
				return;
			}
		}
	}
}
