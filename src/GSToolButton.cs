/*
 * A click makes this button's inspector-chosen tool the shared current tool.
 */
using UnityEngine;


public class GSToolButton : MonoBehaviour 
{
	public SalonTool hairTool;
	
	void OnClick()
	{
		SharedGameState.Instance.currentTool = hairTool;
	}
}
