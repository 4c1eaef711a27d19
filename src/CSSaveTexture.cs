/*
 * Finishes the face setup: it turns marker moves into offsets in shared game state, colours the
 * hood from the photo, renders the face area through a square camera into a 512 by 512 PNG, stores
 * that file's path and loads the game scene. Start must have recorded the marker start positions,
 * since every offset is measured from them.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class CSSaveTexture : MonoBehaviour {

	public Camera cameraForScreenshot;
	
	public GameObject buttons;
	public GameObject indicators;
	public GameObject facePhoto;
	public GameObject uiRoot;
	

	public CSFaceController faceController;
	public GameObject leftEye;
	public GameObject rightEye;
	public GameObject mouth;

	public GameObject hood;

	public Vector3 leftEyeStartPosition;
	public Vector3 rightEyeStartPosition;
	public Vector3 mouthStartPosition;

	// Use this for initialization
	void Start () {
		leftEyeStartPosition = leftEye.transform.localPosition;
		rightEyeStartPosition = rightEye.transform.localPosition;
		mouthStartPosition = mouth.transform.localPosition;
	}

	void SaveValues(){
		float scaleFit = 1f/1024f;
		// Marker movement is scaled by 1.145/1024, so an eye moved 100 units becomes an offset of
		// about 0.112; z is then zeroed.
		scaleFit *= 1.145f;
		
		SharedGameState.Instance.offsetLeftEye = scaleFit * (leftEye.transform.localPosition - leftEyeStartPosition);
		SharedGameState.Instance.offsetRightEye = scaleFit * (rightEye.transform.localPosition - rightEyeStartPosition);
		SharedGameState.Instance.offsetMouth = scaleFit * (mouth.transform.localPosition - mouthStartPosition);
		
		SharedGameState.Instance.offsetLeftEye.z = 0f;
		SharedGameState.Instance.offsetRightEye.z = 0f;
		SharedGameState.Instance.offsetMouth.z = 0f;
	}

	public void TakeScreenshot(){
		StartCoroutine(ScreenshotRoutine());
	}
	IEnumerator ScreenshotRoutine(){

		cameraForScreenshot.aspect = 1f;
		SaveValues();

		Debug.Log("Taking screenshot");

		cameraForScreenshot.enabled = true;
		
		
		cameraForScreenshot.orthographicSize = 1f;
		yield return new WaitForEndOfFrame();

		//get ortsize for face:
		Debug.Log("Screen width: " + Screen.width);
		float centerX = Screen.width / 2;
		float centerY = Screen.height / 2;
		int w = (int)( 256f * SharedGameState.Instance.scale ) ;
		Vector2 top = cameraForScreenshot.ScreenToViewportPoint(new Vector3(centerX, centerY + w, 5f));
		Vector2 bottom = cameraForScreenshot.ScreenToViewportPoint(new Vector3(centerX , centerY - w, 5f));
		// The span of 256 scaled pixels above and below the screen centre is measured in viewport
		// units and the orthographic size shrunk to fit it: for a full-screen camera 768 pixels
		// high at scale 1, that span is 512/768 of the view, giving about 0.667.
		float dist = top.y - bottom.y;
		cameraForScreenshot.orthographicSize *= dist;

		
		// Indicators and buttons are hidden so they are left out of the picture.
		indicators.SetActive(false);
		buttons.SetActive(false);

 /*		HEAD MESH		*/

		hood.SetActive(true);

		yield return new WaitForEndOfFrame();
		// Raw marker moves are passed here; the face controller applies its own scaling.
		faceController.UpdateHoodColor(leftEye.transform.localPosition - leftEyeStartPosition, rightEye.transform.localPosition - rightEyeStartPosition);

		int imgWidth = 512;

		cameraForScreenshot.enabled = true;
		yield return new WaitForEndOfFrame();

		string path = Application.persistentDataPath + "/hej.png";
		
		RenderTexture renderTexture = new RenderTexture( imgWidth, imgWidth, 32, RenderTextureFormat.ARGB32);
		cameraForScreenshot.targetTexture = renderTexture;
		cameraForScreenshot.Render();
		RenderTexture.active = renderTexture;
		
		int width = renderTexture.width;
		int height = renderTexture.height;
		
		Texture2D texture = new Texture2D( width, height, TextureFormat.RGB24, false);
		// ReadPixels copies from the active render texture, so it must come after that texture is
		// made active.
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		byte[] data = texture.EncodeToPNG();
		File.WriteAllBytes(path, data);
		
		
		RenderTexture.active = null;
		Destroy (renderTexture);
		cameraForScreenshot.targetTexture = null;
		
		
		indicators.SetActive(true);
		buttons.SetActive(true);
		
		SharedGameState.Instance.currentTexturePath = path;
		cameraForScreenshot.orthographicSize = 1f;
		cameraForScreenshot.enabled = false;

		Application.LoadLevel("GameScene");

	}
	
}
