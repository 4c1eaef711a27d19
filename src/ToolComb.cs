using UnityEngine;

/// <summary>
/// Bends the touched strands along the finger's movement: the root stays, the tip moves most.
/// </summary>
public class ToolComb : ToolBase {

	public override void FingerDown (Vector3 position)
	{
		AnimationController.Singleton.PlayRandomToolReactionAnimation();
	}

	public override void Action (Vector3 fingerPosition, Vector3 previousFingerPosition, Vector3 secondFingerPosition, Vector3 previousSecondPosition, bool hasSecondFinger)
	{
		bool combed = false;
		foreach (HairImplementation hair in head.hairs) {
			if (hair.shaved || TouchedVertex(hair, fingerPosition) < 0) {
				continue;
			}
			
			// A strand bounces when the comb first reaches it.
			if (!hair.touchedLastFrame) {
				hair.Bounce();
			}
			hair.touchedLastFrame = true;
			
			Vector2 move = hair.transform.InverseTransformPoint(fingerPosition) - hair.transform.InverseTransformPoint(previousFingerPosition);
			for (int i = 1; i < 4; i++) {
				hair.controlPoints[i] += move * (i / 3f);
			}
			
			hair.LimitLength();
			hair.EnsureMinimumLength();
			hair.UpdatePositions();
			hair.UpdateColors();
			combed = true;
		}
		
		if (combed) {
			SoundManager.Instance.PlayUnique(SoundClip.CombAction);
		}
	}

	public override void FingerUp (Vector3 position)
	{
		AnimationController.Singleton.EndRandomToolAnimation();
	}
}
