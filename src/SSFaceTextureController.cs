/*
 * Captures what renderCamera draws into a readable texture, then derives vertex colors for
 * colorPlane from the indicator positions held by the SSFaceController on the same object. Start
 * schedules a capture at the end of the frame. A click marks the three indicator points in red,
 * samples short pixel lines near the mouth and eyes, and clusters each line into one color. It
 * writes the colors to the mesh, shows colorPlane, and then recaptures and moves from step2 to
 * step3. A click needs the first capture to have finished, since every step reads mainTexture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SSFaceTextureController : MonoBehaviour 
{
	public GameObject facePlane;
	public GameObject renderPlane;
	public Camera renderCamera;
	public GameObject colorPlane;
	
	private SSFaceController faceController;
	private Texture2D mainTexture;

	public GameObject step2;
	public GameObject step3;
		
	void Start ()
	{
		faceController = gameObject.GetComponent<SSFaceController>();
		UpdateTexture();
	}
	
	void UpdateTexture()
	{
		StartCoroutine("UpdateTextureRoutine");
	}
	
	void RenderTextureContents()
	{
		int width = renderCamera.targetTexture.width;
		int height = renderCamera.targetTexture.height;
		// RenderTexture.active must point at the camera's target for ReadPixels to work, and the
		// previous capture is destroyed before a new one replaces it.
		RenderTexture.active = renderCamera.targetTexture;
		if (mainTexture != null)
			Destroy(mainTexture);
		mainTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
		mainTexture.ReadPixels(new Rect(0,0,width,height),0,0);
		mainTexture.Apply();
		renderPlane.renderer.material.mainTexture = mainTexture;
	}
	
	IEnumerator UpdateTextureRoutine()
	{
		yield return new WaitForEndOfFrame();
		RenderTextureContents();
	}
	
	/// <summary>
	/// Recapturing destroys the texture that carries the red marks and replaces it with a fresh
	/// copy of the camera's target.
	/// </summary>
	IEnumerator UpdateTextureAndContinue()
	{
		yield return new WaitForEndOfFrame();
		RenderTextureContents();
		step2.SetActive(false);
		step3.SetActive(true);
	}

	void OnClick()
	{
		UpdateColors();
	}
	
	void MarkFaceFeature(Vector3 position)
	{
		// Indicator positions are centered, so adding 256 moves 0 to pixel 256; each mark is three
		// pixels wide.
		position.x += 256;
		position.y += 256;
		mainTexture.SetPixel((int) position.x,(int)position.y, Color.red);
		mainTexture.SetPixel((int) position.x- 1,(int)position.y, Color.red);
		mainTexture.SetPixel((int) position.x+ 1,(int)position.y, Color.red);
	}
	
	void UpdateColors()
	{
		MarkFaceFeature(faceController.leftEyeIndicator.transform.localPosition);
		MarkFaceFeature(faceController.rightEyeIndicator.transform.localPosition);
		MarkFaceFeature(faceController.mouthIndicator.transform.localPosition);
		mainTexture.Apply();
		
		// sharedMesh is written, so the colors land on the mesh used by every renderer that shares
		// it.
		Mesh mesh = colorPlane.GetComponent<MeshFilter>().sharedMesh;
		Color32[] colors = new Color32[mesh.vertexCount];
		int count = mesh.vertexCount;
		Debug.Log(count);
		for (int i = 0; i < count; i++) colors[i] = Color.green;
		
		int pixelOffset = 256;
		float pixelMultiplier = 1.0f;

		Vector3 mouthOffset = faceController.mouthIndicator.transform.localPosition - faceController.mouthStartPosition;
		Vector3 leftEyeOffset = faceController.leftEyeIndicator.transform.localPosition - faceController.leftEyeStartPosition;
		Vector3 rightEyeOffset = faceController.rightEyeIndicator.transform.localPosition - faceController.rightEyeStartPosition;
		
		// With no mouth movement, this samples x = 196 over y 180 to 209, and the index 4 sample
		// uses x = 316.
		colors[1] = colorForPoint((int)(pixelOffset - 60* pixelMultiplier + mouthOffset.x), (int) (180*pixelMultiplier + mouthOffset.y),false,30);
		colors[2] = colors[3] = colors[0] = colors[1];
		
		colors[4] = colorForPoint((int)(pixelOffset + 60* pixelMultiplier + mouthOffset.x), (int) (180*pixelMultiplier + mouthOffset.y),false,30);
		colors[5] = colors[6] = colors[7] = colors[4];
		
		// Eye samples run horizontally. Unmoved, the left one covers x 186 to 215 and the right
		// one x 296 to 325, both at y = 280.
		colors[8] = colorForPoint((int)(pixelOffset - 70*pixelMultiplier+ leftEyeOffset.x),(int) (280*pixelMultiplier + leftEyeOffset.y),true,30);
		colors[9] = colors[8];
		
		colors[10] = colorForPoint((int)(pixelOffset + 40*pixelMultiplier + rightEyeOffset.x),(int) (280*pixelMultiplier + rightEyeOffset.y),true,30);
		colors[11] = colors[10];
		
		// Index 15 is set here and overwritten by the right side's sample below.
		colors[14] = colorForPoint((int)(pixelOffset + 40*pixelMultiplier + rightEyeOffset.x),(int) (360*pixelMultiplier + rightEyeOffset.y),true,30);
		colors[15] = colors[19] = colors[18] = colors[14];
		
		colors[12] = colorForPoint((int)(pixelOffset - 70*pixelMultiplier + leftEyeOffset.x),(int) (360*pixelMultiplier + leftEyeOffset.y),true,30);
		colors[13] = colors[16] = colors[17] = colors[12];
		
		colors[15] = colorForPoint((int)(pixelOffset + 110*pixelMultiplier+ rightEyeOffset.x),(int) (300*pixelMultiplier + rightEyeOffset.y),false,30);
		// These side samples overwrite indices 11 and 9 set above, and the mesh needs at least 20
		// vertices.
		colors[11] = colors[15];
		
		colors[13] = colorForPoint((int)(pixelOffset - 110*pixelMultiplier+ leftEyeOffset.x),(int) (300*pixelMultiplier + leftEyeOffset.y),false,30);
		colors[9] = colors[13];
		
		mesh.colors32 =colors;
		colorPlane.SetActive(true);
		StartCoroutine(UpdateTextureAndContinue());
	}
	
	Color colorForPoint(int startx, int starty, bool horizontal, int length)
	{
		SSColorCluster cluster = new SSColorCluster();
		
		List<Color> pixels = new List<Color>();
		if (horizontal)
		{
			// Each sampled pixel is painted red, so a later line crossing an earlier one reads red
			// there; Apply uploads the marks.
			for (int x = startx; x < startx + length; x++)
			{
				pixels.Add(mainTexture.GetPixel(x,starty));
				mainTexture.SetPixel(x,starty,Color.red);
			}
		}
		else
		{
			for (int y = starty; y < starty+length; y++)
			{
				pixels.Add(mainTexture.GetPixel(startx,y));
				mainTexture.SetPixel(startx,y,Color.red);
			}
		}
		
		mainTexture.Apply();
		return cluster.processColors(pixels.ToArray());
	}
}
