/*
 * Shaves strands under the finger while the finger is down, clearing their accessories and
 * shampoo. A looping tool sound and the reaction animation run between finger down and finger up.
 * ToolRazor reuses Action and changes only the sound, the done test and what shaving sets.
 */
using UnityEngine;

/// <summary>
/// Touched strands become stubble: shaved, without their accessories and shampoo.
/// </summary>
public class ToolShave : ToolBase {

	protected virtual string Sound {
		get { return SoundClip.ShaveAction; }
	}

	public override void FingerDown (Vector3 position)
	{
		AnimationController.Singleton.PlayRandomToolReactionAnimation();
		SoundManager.Instance.PlayUnique(Sound, true);
	}

	public override void Action (Vector3 fingerPosition, Vector3 previousFingerPosition, Vector3 secondFingerPosition, Vector3 previousSecondPosition, bool hasSecondFinger)
	{
		foreach (HairImplementation hair in head.hairs) {
			// A strand that is already done is skipped, so each strand is processed once. For the
			// razor, done means razored, so strands that are only shaved are razored again.
			if (!IsDone(hair) && TouchedVertex(hair, fingerPosition) >= 0) {
				hair.touchedLastFrame = true;
				Shave(hair);
				// Passing the strand's first vertex removes accessories from the whole strand.
				hair.RemoveAccessories(hair.offset);
				hair.RemoveShampoo();
				hair.UpdatePositions();
				hair.UpdateColors();
			}
		}
	}
	
	protected virtual bool IsDone (HairImplementation hair)
	{
		return hair.shaved;
	}
	
	protected virtual void Shave (HairImplementation hair)
	{
		hair.shaved = true;
	}

	public override void FingerUp (Vector3 position)
	{
		// This stops the same clip FingerDown started, even when a subclass swaps it.
		SoundManager.Instance.StopClip(Sound);
		AnimationController.Singleton.EndRandomToolAnimation();
	}
}
