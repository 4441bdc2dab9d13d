/*
 * Passes a pointer press to the MindLink on the grandparent object by calling attemptControl.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickBox : MonoBehaviour, IPointerDownHandler
{
	public void OnPointerDown(PointerEventData eventData)
	{
		transform.parent.transform.parent.GetComponent<MindLink>().attemptControl();
	}
}
