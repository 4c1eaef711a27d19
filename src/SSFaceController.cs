/*
 * Lets the user drag three feature indicators with finger events. Start records each indicator's
 * starting local position, which other components subtract to learn how far it was moved, and adds
 * the indicators to the picker list. A finger down within 50 units of the nearest indicator grabs
 * it, and finger moves shift it by the finger's delta. Lifting the finger releases it.
 */
using UnityEngine;
using System.Collections;

public class SSFaceController : MonoBehaviour 
{
	public GameObject leftEyeIndicator;
	public GameObject rightEyeIndicator;
	public GameObject mouthIndicator;
	
	[System.NonSerialized]
	public Vector3 leftEyeStartPosition;

	[System.NonSerialized]
	public Vector3 rightEyeStartPosition;

	[System.NonSerialized]
	public Vector3 mouthStartPosition;
	
	private GameObject draggedGameObject;
	private ArrayList pickers = new ArrayList();
	
	void Start ()
	{
		leftEyeStartPosition = leftEyeIndicator.transform.localPosition;
		rightEyeStartPosition = rightEyeIndicator.transform.localPosition;
		mouthStartPosition = mouthIndicator.transform.localPosition;
		pickers.Add(leftEyeIndicator);
		pickers.Add(rightEyeIndicator);
		pickers.Add(mouthIndicator);
	}
	
	Vector2 adjustPosition(Vector2 position)
	{
		// Moves the origin to the screen center. On a 1024×768 screen, a touch at (612, 384)
		// becomes (100, 0), which is compared directly with local positions.
		return position - new Vector2(Screen.width * 0.5f,Screen.height * 0.5f);
	}
	
	void OnFingerUp(FingerEvent e)
	{
		draggedGameObject = null;
	}
	
	void OnFingerDown(FingerEvent e)
	{
		Vector3 touchPos = adjustPosition(e.Finger.Position);
		
		float minDistance = float.MaxValue;
		GameObject closestObject = null;

		foreach (GameObject obj in pickers)
		{
			float distance =  Vector2.Distance(obj.transform.localPosition,touchPos);
			if (distance < minDistance)
			{
				closestObject = obj;
				minDistance = distance;
			}
		}
		
		if (minDistance < 50.0f)
		{		
			draggedGameObject = closestObject;
		}
	}
	
	void OnFingerMove(FingerEvent e)
	{
		if (draggedGameObject == null) return;
		Vector2 newPosition = adjustPosition(e.Finger.Position);
		Vector2 previousPosition = adjustPosition(e.Finger.PreviousPosition);
		
		Vector3 deltaPosition = newPosition - previousPosition;
		draggedGameObject.transform.localPosition += deltaPosition;
	}
}
