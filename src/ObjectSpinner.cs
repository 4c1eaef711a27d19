/*
 * Rotates the object each frame around axle, scaled by speed and frame time.
 */
using UnityEngine;

public class ObjectSpinner : MonoBehaviour
{
	public Vector3 axle;
	public float speed = 1;
	
	void Update()
	{
		transform.Rotate(axle * Time.deltaTime * speed);	
	}
}
