/*
 * Relays a click to targetObject by sending it an OnClick message.
 */
using UnityEngine;

public class SSButton : MonoBehaviour {
	public GameObject targetObject;
	
	void OnClick()
	{
		targetObject.SendMessage("OnClick");
	}
}
