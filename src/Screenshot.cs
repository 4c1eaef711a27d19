using UnityEngine;
using System.IO;
using System;


public class Screenshot : MonoBehaviour
{
	public static void SaveScreenshot(Texture2D texture)
	{
		Debug.Log("SaveScreenshot with Texture2D");
		DateTime date = DateTime.Now;
        string filename = date.Year + "-" + date.Month + "-" + date.Day + "-" + date.Hour + "-" + date.Minute + "-" + date.Second + "-" + date.Millisecond;

        string iconPath = Application.persistentDataPath + "/photo" + filename + ".png";
        Debug.Log("Storing photo: " + iconPath);

        // encode the given image as a PNG
        byte[] bytes = texture.EncodeToPNG();

        File.WriteAllBytes(iconPath, bytes);

		#if UNITY_ANDROID && !UNITY_EDITOR
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaClass androidGalleryPlugin = new AndroidJavaClass("com.draletra.plugin.AndroidGallery");
		androidGalleryPlugin.CallStatic("SavePhoto",
			currentActivity,
			iconPath, // photoUri
			"screen_shot_",
			"Hair Salon Me");
		#endif
	}

	public static void SaveScreenshot(RenderTexture renderTexture)
	{
		DateTime date = DateTime.Now;
        string filename = date.Year + "-" + date.Month + "-" + date.Day + "-" + date.Hour + "-" + date.Minute + "-" + date.Second + "-" + date.Millisecond;

        string iconPath = Application.persistentDataPath + "/photo" + filename + ".png";
        Debug.Log("Storing photo: " + iconPath);

        RenderTexture.active = renderTexture;
        int width = renderTexture.width;
        int height = renderTexture.height;

        Texture2D cameraImage = new Texture2D(width, height, TextureFormat.ARGB32, false);
        cameraImage.ReadPixels(new Rect(0, 0, width, height), 0, 0);

        // encode the taken image as a PNG
        byte[] bytes = cameraImage.EncodeToPNG();
        Destroy(cameraImage);

        File.WriteAllBytes(iconPath, bytes);

		#if UNITY_ANDROID && !UNITY_EDITOR
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaClass androidGalleryPlugin = new AndroidJavaClass("com.draletra.plugin.AndroidGallery");
		androidGalleryPlugin.CallStatic("SavePhoto",
			currentActivity,
			iconPath, // photoUri
			"screen_shot_",
			"Hair Salon Me");
		#endif
		
	}
	
	static AndroidJavaObject i;
    static AndroidJavaObject currentActivity;
	
	public static void Capture()
    {
    }
    
}
