using UnityEngine;

/// <summary>
/// Sprays the active dye: touched strands take its four colours as their colour keys 1 to 4.
/// </summary>
public class ToolPaint : ToolBase {

	public override void FingerDown (Vector3 position)
	{
		AnimationController.Singleton.PlayRandomToolReactionAnimation();
		SoundManager.Instance.PlayUnique(SoundClip.SprayAction, true);
	}

	public override void Action (Vector3 fingerPosition, Vector3 previousFingerPosition, Vector3 secondFingerPosition, Vector3 previousSecondPosition, bool hasSecondFinger)
	{
		SharedGameState state = SharedGameState.Instance;
		foreach (HairImplementation hair in head.hairs) {
			if (TouchedVertex(hair, fingerPosition) < 0) {
				continue;
			}
			hair.touchedLastFrame = true;
			
			// colorKeys is a copy, so the keys are assigned back.
			GradientColorKey[] keys = hair.colorGradient.colorKeys;
			keys[1].color = state.activeColor;
			keys[2].color = state.activeCenterColor1;
			keys[3].color = state.activeCenterColor2;
			keys[4].color = state.activeTipColor;
			hair.colorGradient.colorKeys = keys;
			hair.UpdateColors();
		}
	}

	public override void FingerUp (Vector3 position)
	{
		SoundManager.Instance.StopClip(SoundClip.SprayAction);
		AnimationController.Singleton.EndRandomToolAnimation();
	}
}
