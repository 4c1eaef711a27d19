/*
 * A click selects the paint tool and stores the four inspector colours, forced fully opaque, as
 * the shared main, two centre and tip colours.
 */
using UnityEngine;

public class GSPaintButton : MonoBehaviour 
{
	public Color color1;
	public Color color2;
	public Color color3;
	public Color color4;
	
	void OnClick()
	{
		color1.a = color2.a = color3.a = color4.a = 1.0f;
		SharedGameState.Instance.currentTool = SalonTool.Paint;
		SharedGameState.Instance.activeColor = color1;
		SharedGameState.Instance.activeCenterColor1 = color2;
		SharedGameState.Instance.activeCenterColor2 = color3;
		SharedGameState.Instance.activeTipColor = color4;
	}
}
