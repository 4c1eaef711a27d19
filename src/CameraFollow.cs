/*
 * Keeps the camera at its starting offset from the target, easing toward that spot each frame and
 * turning every frame to face the target.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour 
{
	public GameObject targetObject;
	private Vector3 offset;
	
	void Start()
	{
		offset = transform.position - targetObject.transform.position;
	}
	
	void Update() 
	{
	   Vector3 targetPosition = targetObject.transform.position + offset;
	   transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * 8);
	   transform.rotation = Quaternion.LookRotation(targetObject.transform.position - transform.position);
	}
}
