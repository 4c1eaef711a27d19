/*
 * Routes finger events to one TouchReceiver at a time: the tools table if it accepts the touch,
 * otherwise the head receiver. Touches that hit the GUI layer are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchController : MonoBehaviour {

	public Camera guiCamera;
	public bool isEnabled;
	[System.NonSerialized]
	public TouchReceiver headReceiver;
	public TouchReceiver toolsTable;
	TouchReceiver currentTouchReceiver;
	Dictionary<int, TouchReceiver> receivers = new Dictionary<int, TouchReceiver>();

	void OnFingerDown (FingerEvent e) {
		if(!isEnabled) {
			return;
		}


		// Raycast on the GUI layer only
		if(DidHitUI(e.Finger.Position)) {
			return;
		}
		// The previous receiver is told to end its gesture before the new touch is assigned.
		if(currentTouchReceiver == headReceiver) {
			currentTouchReceiver.TryFingerUp();
		}else if(currentTouchReceiver == toolsTable) {
			toolsTable.TryFingerUp();
		}
		
		if(SharedGameState.Instance.currentTool != SalonTool.Accessory && toolsTable.AcceptTouch(e.Finger.Position)) {
			currentTouchReceiver = toolsTable;
		} else {
			currentTouchReceiver = headReceiver;
		}
		currentTouchReceiver.OnFingerDown(e);

	}
	
	void OnFingerUp(FingerEvent e) {
		if(currentTouchReceiver != null) {
			currentTouchReceiver.OnFingerUp(e);
		}
		// The head receiver stays current after release, while the table is cleared.
		if(currentTouchReceiver != headReceiver) {
			currentTouchReceiver = null;
		}

	}
	
	void OnFingerMove(FingerEvent e) {
		if(currentTouchReceiver != null) {
			currentTouchReceiver.OnFingerMove(e);
		}

	}

	bool DidHitUI(Vector2 position) {
		Ray guiRay = guiCamera.ScreenPointToRay(position);
		// The mask selects layer 8 only, checked up to 1000 units.
		int guilayer = 1<<8;
		if(Physics.Raycast(guiRay, 1000f,guilayer)) {
			return true;
		}
		return false;
	}
}
