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
}
