/*
 * Spray can group that, on entry, reactivates the globally active color wheel button, moves the
 * indicator onto it and selects the paint tool.
 */
using UnityEngine;

public class ToolGroupSpraycans : ToolGroup {

	public ToolButtonColorWheel sprayCan1;
	public ToolButtonColorWheel sprayCan2;
	public ToolColorWheel colorWheel1;
	public ToolColorWheel colorWheel2;
	
	
	public override void DidGoToToolGroup (GameObject indicator)
	{
		lastUsedTool = ToolButtonColorWheel.activeColorWheel.gameObject;
		indicator.transform.position = ToolButtonColorWheel.activeColorWheel.transform.position;
		ToolButtonColorWheel.activeColorWheel.Activate(true);

		SharedGameState.Instance.currentTool = SalonTool.Paint;
	}
}
