/*
 * Paint tool button that, when selected, writes its four colours into the shared state as the
 * active, two centre and tip colours. It does not call the base method, so no select sound plays.
 */
using UnityEngine;

public class ToolButtonPaint : ToolButton {

	public Color color1;
	public Color color2;
	public Color color3;
	public Color color4;
	
	public override void DidSelectTool()
	{
		SharedGameState.Instance.activeColor = color1;
		SharedGameState.Instance.activeCenterColor1 = color2;
		SharedGameState.Instance.activeCenterColor2 = color3;
		SharedGameState.Instance.activeTipColor = color4;
	}
	
}
