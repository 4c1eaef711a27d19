using UnityEngine;

/// <summary>
/// A touch gives the T-shirt its next colour.
/// </summary>
public class ToolTShirtColor : ToolBase {

	public override void FingerDown (Vector3 position)
	{
		TShirt shirt = (TShirt)FindObjectsOfType(typeof(TShirt))[0];
		shirt.NextColor();
	}
}
