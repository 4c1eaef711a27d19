/*
 * Runs the choice between taking a photo and picking one from the gallery. Touches count only
 * after the menu calls DidGoToSelection. A hit on either indicator selects it, plays the confirm
 * animation, fades the music and the screen, and then calls an Android plugin with this object's
 * name. The result arrives as DidSelectPhoto, which hands the path to StartSceneStep1, or as
 * DidCancelPhoto, which fades back in and plays the confirm animation in reverse before
 * re-enabling input.
 */
using UnityEngine;
using System.Collections;

public class MenuSceneCameraSelection : MonoBehaviour
{
	public MenuSceneCameraIndicator cameraButton;
	public MenuSceneCameraIndicator photoRollButton;
	
	
	public GameObject backButton;
	public GameObject cameraHolder;
	public StartSceneStep1 step1;

    public MenuSceneController menuSceneController;

    /// <summary>
    /// Both launchers pass the current Unity activity plus a callback name, which LoadPhoto sets to
    /// this GameObject's name.
    /// </summary>
    private static void _loadImageFromCamera(string callbackName)
    {
        using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject viewActivity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaClass cameraLauncher = new AndroidJavaClass("com.draletra.hairsalonme.plugins.CameraLauncher"))
        {
            cameraLauncher.CallStatic("LaunchCamera", viewActivity, callbackName);
        }
    }

    private static void _loadImageFromPhotoRoll(string callbackName)
    {
        using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject viewActivity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaClass photoPicker = new AndroidJavaClass("com.draletra.hairsalonme.plugins.PhotoPicker"))
        {
            photoPicker.CallStatic("PickPhoto", viewActivity, callbackName);
        }
    }

    private bool respondToTouch = false;
	void Awake() {
        // -1 means no source is chosen; Back then deselects both indicators, which also raises the
        // photo plane.
        SharedGameState.Instance.selectedCameraMode = -1;
		Back();
		
	}
	
	
	public void Back() {
		respondToTouch = false;
		photoRollButton.Select(false);
		cameraButton.Select(false);
	}
	
	public void DidGoToSelection() {
		respondToTouch = true;
	}
	
	void OnFingerDown(FingerEvent e) {
		if(!respondToTouch) {
			return;
		}
		// The camera button is tested first, so when both colliders are hit the camera wins.
		if(raycastHit(e.Position, cameraButton.gameObject)) {
			cameraButton.Select(true);
			photoRollButton.Select(false);
			PlayAnimationAndFadeOut();
		} else if(raycastHit(e.Position, photoRollButton.gameObject)) {
			photoRollButton.Select(true);
			cameraButton.Select(false);
			PlayAnimationAndFadeOut();
		}
	}
	
    private bool raycastHit(Vector3 position, GameObject g)
    {
        Ray ray = Camera.main.ScreenPointToRay(position);
        RaycastHit hit;

        if (g.collider.Raycast(ray, out hit, 100))
        {
            return true;
        }
        return false;
    }
	
	void PlayAnimationAndFadeOut() {
		backButton.SetActive(false);
		menuSceneController.acceptBackButton = false;
		cameraHolder.animation["ConfirmSelect"].speed = 1;
		cameraHolder.animation.Play("ConfirmSelect");
		// Touch stays blocked until the flow returns through DidCancelPhoto.
		respondToTouch = false;
		MenuSceneMusic.Instance.FadeOut();
		this.StartCoroutine(LoadPhoto());
	}


	IEnumerator LoadPhoto()
    {
		yield return new WaitForSeconds(1);
		FadeUtility.Singleton.StopAll();
        yield return StartCoroutine(FadeUtility.Singleton.FadeOut());
		// Mode 1 is the value stored by the indicator whose cameraMode is 1; any other value opens
		// the photo picker.
		if(SharedGameState.Instance.selectedCameraMode == 1) {
			_loadImageFromCamera(name);
		} else {
			_loadImageFromPhotoRoll(name);
		}
		
		
	}
	
	void DidCancelPhoto(string msg) {
		FadeUtility.Singleton.FadeInScene();
		MenuSceneMusic.Instance.FadeIn();
		// Sets the clip to run backward from its end, but it is only played after the delay in
		// EnableBackButton.
		cameraHolder.animation["ConfirmSelect"].speed = -1;
		cameraHolder.animation["ConfirmSelect"].normalizedTime = 1;
		StartCoroutine(EnableBackButton());
	}
	
	IEnumerator EnableBackButton() {
		yield return new WaitForSeconds(0.38f);
		photoRollButton.Select(false);
		cameraButton.Select(false);
		cameraHolder.animation.Play("ConfirmSelect");
		// The back button and touch stay off until the reversed animation has finished.
		while(cameraHolder.animation.IsPlaying("ConfirmSelect")) {
			yield return new WaitForEndOfFrame();
		}
		respondToTouch = true;
		backButton.SetActive(true);
		menuSceneController.acceptBackButton = true;
	}
	
	void DidSelectPhoto(string path) {
		step1.LoadFaceImage(path);
	}
}
