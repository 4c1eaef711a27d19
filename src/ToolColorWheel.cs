/*
 * Button whose press switches the shared tool to the color wheel.
 */
using UnityEngine;

public class ToolColorWheel : ToolButton {
	
	public override void TouchDown ()
	{
		SharedGameState.Instance.currentTool = SalonTool.ColorWheel;
	}
}
