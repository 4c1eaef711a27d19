/*
 * Shows or hides a button according to the "For Parents" preference, which is checked every frame
 * so a changed setting applies at once, and forwards a click to the menu controller.
 */
using UnityEngine;


public class ForParentsButton : MonoBehaviour
{
	public MenuSceneController menuSceneController;
	Vector3 originalPosition;  
	
   	void Awake() {
		originalPosition = gameObject.transform.localPosition;
		int includeinlist = PlayerPrefs.GetInt("For Parents", 1);
		if(includeinlist == 0)
		{
			// Hiding moves the button far away (10000 on each axis); the default of 1 keeps it
			// visible.
			transform.localPosition = Vector3.one * 10000;
		}
    }
	
	void Update() {
		int includeinlist = PlayerPrefs.GetInt("For Parents", 1);
		if(includeinlist == 0)
		{
			transform.localPosition = Vector3.one * 10000;
		}
		else
			transform.localPosition = originalPosition;
	}

    void OnClick()
    {
		menuSceneController.ShowForParents();
    }
}
