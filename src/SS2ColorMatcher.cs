/*
 * Samples two colors from a captured photo and paints them onto a mask mesh's vertices.
 * MatchColors copies the photo plane's render texture into a readable Texture2D. UpdateColors then
 * turns the default eye positions, plus the offsets stored in SharedGameState, into pixel
 * coordinates. It takes a clustered dominant color below each eye, writes both into the mask
 * mesh's vertex colors, stores them back in SharedGameState and shows the mask. MatchColors must
 * run before UpdateColors, since sampling reads mainTexture.
 */
using UnityEngine;
using System.Collections.Generic;

public class SS2ColorMatcher : MonoBehaviour {
	public GameObject photoPlane;
	public GameObject maskPlane;
	
	private Texture2D mainTexture;
	
	public void MatchColors()
	{
		// The cast requires photoPlane's main texture to be a RenderTexture, and ReadPixels reads
		// from RenderTexture.active, which is reset to null afterwards. The previous copy is
		// destroyed so that repeated calls don't pile up textures.
		RenderTexture renderTexture = (RenderTexture) photoPlane.renderer.material.mainTexture;
		int width = renderTexture.width;
		int height = renderTexture.height;
		RenderTexture.active = renderTexture;
		if (mainTexture != null)
			Destroy(mainTexture);
		mainTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
		mainTexture.ReadPixels(new Rect(0,0,width,height),0,0);
		mainTexture.Apply();
		RenderTexture.active= null;
		
		UpdateColors();
	}
	
	void UpdateColors() 
	{
		Mesh mesh = maskPlane.GetComponent<MeshFilter>().mesh;

		Color32[] colors = new Color32[mesh.vertexCount];
		int count = mesh.vertexCount;
		for (int i = 0; i < count; i++) colors[i] = Color.green;

		// Scale relative to a 512-pixel-wide base: a width of 1024 gives 2 and a width of 512
		// gives 1.
		int resolutionMultiplier = Mathf.RoundToInt(mainTexture.width / 512.0f);

		Vector2 mouthOffset = new Vector2(0.5f,0.34f);
		Vector2 leftEyeOffset = new Vector2(0.38f,0.55f);
		Vector2 rightEyeOffset = new Vector2(0.62f,0.55f);

		Vector2 adjustmentOffset = SharedGameState.Instance.offsetMouth;
		// The stored horizontal offset is applied mirrored before the position is converted to
		// pixels.
		adjustmentOffset.x *= -1.0f;
		mouthOffset += adjustmentOffset;
		mouthOffset *= 512.0f * resolutionMultiplier;

		adjustmentOffset = SharedGameState.Instance.offsetLeftEye;
		adjustmentOffset.x *= -1.0f;
		leftEyeOffset += adjustmentOffset;
		leftEyeOffset *= 512.0f * resolutionMultiplier;

		adjustmentOffset = SharedGameState.Instance.offsetRightEye;
		adjustmentOffset.x *= -1.0f;
		rightEyeOffset += adjustmentOffset;
		rightEyeOffset *= 512.0f * resolutionMultiplier;

		int size = 100;

		colors[6] = colors[4];
		colors[3] = colors[1];

		// Example at width 1024 with zero offsets: the left eye lands at (389, 563), so sampling
		// centers on (389, 443), 120 pixels lower.
		colors[8] = colorForPoint((int) leftEyeOffset.x, (int) leftEyeOffset.y - (60*resolutionMultiplier),false,size);
		colors[7] = colors[5] = colors[11] = colors[10];
		colors[15] = colors[18] = colors[19] = colors[14];

		colors[10] = colorForPoint((int) rightEyeOffset.x, (int) rightEyeOffset.y - (60*resolutionMultiplier),false,size);
		colors[0] = colors[2] = colors[9] = colors[8];
		colors[13] = colors[17] = colors[16] = colors[12];

		// These two lines decide the final colors. Indices 4-7, 10, 11, 14, 15, 18 and 19 take the
		// right-eye sample, and 0-3, 8, 9, 12, 13, 16 and 17 take the left-eye sample, so the mesh
		// needs at least 20 vertices.
		colors[4] = colors[5] = colors[7] = colors[6] =colors[11] = colors[10] = colors[15] = colors[14] = colors[19]= colors[18] = colors[10];
		colors[0] = colors[1] = colors[2] = colors[3] =colors[8] = colors[9] = colors[12] = colors[13] = colors[16] = colors[17] = colors[8];

		mesh.colors32 =colors;

		// leftRootColor receives the sample taken at rightEyeOffset, and rightRootColor the one
		// taken at leftEyeOffset.
		SharedGameState.Instance.leftRootColor = colors[10];
		SharedGameState.Instance.rightRootColor = colors[8];

		maskPlane.SetActive(true);
	}
	
	Color colorForPoint(int startx, int starty, bool horizontal, int length)
	{
		// Reads a square of side length centered on the point, taking every fourth pixel on each
		// axis. With length 100 that is 25 by 25, or 625 samples, and the method returns their
		// dominant cluster color.
		SSColorCluster cluster = new SSColorCluster();
		
		List<Color> pixels = new List<Color>();
		for (int y = starty-length/2; y < starty+length/2; y+=4)
		{
			for (int x = startx - length/2; x < startx+length/2; x+=4)
			{	
				pixels.Add(mainTexture.GetPixel(x,y));
			}
		}

		return cluster.processColors(pixels.ToArray());
	}
}
