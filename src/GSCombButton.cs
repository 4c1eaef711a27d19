/*
 * Clicking makes the comb the current tool in the shared game state.
 */
using UnityEngine;

public class GSCombButton : MonoBehaviour 
{
	void OnClick()
	{
		SharedGameState.Instance.currentTool = SalonTool.Comb;
	}
}
