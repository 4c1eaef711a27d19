/*
 * Color picker tool: a touch that misses the current wheel's collider hands control to the paint
 * tool, otherwise each drag samples the wheel texture under the finger and tints the wheel with
 * it. FingerDown must run before Action because it builds the plane that Action raycasts against.
 */
using UnityEngine;

public class ColorWheel : ToolBase {
	public ToolButtonColorWheel can1;
	public ToolButtonColorWheel can2;

	public ToolButtonColorWheel currentWheel;
	
	Plane plane;
	
	public override void FingerDown (Vector3 position)
	{
		Ray ray = getRay(position);
			
		RaycastHit hit;
		if(!currentWheel.colorCollider.Raycast(ray, out hit, 100f))
		{
			SharedGameState.Instance.currentTool = SalonTool.Paint;
			head.ForceFingerDown();
		}
		
		// The plane faces along -z through the collider, so the finger's ray meets it at the
		// wheel's depth.
		plane = new Plane(Vector3.back, currentWheel.colorCollider.transform.position);
	}

	Ray getRay(Vector3 mousePosition) {
		return Camera.main.ScreenPointToRay (Camera.main.WorldToScreenPoint(mousePosition));
	}

	public override void Action (Vector3 fingerPosition, Vector3 previousFingerPosition, Vector3 secondFingerPosition, Vector3 previousSecondPosition, bool hasSecondFinger)
	{
		Ray ray = getRay(fingerPosition);
		
		float t = 0;
		plane.Raycast (ray, out t);
		
		// Clamping 0.01 inside the collider bounds keeps the marker and the sampled pixel on the
		// wheel at its edges.
		float colliderEpsilon = 0.01f;
		Vector3 worldPosition = ray.GetPoint (t);
		worldPosition.z = currentWheel.colorMarker.transform.position.z;
		worldPosition.y = Mathf.Min (worldPosition.y, currentWheel.colorCollider.bounds.max.y - colliderEpsilon);
		worldPosition.y = Mathf.Max (worldPosition.y, currentWheel.colorCollider.bounds.min.y + colliderEpsilon);
		
		worldPosition.x = Mathf.Min (worldPosition.x, currentWheel.colorCollider.bounds.max.x - colliderEpsilon);
		worldPosition.x = Mathf.Max (worldPosition.x, currentWheel.colorCollider.bounds.min.x + colliderEpsilon);
		
		Vector3 uvPosition = currentWheel.colorCollider.transform.InverseTransformPoint(worldPosition);
		uvPosition /= currentWheel.colorCollider.bounds.size.x;
		
		// convert into a [0,1] range UV from being an arbitrary scale.
		uvPosition.x *= -1.0f;
		uvPosition.x += 0.5f;
		uvPosition.y *= 2.0f;
		uvPosition.y += 0.5f;
		uvPosition.y *= 0.5f;
		// Worked example: a local y of 0 becomes 0.5 after doubling and offset, then 0.25 after
		// halving, or 0.75 on a flipped wheel.
		if(currentWheel.flipped)
			uvPosition.y += 0.5f;
		
		int x = (int)(uvPosition.x * currentWheel.texture.width);
		int y = (int)(uvPosition.y * currentWheel.texture.width);
		
		
		Color color = currentWheel.texture.GetPixel(x, y);
		SetColor (color);
		currentWheel.colorMesh.renderer.material.color = color;
		currentWheel.colorDot.renderer.material.color = color;
		
		currentWheel.colorMarker.transform.position = worldPosition;
	}
	
	/// <summary>
	/// Spreads the pick into shared shades: 10% toward black for the main color, 5% toward black
	/// and white for the two center colors, 10% toward white for the tip.
	/// </summary>
	public void SetColor(Color c) 
	{
		SharedGameState.Instance.activeColor = Color.Lerp(c, Color.black, 0.1f);
		
		SharedGameState.Instance.activeCenterColor1 = Color.Lerp(c, Color.black, 0.05f);
		SharedGameState.Instance.activeCenterColor2 = Color.Lerp(c, Color.white, 0.05f);
		
		SharedGameState.Instance.activeTipColor = Color.Lerp(c, Color.white, 0.1f);
	}
}
