using UnityEngine;

public class ToolBase : MonoBehaviour {

	/// <summary>
	/// Not serialized: it must be assigned at runtime before a finger callback uses it.
	/// </summary>
	[System.NonSerialized]
	public Head head;
	
	public bool isMultiTouch = false;
	
	public virtual void Action(Vector3 fingerPosition, Vector3 previousFingerPosition, Vector3 secondFingerPosition, Vector3 previousSecondPosition, bool hasSecondFinger) {	
	}
	
	/// <summary>
	/// The default drops the hold time and forwards the call, so subclasses may override either
	/// overload.
	/// </summary>
	public virtual void FingerUp(Vector3 position, float timeStationary) {
		FingerUp (position);
	}

	public virtual void FingerUp(Vector3 position) {
	}

	public virtual void FingerDown(Vector3 position) {
	}
	
	public virtual void SecondFingerDown(Vector3 firstPosition, Vector3 secondPosition) {
	}
	
	/// <summary>
	/// The strand vertex nearest the finger, counted from the hair's offset, when the finger is
	/// within 0.1 of it in the hair's own space with z left out; otherwise -1.
	/// </summary>
	protected int TouchedVertex(HairImplementation hair, Vector3 fingerPosition) {
		Vector2 local = hair.transform.InverseTransformPoint(fingerPosition);
		float closestDistance = 0.1f;
		int closest = -1;
		for (int i = 0; i < hair.vertCount; i++) {
			float distance = Vector2.Distance(head.vertices[hair.offset + i], local);
			if (distance < closestDistance) {
				closestDistance = distance;
				closest = i;
			}
		}
		return closest;
	}
}
