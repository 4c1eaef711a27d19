/*
 * Touch receiver for a row of tool buttons. It picks the first button whose AcceptTouch takes the
 * camera ray, sends it TouchDown on press and TouchUp on release, and remembers the last used one
 * so that entering and leaving the group can soft-activate it and place the indicator.
 */
using UnityEngine;

public class ToolGroup : TouchReceiver {
	public GameObject[] tools;
	GameObject currentTool;

	public GameObject lastUsedTool;

	public bool setNoToolOnEnter = false;
	
	public override bool AcceptTouch (Vector3 position)
	{
		GameObject tool = ToolForPosition (position);

		if (tool != null) {			
			this.currentTool = tool;			
			lastUsedTool = currentTool;
			currentTool.GetComponent<ToolButton>().TouchDown();
			// Instant-on buttons act on TouchDown alone, and the group then reports the touch as
			// not accepted.
			if(!tool.GetComponent<ToolButton>().instantOn)
				return true;
		}

		return false;
	}

	public virtual void DidLeaveToolGroup() {
		if (lastUsedTool == null)
			return;

		lastUsedTool.GetComponent<ToolButton>().SoftTouchUp();
	}

	public virtual void DidGoToToolGroup(GameObject indicator) {

		if (setNoToolOnEnter)
		{
			SharedGameState.Instance.currentTool = SalonTool.NoTool;
			return;
		}
		if (tools.Length == 0)
			return;

		if (lastUsedTool == null)
			lastUsedTool = tools [0];

		if (lastUsedTool.GetComponent<ToolButton>().SoftTouchDown())
			PositionIndicator (indicator);
	}

	public void PositionIndicator(GameObject indicator) {
		if (lastUsedTool.GetComponent<ToolButton> ().showsIndicator) {
			indicator.transform.position = lastUsedTool.transform.position;
		} else {
			// Buttons without an indicator move it 100 units up.
			indicator.transform.position = Vector3.up * 100;
		}
	}

	public override void OnFingerUp (FingerEvent e)
	{
		GameObject newTool = ToolForPosition (e.Finger.Position);
		if (currentTool != null)
			currentTool.GetComponent<ToolButton> ().TouchUp (newTool == currentTool);

		currentTool = null;

	}

	public void ResetCurrentTool() {
		currentTool = null;
	}
	
	GameObject ToolForPosition (Vector3 position)
	{
		Ray ray = Camera.main.ScreenPointToRay (position);

		foreach (GameObject tool in tools) {
			ToolButton button = tool.GetComponent<ToolButton>();
			if (button.AcceptTouch(ray)) {
				return tool;
			}
		}
		
		return null;
	}
}
