/*
 * Shifts its node's local position by the finger's local-space point times factors, easing in at a
 * fixed rate of 3 and out at 1 regardless of responsiveness, and adds the result to localPosition
 * in LateUpdate.
 */
using UnityEngine;

public class GSPositionAnimation : GSNodeAnimation 
{		
	/// <summary>
	/// Vector3 values assigned here keep only x and y.
	/// </summary>
	public Vector2 factors;
	private Vector3 localPosition;
	private Vector3 currentOffset;
	private bool touched = false;
	public Vector3 offset = Vector3.zero;
	
	void Start()
	{
		localPosition = transform.localPosition;
	}
	
	public override void UpdateFingerPosition(Vector2 position, Vector3 worldPos) 
	{
		Vector3 localPos = transform.InverseTransformPoint(worldPos + offset);
		localPos *= SharedGameState.Instance.animationMultiplier;
		
		Vector3 finalPos = new Vector3(localPos.x * factors.x,localPos.y * factors.y, 0);
		currentOffset = Vector3.Lerp(currentOffset, finalPos, Time.deltaTime * 3.0f);
		
		touched = true;
	}
	
	void LateUpdate()
	{		
		if (!touched)
		{
			currentOffset = Vector3.Lerp(currentOffset, Vector3.zero, Time.deltaTime);
		}
		
		touched = false;
		
		transform.localPosition = transform.localPosition + currentOffset;
	}
}
