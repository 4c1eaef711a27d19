/*
 * Tool button that opens an Android photo picker on touch-up and puts a chosen image on the
 * wallpaper. The picker is passed this object's name as its callback target. DidSelectPhoto takes
 * a file path, reads the file, decodes it into a texture and hands it to Wallpaper.SetTexture.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class PhotoRollButton : ToolButton {

	public GameObject backgroundMesh;
	public Wallpaper wallpaper;
	public GameObject loadingGUI;

	private static void _loadImageForPhotoRoll(string callbackName)
	{
		// Gets the current Android activity through the Unity player class, then calls a static
		// picker method with that activity and the callback object's name.
		AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "currentActivity" );
		AndroidJavaClass jClass = new AndroidJavaClass( "com.draletra.hairsalonme.plugins.PhotoPicker" );
		jClass.CallStatic("PickPhotoForPhotoRoll", jo, callbackName);
	}
	
	public override void TouchUp(bool selected)
	{
		_loadImageForPhotoRoll(gameObject.name);
	}
	
	private void DidSelectPhoto(string path)
	{
		LoadPhotoRollWaitFinished(path);
	}
	
	IEnumerator LoadPhotoRollWait(string path)
	{
		yield return new WaitForEndOfFrame();
		LoadPhotoRollWaitFinished(path);
	}
	
	private void LoadPhotoRollWaitFinished(string path)
  	{
		Debug.Log("XXX Current time before reading files is " + Time.time);
		byte[] bytes = File.ReadAllBytes(path);
		Debug.Log("XXX Current time after reading files is " + Time.time);

		// LoadImage resizes the texture to the decoded image, so the 256 x 256 size here is only a
		// starting value.
		Texture2D texture = new Texture2D(256, 256, TextureFormat.ETC_RGB4, true);
		texture.LoadImage(bytes);
		Debug.Log("XXX Current time after load Image is " + Time.time);

		// Wallpaper ignores this texture if a swap is already running.
		wallpaper.SetTexture(texture);
		Debug.Log("XXX Current time after set Texture is " + Time.time);
	}
	public override void TouchDown() {}

	public override bool AcceptTouch(Ray ray) {
		return base.AcceptTouch(ray);
	}

	public void DidCancelPhoto()
	{
	}
}
