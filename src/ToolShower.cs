using UnityEngine;

/// <summary>
/// Drags the shower handle and its hose with the finger; the strands under the water get wet and
/// darker, droop and lose their shampoo.
/// </summary>
public class ToolShower : ToolBase {

	/// <summary>
	/// How far to either side of the handle the water reaches.
	/// </summary>
	public float waterWidth = 0.15f;
	public float droopSpeed = 0.3f;
	
	ShowerHose hose;
	ShowerHandle handle;
	
	void Start ()
	{
		hose = (ShowerHose)FindObjectsOfType(typeof(ShowerHose))[0];
		handle = (ShowerHandle)FindObjectsOfType(typeof(ShowerHandle))[0];
	}

	public override void FingerDown (Vector3 position)
	{
		AnimationController.Singleton.PlayRandomToolReactionAnimation();
		hose.SetDragging(true);
		handle.SetDragging(true);
		SoundManager.Instance.PlayClip(SoundClip.ShowerSelect);
		SoundManager.Instance.PlayUnique(SoundClip.ShowerAction, true);
	}

	public override void Action (Vector3 fingerPosition, Vector3 previousFingerPosition, Vector3 secondFingerPosition, Vector3 previousSecondPosition, bool hasSecondFinger)
	{
		Vector3 handlePosition = new Vector3(fingerPosition.x, fingerPosition.y, handle.transform.position.z);
		handle.transform.position = handlePosition;
		hose.transform.position = new Vector3(fingerPosition.x, fingerPosition.y, hose.transform.position.z);
		
		foreach (HairImplementation hair in head.hairs) {
			if (!UnderWater(hair, fingerPosition)) {
				continue;
			}
			hair.touchedLastFrame = true;
			hair.wetFactor = Mathf.MoveTowards(hair.wetFactor, 1, Time.deltaTime);
			
			if (!hair.shaved) {
				// Water pulls the strand down, its tip most.
				Vector2 down = hair.transform.InverseTransformPoint(hair.transform.position + Vector3.down) - hair.transform.InverseTransformPoint(hair.transform.position);
				for (int i = 1; i < 4; i++) {
					hair.controlPoints[i] += down * droopSpeed * Time.deltaTime * i / 3f;
				}
				hair.LimitLength();
				hair.UpdatePositions();
			}
			hair.UpdateColors();
			hair.RemoveShampoo();
		}
	}
	
	/// <summary>
	/// The water falls straight down from the handle.
	/// </summary>
	bool UnderWater (HairImplementation hair, Vector3 showerPosition)
	{
		for (int i = 0; i < hair.vertCount; i += 2) {
			Vector3 vertex = hair.transform.TransformPoint(head.vertices[hair.offset + i]);
			if (vertex.y < showerPosition.y && Mathf.Abs(vertex.x - showerPosition.x) < waterWidth) {
				return true;
			}
		}
		return false;
	}

	public override void FingerUp (Vector3 position)
	{
		hose.SetDragging(false);
		handle.SetDragging(false);
		SoundManager.Instance.StopClip(SoundClip.ShowerAction);
		SoundManager.Instance.PlayClip(SoundClip.ShowerRelease);
		AnimationController.Singleton.EndRandomToolAnimation();
	}
}
