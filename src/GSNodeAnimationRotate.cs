/*
 * Turns its node about local z by a weighted sum of the centred finger coordinates, clamped to
 * plus or minus maxRotation degrees and eased by responsiveness, returning toward no turn in
 * frames without an update.
 */
using UnityEngine;

public class GSNodeAnimationRotate : GSNodeAnimation 
{
	private bool touched = false;
	public float maxRotation = 90;
	public Vector2 rotationFactors = Vector2.one;
	private Quaternion localRotation = Quaternion.identity;
	
	public override void UpdateFingerPosition(Vector2 position, Vector3 worldPos) 
	{		
		// Spine example: factors (-0.03, 0) and x 300 give -9 degrees.
		float value = rotationFactors.x * position.x + rotationFactors.y * position.y;

		value = Mathf.Min(value, maxRotation);
		value = Mathf.Max(value, -maxRotation);
		
		Quaternion rotation = Quaternion.Euler(0, 0, value);
		
		localRotation = Quaternion.Lerp(localRotation, rotation, Time.smoothDeltaTime * responsiveness);
		
		touched = true;
	}
	
	void LateUpdate()
	{
		if (!touched)
		{
			localRotation = Quaternion.Lerp(localRotation, Quaternion.identity, Time.smoothDeltaTime * responsiveness);
		}
		
		touched = false;
		
		transform.localRotation = transform.localRotation * localRotation;
	}
}
