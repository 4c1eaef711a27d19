/*
 * Nudges its node's local position toward the centred finger position, with x mirrored, scaled and
 * clamped to maxMagnitude, and eases the nudge back to zero in frames without an update.
 */
using UnityEngine;

public class GSNodeAnimationPosition : GSNodeAnimation 
{
	
	private bool touched = false;
	public float factorX = 0.0001f;
	public float factorY = 0.00005f;
	public float maxMagnitude = 0.03f;
	private Vector3 currentOffset = Vector3.zero;
	
	public override void UpdateFingerPosition(Vector2 position, Vector3 worldPos) 
	{
		Vector3 normalized = new Vector3(-position.x * factorX, position.y * factorY, 0);
		normalized *= SharedGameState.Instance.animationMultiplier;

		// Face example: x 200 with factorX 0.3 and multiplier 1 gives -60, clamped to -0.025.
		normalized = Vector3.ClampMagnitude(normalized, maxMagnitude);
		
		currentOffset = Vector3.Lerp(currentOffset, normalized, Time.smoothDeltaTime * responsiveness);
		touched = true;
	}

	void LateUpdate()
	{		
		if (!touched)
		{
			currentOffset = Vector3.Lerp(currentOffset, Vector3.zero, Time.smoothDeltaTime);
		}
		
		touched = false;
		
		transform.localPosition = transform.localPosition + currentOffset;
	}
}
