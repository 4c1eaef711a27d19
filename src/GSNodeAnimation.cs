/*
 * Base for finger animations: recentres the screen position on the screen's middle, then calls a
 * virtual hook that is empty here.
 */
using UnityEngine;

public class GSNodeAnimation : MonoBehaviour 
{
	public float responsiveness = 1.0f;
	
	public void SetFingerPosition(Vector2 position, Vector3 worldPos)
	{
		Vector2 centerPosition = position - new Vector2(Screen.width / 2, Screen.height / 2);
		UpdateFingerPosition(centerPosition, worldPos);
	}
	
	public virtual void UpdateFingerPosition(Vector2 position, Vector3 worldPos)
	{
		
	}
}
