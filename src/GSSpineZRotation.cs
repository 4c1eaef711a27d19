/*
 * Turns its node about local y by the finger's local x times factor degrees, eased by
 * responsiveness, and eases back to no turn in frames without an update.
 */
using UnityEngine;

public class GSSpineZRotation : GSNodeAnimation 
{	
	private bool touched = false;
	private Quaternion localRotation = Quaternion.identity;
	public float factor = 15;
	
	public override void UpdateFingerPosition(Vector2 position, Vector3 worldPos) 
	{
		Vector3 pos = transform.InverseTransformPoint(worldPos);
		// Local x 2 with factor 15 gives 30 degrees.
		Quaternion rotation = Quaternion.Euler(0, pos.x * factor, 0);
		localRotation = Quaternion.Lerp(localRotation, rotation, Time.deltaTime * responsiveness);
		touched = true;
	}
	
	void LateUpdate()
	{
		if (!touched)
		{
			localRotation = Quaternion.Lerp(localRotation, Quaternion.identity, Time.deltaTime * responsiveness);
		}
		
		touched = false;
		
		transform.localRotation = transform.localRotation * localRotation;
	}
}
