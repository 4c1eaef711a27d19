/*
 * When no webcam devices exist, Awake moves this object to (1000, 1000, 1000).
 */
using UnityEngine;

public class DisappearIfNoCamera : MonoBehaviour {

	void Awake () 
	{
		if (WebCamTexture.devices.Length == 0)
		{
			transform.position = Vector3.one * 1000;
		}
	}
}
