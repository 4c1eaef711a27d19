/*
 * Clicking this object calls Back on the assigned menu scene controller.
 */
using UnityEngine;

public class BackNextButton : MonoBehaviour {
	public MenuSceneController menuSceneController;
	
	void OnClick()
	{
		menuSceneController.Back();
	}
}
