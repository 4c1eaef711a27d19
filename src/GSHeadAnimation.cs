/*
 * Tilts its node about local z by an angle from the finger's local-space point, eased by
 * responsiveness, and eases back to no tilt in frames without a finger update.
 */
using UnityEngine;

public class GSHeadAnimation : GSNodeAnimation 
{	
	private bool touched = false;
	public Vector2 rotationFactors = Vector2.one;
	private Quaternion localRotation = Quaternion.identity;
	public float factor = 15;
	public Vector3 offset = Vector3.zero;
	
	public override void UpdateFingerPosition(Vector2 position, Vector3 worldPos) 
	{
		Vector3 pos = transform.InverseTransformPoint(worldPos + offset);
		
		pos.x *= rotationFactors.x;
		pos.y *= rotationFactors.y;
		
		if (pos.y < 0)
		{
			// Flipping x when y is negative makes the product x times |y|, so the tilt's direction
			// follows only which side x is on.
			pos.x *= -1;
		}
		
		pos *= SharedGameState.Instance.animationMultiplier;
		
		Quaternion rotation = Quaternion.Euler(0, 0, pos.x * pos.y * factor);
		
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
