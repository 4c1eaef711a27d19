using UnityEngine;

/// <summary>
/// Touched strands grow while the finger stays on them; shaved or razored ones grow back first.
/// </summary>
public class ToolGrow : ToolBase {

	public float growSpeed = 0.4f;
	public float maxLength = 1.2f;
	public float regrowLength = 0.1f;

	public override void FingerDown (Vector3 position)
	{
		AnimationController.Singleton.PlayRandomToolReactionAnimation();
	}

	public override void Action (Vector3 fingerPosition, Vector3 previousFingerPosition, Vector3 secondFingerPosition, Vector3 previousSecondPosition, bool hasSecondFinger)
	{
		bool grew = false;
		foreach (HairImplementation hair in head.hairs) {
			if (TouchedVertex(hair, fingerPosition) < 0) {
				continue;
			}
			hair.touchedLastFrame = true;
			
			if (hair.shaved || hair.razored) {
				hair.shaved = hair.razored = false;
				hair.length = regrowLength;
				hair.ResetControlPoints(1);
			}
			
			float newLength = Mathf.Min(maxLength, hair.length + growSpeed * Time.deltaTime);
			// The strand keeps its shape: every control point moves out with the length.
			for (int i = 1; i < 4; i++) {
				hair.controlPoints[i] *= newLength / hair.length;
			}
			hair.length = newLength;
			
			hair.LimitLength();
			hair.UpdatePositions();
			hair.UpdateColors();
			grew = true;
		}
		
		if (grew) {
			SoundManager.Instance.PlayUnique(SoundClip.GrowAction);
		}
	}

	public override void FingerUp (Vector3 position)
	{
		AnimationController.Singleton.EndRandomToolAnimation();
	}
}
