using UnityEngine;

/// <summary>
/// Cuts every strand that the finger's path since the last frame crosses, where it crosses; a stump
/// always stays.
/// </summary>
public class ToolScissors : ToolBase {

	/// <summary>
	/// The first strand vertex that can be cut: the stump keeps the ones before it.
	/// </summary>
	public int stumpVertices = 4;
	bool alternate;

	public override void FingerDown (Vector3 position)
	{
		AnimationController.Singleton.PlayRandomToolReactionAnimation();
	}

	public override void Action (Vector3 fingerPosition, Vector3 previousFingerPosition, Vector3 secondFingerPosition, Vector3 previousSecondPosition, bool hasSecondFinger)
	{
		bool cut = false;
		foreach (HairImplementation hair in head.hairs) {
			if (hair.shaved) {
				continue;
			}
			Vector2 from = hair.transform.InverseTransformPoint(previousFingerPosition);
			Vector2 to = hair.transform.InverseTransformPoint(fingerPosition);
			int index = CrossedVertex(hair, from, to);
			if (index < 0) {
				continue;
			}
			
			hair.touchedLastFrame = true;
			float oldLength = hair.length;
			float newLength = hair.length * index / hair.vertCount;
			hair.SetLengthAndPlayCutoff(newLength, index, hair.transform.TransformPoint(head.vertices[hair.offset + index]));
			hair.RemoveAccessories(hair.offset + index);
			for (int i = 1; i < 4; i++) {
				hair.controlPoints[i] *= newLength / oldLength;
			}
			hair.LimitLength();
			hair.UpdatePositions();
			hair.UpdateColors();
			cut = true;
		}
		
		if (cut) {
			SoundManager.Instance.PlayClip(alternate ? SoundClip.ScissorsActionAlternate : SoundClip.ScissorsAction);
			alternate = !alternate;
		}
	}
	
	/// <summary>
	/// The vertex where the path from..to crosses the strand's centre line, in the hair's own space;
	/// -1 when it does not cross past the stump.
	/// </summary>
	int CrossedVertex (HairImplementation hair, Vector2 from, Vector2 to)
	{
		Vector2 previous = Centre(hair, 0);
		for (int i = 2; i < hair.vertCount; i += 2) {
			Vector2 centre = Centre(hair, i);
			if (i >= stumpVertices && Crosses(previous, centre, from, to)) {
				return i;
			}
			previous = centre;
		}
		return -1;
	}
	
	Vector2 Centre (HairImplementation hair, int i)
	{
		return (head.vertices[hair.offset + i] + head.vertices[hair.offset + i + 1]) * 0.5f;
	}
	
	static float Cross (Vector2 a, Vector2 b)
	{
		return a.x * b.y - a.y * b.x;
	}
	
	static bool Crosses (Vector2 a, Vector2 b, Vector2 c, Vector2 d)
	{
		float denominator = Cross(b - a, d - c);
		if (denominator == 0) {
			return false;
		}
		float t = Cross(c - a, d - c) / denominator;
		float u = Cross(c - a, b - a) / denominator;
		return t >= 0 && t <= 1 && u >= 0 && u <= 1;
	}

	public override void FingerUp (Vector3 position)
	{
		AnimationController.Singleton.EndRandomToolAnimation();
	}
}
