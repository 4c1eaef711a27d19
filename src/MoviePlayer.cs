/*
 * On Awake, picks one of three intro movie files, plays it full screen so that a tap cancels it,
 * then loads StartScene. The device manufacturer and model are read through the Android Build
 * class, so this path needs the Android Java bridge.
 */
using UnityEngine;
using System.Collections;

public class MoviePlayer : MonoBehaviour {
	void Awake() {
		StartCoroutine(PlayIntroMovie());
	}

	IEnumerator PlayIntroMovie() {
		string clipName = "IntroMovieLow.mp4";

        string MANUFACTURER = string.Empty;
        string MODEL = string.Empty;

        AndroidJavaClass buildClass = new AndroidJavaClass("android.os.Build");
        MANUFACTURER = buildClass.GetStatic<string>("MANUFACTURER");
        MODEL = buildClass.GetStatic<string>("MODEL");

        Debug.Log("Intro - MANUFACTURER = " + MANUFACTURER);
        Debug.Log("Intro - MODEL = " + MODEL);

        // HOT FIX FOR KINDLE
        // Kindle Fire, sometimes won't play video (black screen), typically for the first run
        // Simulate a rotation. 
        if(MANUFACTURER == "Amazon" && (MODEL.StartsWith("KF") || MODEL == "Kindle Fire"))
        {
            Debug.Log("Intro - Simulate a rotation before playing intro");
            // Switching to upside-down and back forces an orientation change; matching devices
            // keep the low-resolution clip.
            Screen.orientation = ScreenOrientation.PortraitUpsideDown;
            Screen.orientation = ScreenOrientation.Portrait;
            clipName = "IntroMovieLow.mp4";
        }
        else
        {
            // wait a bit for screen dpi property to get a correct value
            yield return new WaitForSeconds(0.1f);
            Debug.Log("Intro - Device model = " + SystemInfo.deviceModel);
            Debug.Log("Intro - Screen.dpi = " + Screen.dpi);

            // 320 dpi or more uses the high clip, 240 up to under 320 uses the mid clip, and
            // anything lower keeps the low default; a 280 dpi screen gets IntroMovieMid.
            if (Screen.dpi >= 320f)
            {
                clipName = "IntroMovieHigh.mp4";
            }
            else if (Screen.dpi >= 240f)
            {
                clipName = "IntroMovieMid.mp4";
            }
        }

        Debug.Log("Intro - Clip name = " + clipName);
		Handheld.PlayFullScreenMovie(clipName, Color.white, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);

		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel("StartScene");
	}
}
