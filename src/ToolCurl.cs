/*
 * Curls every unshaved strand under the finger a little each frame and refreshes its texture
 * frame. The comb sound plays only on frames where some strand was touched, and the reaction
 * animation runs from finger down to finger up.
 */
using UnityEngine;

/// <summary>
/// Touched strands curl: their curlFactor rises toward 1 and their texture frame follows.
/// </summary>
public class ToolCurl : ToolBase {

	public float speed = 1.5f;

	public override void FingerDown (Vector3 position)
	{
		AnimationController.Singleton.PlayRandomToolReactionAnimation();
	}

	public override void Action (Vector3 fingerPosition, Vector3 previousFingerPosition, Vector3 secondFingerPosition, Vector3 previousSecondPosition, bool hasSecondFinger)
	{
		bool changed = false;
		foreach (HairImplementation hair in head.hairs) {
			if (hair.shaved || TouchedVertex(hair, fingerPosition) < 0) {
				continue;
			}
			hair.touchedLastFrame = true;
			// At speed 1.5 and a 0.02 s frame, curlFactor rises by 0.03 per frame, so a strand
			// starting at 0 reaches 1 after about 34 frames. MoveTowards stops it at 1.
			Change(hair, speed * Time.deltaTime);
			hair.UpdateTextureFrame();
			changed = true;
		}
		
		if (changed) {
			SoundManager.Instance.PlayUnique(SoundClip.CurlAction);
		}
	}
	
	/// <summary>
	/// ToolFrizz overrides this to move frizzFactor instead, and keeps the rest of Action.
	/// </summary>
	protected virtual void Change (HairImplementation hair, float amount)
	{
		hair.curlFactor = Mathf.MoveTowards(hair.curlFactor, 1, amount);
	}

	public override void FingerUp (Vector3 position)
	{
		AnimationController.Singleton.EndRandomToolAnimation();
	}
}
