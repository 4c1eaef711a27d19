/*
 * A click plays the button sound and fades out to StartScene; Show and Hide toggle the object.
 */
using UnityEngine;

public class GSOKButton : MonoBehaviour 
{
	public static GSOKButton Instance;
	
	void Awake()
	{
		// The first instance to wake stays Instance.
		if (Instance == null)
		{
			Instance = this;
		}
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	void OnClick()
	{
		SoundManager.Instance.PlayClip("UI/ui_button_pressed");
		FadeUtility.Singleton.FadeOut("StartScene");
	}
}
