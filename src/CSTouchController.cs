/*
 * Relays finger down, up and move events to the face controller, passing screen position and
 * finger index.
 */
using UnityEngine;

public class CSTouchController : MonoBehaviour {
	
	public CSFaceController faceController;
	
	void OnFingerDown(FingerEvent e) 
	{
		faceController.FingerDown(e.Finger.Position, e.Finger.Index);
	}
	
	void OnFingerUp(FingerEvent e) 
	{
		faceController.FingerUp(e.Finger.Position, e.Finger.Index);
	}
	
	void OnFingerMove(FingerEvent e) 
	{
		faceController.FingerMove(e.Finger.Position, e.Finger.Index);
	}
}
