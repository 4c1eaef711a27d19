using UnityEngine;

/// <summary>
/// Base for touch targets; every handler does nothing unless a subclass overrides it.
/// </summary>
public class TouchReceiver : MonoBehaviour {

	public virtual void OnFingerDown (FingerEvent e)  {
	}
	
	public virtual void OnFingerUp(FingerEvent e)  {
	}
	
	public virtual void OnFingerMove(FingerEvent e) {
	}
	
	public virtual void TryFingerUp() {
	}
	
	public virtual bool AcceptTouch(Vector3 position) {
		/* By returning true, this receiver will get the actual touch
		  * otherwise the next in line will have a chance to catch it
		 */
		return true;
	}
}
