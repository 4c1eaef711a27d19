/*
 * Straightens unshaved strands under the finger. Their curl and frizz fall toward 0, and their
 * control points ease toward the straight shape of their current length. The curl sound plays on
 * frames where some strand changed.
 */
using UnityEngine;

/// <summary>
/// Touched strands lose their curl and frizz and move toward the straight strand of their length.
/// </summary>
public class ToolStraighten : ToolBase {

	public float speed = 1.5f;

	public override void FingerDown (Vector3 position)
	{
		AnimationController.Singleton.PlayRandomToolReactionAnimation();
	}

	public override void Action (Vector3 fingerPosition, Vector3 previousFingerPosition, Vector3 secondFingerPosition, Vector3 previousSecondPosition, bool hasSecondFinger)
	{
		bool changed = false;
		// One amount drives both factors and the easing. At speed 1.5 and a 0.02 s frame it is
		// 0.03.
		float amount = speed * Time.deltaTime;
		foreach (HairImplementation hair in head.hairs) {
			if (hair.shaved || TouchedVertex(hair, fingerPosition) < 0) {
				continue;
			}
			hair.touchedLastFrame = true;
			
			hair.curlFactor = Mathf.MoveTowards(hair.curlFactor, 0, amount);
			hair.frizzFactor = Mathf.MoveTowards(hair.frizzFactor, 0, amount);
			
			// The current points are copied first, because ResetControlPoints overwrites them with
			// the straight shape.
			Vector2[] current = (Vector2[])hair.controlPoints.Clone();
			hair.ResetControlPoints(1);
			for (int i = 1; i < 4; i++) {
				// Each frame moves a point by amount of its remaining distance to the straight
				// shape, so 3% at amount 0.03. It nears that shape without a fixed end frame.
				hair.controlPoints[i] = Vector3.Lerp(current[i], hair.controlPoints[i], amount);
			}
			
			hair.UpdatePositions();
			hair.UpdateColors();
			hair.UpdateTextureFrame();
			changed = true;
		}
		
		if (changed) {
			SoundManager.Instance.PlayUnique(SoundClip.CurlAction);
		}
	}

	public override void FingerUp (Vector3 position)
	{
		AnimationController.Singleton.EndRandomToolAnimation();
	}
}
