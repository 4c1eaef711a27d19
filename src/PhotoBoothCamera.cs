/*
 * Takes a photo-booth snapshot by rendering an offscreen camera into a square texture, blending a
 * logo into its bottom-right corner, optionally saving it, and showing it on a plane behind a
 * fade. TakePhoto toggles between two coroutines: the first call runs SavePhoto, and the next runs
 * DestroyPhoto to hide and free the photo. isAnimating blocks TakePhoto while the photo is
 * leaving. acceptTouch is cleared while either sequence runs, so other code can read it. The logo
 * pixels are read once in Start and reused for each shot.
 */
using UnityEngine;
using System.Collections;

public class PhotoBoothCamera : MonoBehaviour
{
	public Camera screenshotCamera;
	public GameObject fadePlane;
	public GameObject photoObject;
	public GameObject photoPlane;
	private GameObject currentPhoto;
	private bool isAnimating = false;
	public bool takingPhoto = false;
	private bool fading = false;
	public bool acceptTouch = true;
	private Texture2D saveTexture;
	private Color[] logoColors;
	private int logoWidth;
	private int logoHeight;

	void Start()
	{
		screenshotCamera.enabled = false;
		fadePlane.SetActive(false);
		Texture2D logoTexture;
		// Older devices load a separate low-resolution logo.
		if (DeviceHelper.IsOldDevice())
		{
			logoTexture = (Texture2D)Texture2D.Instantiate(Resources.Load("PhotoboothLogo-low", typeof(Texture2D)));
		}
		else
		{
			logoTexture = (Texture2D)Texture2D.Instantiate(Resources.Load("PhotoboothLogo", typeof(Texture2D)));
		}
		// GetPixels returns rows from the bottom up, left to right, so TakeSnapshot can index this
		// flat array as j * logoWidth + i.
		logoColors = logoTexture.GetPixels();
		logoWidth = logoTexture.width;
		logoHeight = logoTexture.height;
	}
	
	public void TakePhoto()
	{
		if (isAnimating)
			return;
		
		// Stopping coroutines first cancels any save or fade still running before the next
		// sequence starts.
		StopAllCoroutines();
		
		if (takingPhoto == false)
		{
			takingPhoto = true;
			StartCoroutine(SavePhoto());
		}
		else
		{
			StartCoroutine(DestroyPhoto());
		}
	}
	
	IEnumerator SavePhoto()
	{	
		// The photo is 1024 x 1024, or 512 x 512 on old devices, and the render target has a
		// 24-bit depth buffer.
		int width = 1024;
		if (DeviceHelper.IsOldDevice())
			width = 512;
		screenshotCamera.targetTexture = new RenderTexture(width, width, 24);
		takingPhoto = true;
		acceptTouch = false;
		
		fadePlane.SetActive(true);
		fadePlane.renderer.material.color = Color.white;
		fadePlane.renderer.material.SetFloat("_Alpha", 1);
		GSOKButton.Instance.Hide();
		
		// The end-of-frame waits space the steps a frame apart: the white flash shows first, then
		// the reaction animation starts, and the shot is taken a frame after that.
		yield return new WaitForEndOfFrame();
		
		AnimationController.Singleton.PlayPhotoReaction();
		
		yield return new WaitForEndOfFrame();
		
		TakeSnapshot();
		
		yield return new WaitForEndOfFrame();
		AnimationController.Singleton.Idle();
		
		yield return new WaitForSeconds(0.3f);
		// Fades the flash plane from white to half-transparent black over 2 seconds; touch is
		// re-enabled only after the fade ends.
		yield return StartCoroutine(FadeToColor(new Color(0, 0, 0, 0.5f), 2));
		
		acceptTouch = true;
	}
	
	private void TakeSnapshot()
	{
		// Render is called by hand because the camera is disabled in Start.
		screenshotCamera.Render();
		SoundManager.Instance.PlayClip("camera_action");
		
		photoObject.SetActive(true);

		RenderTexture renderTexture = screenshotCamera.targetTexture;
		// ReadPixels reads from the active render texture, so it is set for the read and cleared
		// afterwards.
		RenderTexture.active = renderTexture;
		// The previous photo texture is destroyed before a new one is created.
		if (saveTexture)
		{
			Texture2D.Destroy(saveTexture);
			saveTexture = null;
		}
		saveTexture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
		saveTexture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
		RenderTexture.active = null;
		// left and bottom are the x and y of the logo's lower-left pixel, 20 px in from the
		// bottom-right corner. On a 1024 photo with a 200-wide logo, x starts at 804. The logo
		// must fit inside the photo with that margin.
		int left = saveTexture.width - logoWidth - 20;
		int bottom = 20;
		for (int i = 0; i < logoWidth; i++)
		{
			for (int j = 0; j < logoHeight; j++)
			{
				Color logoColor = logoColors[j * logoWidth + i];
				Color savedColor = saveTexture.GetPixel(left + i, bottom + j);
				// Alpha blend: the logo colour is weighted by its alpha and the photo pixel by the
				// remainder, so a logo alpha of 0.25 gives 25% logo and 75% photo.
				saveTexture.SetPixel(left + i, bottom + j, (logoColor * logoColor.a) + savedColor * (1 - logoColor.a));
			}
		}
		// Apply uploads the edited pixels, so the plane shows the photo with the logo.
		saveTexture.Apply();

		// Saving is on by default: a missing key reads as 1, and any other stored value turns it
		// off.
		int savePhotos = PlayerPrefs.GetInt("Salon Photo Booth", 1);
		if (savePhotos == 1)
		{
			Screenshot.SaveScreenshot(saveTexture);
		}

		photoPlane.renderer.material.mainTexture = saveTexture;
		photoObject.animation.Play("PhotoEnter");
		// The target is detached so that the next SavePhoto can assign a fresh render texture.
		screenshotCamera.targetTexture = null;

		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Lerps the fade plane from its current colour to target, with t advancing by deltaTime /
	/// duration each frame, so a duration of 2 takes about 2 seconds. fading lets DestroyPhoto wait
	/// for the fade to end.
	/// </summary>
	IEnumerator FadeToColor(Color target, float duration)
	{
		fading = true;
		Color original = fadePlane.renderer.material.color;
		float t = 0;
		while (t < 1)
		{
			fadePlane.renderer.material.color = Color.Lerp(original, target, t);
			t += Time.deltaTime / duration;	
			yield return new WaitForEndOfFrame();
		}
		fading = false;
	}
	
	IEnumerator DestroyPhoto()
	{
		// Resets the shared current tool to NoTool as the photo is dismissed.
		SharedGameState.Instance.currentTool = SalonTool.NoTool;
		
		isAnimating = true;
		acceptTouch = false;
		takingPhoto = false;
		
		yield return new WaitForEndOfFrame();
		
		photoObject.animation.Play("PhotoExit");
		StartCoroutine(FadeToColor(Color.clear, 1));
		
		// Waits until both the exit animation and the fade to clear have finished before freeing
		// the texture and hiding the photo.
		while (photoObject.animation.IsPlaying("PhotoExit") || fading)
			yield return new WaitForEndOfFrame();
		
		Texture2D.Destroy(saveTexture);
		saveTexture = null;
		
		photoObject.SetActive(false);
		isAnimating = false;
		acceptTouch = true;
		fadePlane.SetActive(false);
		
		GSOKButton.Instance.Show();
	}
}
