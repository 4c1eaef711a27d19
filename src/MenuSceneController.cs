/*
 * Drives the title menu: the play button animates the camera to the photo-source selection screen,
 * and Back or the Android back key reverses that. If the native side reports that the menu was
 * already shown, Awake jumps straight to the selection screen; otherwise it schedules the news
 * view, registers three toggle settings and counts launches. acceptBackButton gates the back key.
 * Play and Back switch it off, as does MenuSceneCameraSelection while a photo loads, and
 * coroutines that wait for the camera animation switch it back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuSceneController : MonoBehaviour, ColliderButtonInterface
{
    public ColliderButton playButton;
    
	public GameObject cameraHolder;
	
	public GameObject backButton;
    public GameObject forParentsButton;
    public GameObject character;
	public MenuSceneCameraSelection cameraSelection;
    public AudioSource playButtonSound;
    public AudioSource backButtonSound;
	
	
	
	public bool acceptBackButton = false;

	private bool onSelectCameraScreen = false;
	
	/// <summary>
	/// Cleared when Awake skips the menu, so Start hides the settings button instead of showing it.
	/// </summary>
	private bool renderSettingsButtonAfterAwake = true;
    void Awake()
    {
		TBNativeBinding.LoadViews();
        backButton.SetActive(false);

        SharedGameState.Instance.selectedCameraMode = -1;
        DeviceHelper.SetTargetFrameRate();
		cameraSelection.menuSceneController = this;

        using (var pluginClass = new AndroidJavaClass("com.draletra.hairsalonme.plugins.TBNativeBinding"))
        {
            // Taken from a static field of the Java plugin class.
            SharedGameState.Instance.didShowMenu = pluginClass.GetStatic<bool>("didShowMenu");
        }
        if (SharedGameState.Instance.didShowMenu)
        {
			GoInstantly();
			renderSettingsButtonAfterAwake = false;
        }
        else
        {
            StartCoroutine(ShowTelvelixNews());
            acceptBackButton = true;
            
            AndroidSettings.ToggleSetting forParentsSetting = new AndroidSettings.ToggleSetting("For Parents", true);
            AndroidSettings.RegisterSetting(forParentsSetting);
            AndroidSettings.ToggleSetting photoBoothSetting = new AndroidSettings.ToggleSetting("Salon Photo Booth", true);
            AndroidSettings.RegisterSetting(photoBoothSetting);
            AndroidSettings.ToggleSetting cameraPhotosSetting = new AndroidSettings.ToggleSetting("Photos from camera", true);
            AndroidSettings.RegisterSetting(cameraPhotosSetting);

            // The tracked count is the value before this launch: the first launch reports 0 and
            // stores 1.
            int count = PlayerPrefs.GetInt("NumberOfLaunches", 0);

            IDictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("count", count);

            TBGrowTool.TrackEvent("App Started", parameters);

            PlayerPrefs.SetInt("NumberOfLaunches", ++count);
            PlayerPrefs.Save();
                 
        }
    }

	void Start()
	{
		if (renderSettingsButtonAfterAwake) {
			SettingsButton.sharedInstance.FadeIn (0f, 0f);
		} else {
			SettingsButton.sharedInstance.FadeOut (0f, 0f);
		}
	}

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("acceptBackButton = " + acceptBackButton);
            if (Input.GetKeyUp(KeyCode.Escape) && acceptBackButton)//Android back button pressed
            {
                // Back key order: leave the selection screen if the back button is shown, else
                // close the parental lock if it is visible, else quit the app.
                if (backButton.activeSelf) 
                {
                    Debug.Log("Back()!");
                    Back();
                }
                else if (ParentalLock.visible)
                {
                         ParentalLock.HideLock();
                }
				else 
				{
                    Application.Quit();
				}
                
                return;
            }
        }
    }

  

    IEnumerator ShowTelvelixNews()
    {
        yield return new WaitForSeconds(1f);
        // Skipped if the player pressed play within the one-second delay.
        if (!onSelectCameraScreen)
        {
            TBNativeBinding.ShowTelvelixNews();
            TBNativeBinding.CanPresentRatingRequestToUser();
        }
    }

    void OnDestroy()
    {
        TBNativeBinding.UnloadViews();
    }

    /// <summary>
    /// Only the play button is handled; other ColliderButtons that report here are ignored.
    /// </summary>
    public void ButtonWasPressed(ColliderButton button)
    {
        if (button == playButton)
        {
			SettingsButton.sharedInstance.FadeOut (0f, 0f);
			TBNativeBinding.HideTelvelixNews();
			Play();
			onSelectCameraScreen = true; 
        } 
		       
    }
    
    public void ShowForParents()
    {
        Debug.Log("for parents");
		using (var pluginClass = new AndroidJavaClass("com.draletra.hairsalonme.plugins.TBNativeBinding"))
        {
			object[] args = new object[0];
            // The Java call fills a static languageCode field, which is read right after and added
            // as the lang query parameter of the page opened behind the parental lock.
            pluginClass.CallStatic("nativeReadLangCode", args);
            string langcode = pluginClass.GetStatic<string>("languageCode");
            string host = "http://apps.example/for-parents-hair-salon-me-android/?in_app=true&lang=" + langcode;
            TBNativeBinding.ShowForParents(host);
        
        }
        
    }

    public void Back()
    {
        onSelectCameraScreen = false; 
        backButtonSound.Play();
		// Runs the forward transition in reverse from its last frame, back to the menu.
		cameraHolder.animation["PlayToSelect"].speed = -1;
		cameraHolder.animation["PlayToSelect"].normalizedTime = 1;
		cameraHolder.animation.Play("PlayToSelect");
		backButton.SetActive(false);
		acceptBackButton = false;
		cameraSelection.Back();
        SharedGameState.Instance.selectedCameraMode = -1;
		StartCoroutine(waitForBackAnimation());
		StartCoroutine(PopDownCharacter());
	}
	
	IEnumerator waitForBackAnimation() {
		// The buttons, back input, settings button and news view return only once the reverse
		// animation ends.
		while(cameraHolder.animation.IsPlaying("PlayToSelect")) {
			yield return new WaitForEndOfFrame();
		}
		playButton.gameObject.SetActive(true);
		acceptBackButton = true;
        forParentsButton.gameObject.SetActive(true);
		SettingsButton.sharedInstance.FadeIn(0f,0f);
        TBNativeBinding.ShowTelvelixNews();
	}
	
    void Play()
    {
		Debug.Log ("Play!");
        playButtonSound.Play();
        playButton.gameObject.SetActive(false);
        forParentsButton.gameObject.SetActive(false);
		cameraHolder.animation["PlayToSelect"].speed = 1;
		cameraHolder.animation.Play("PlayToSelect");
		acceptBackButton = false;
		Debug.Log ("acceptBackButton = false;");
		TBNativeBinding.HideTelvelixNews();
		StartCoroutine(waitForPlayAnimation());
		StartCoroutine(PopUpCharacter());
    }
    
    private void GoInstantly() {
        // normalizedTime 1 starts both clips on their last frame, so the selection screen appears
        // with no visible transition.
        cameraHolder.animation["PlayToSelect"].normalizedTime = 1;
		cameraHolder.animation.Play("PlayToSelect");	
        playButton.gameObject.SetActive(false);
        forParentsButton.gameObject.SetActive(false);
        character.animation["Popup"].normalizedTime = 1;
		character.animation.Play("Popup");
		backButton.SetActive(true);
		acceptBackButton = true;
		cameraSelection.DidGoToSelection();
    }
	
	IEnumerator waitForPlayAnimation() {
		while(cameraHolder.animation.IsPlaying("PlayToSelect")) {
			yield return new WaitForEndOfFrame();
		}
		// The back button and selection touches turn on only after the camera reaches the
		// selection screen.
		backButton.SetActive(true);
		acceptBackButton = true;
		cameraSelection.DidGoToSelection();
	}
	
    IEnumerator PopUpCharacter()
    {
        // The character pops up 0.5 s into the play transition and pops down 0.25 s into the back
        // transition.
        yield return new WaitForSeconds(0.5f);
        character.animation.Play("Popup");
	}
	IEnumerator PopDownCharacter()
    {
        yield return new WaitForSeconds(0.25f);
        character.animation.Play("Popdown");
	}
}
