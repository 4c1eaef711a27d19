/*
 * Runs the face-photo setup screen: loads a photo or placeholder into a centred texture widget,
 * lets the user drag marker objects and zoom the photo, and colours the hood mesh with skin tones
 * sampled from the photo. Touch positions are converted to centred UI units before marker
 * hit-testing and dragging. UpdateHoodColor needs a loaded mainTexture, so one of the Load methods
 * must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CSFaceController : MonoBehaviour {
	
	public GameObject facePhoto;
	
	public GameObject[] pickers;
	
	public GameObject hood;
	
	public GameObject step1GUI;
	public GameObject step2GUI;
	
	public GameObject faceHolder;
	
	Vector2 lastPosition;
	
	GameObject draggedGameObject;
	
	GameObject textureHolder;

	Texture2D mainTexture;
	// Use this for initialization
	void Start () {
		
		UITexture texture = NGUITools.AddWidget<UITexture>(facePhoto);
		texture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		texture.transform.localScale = new Vector3(360f,360f,1f);
		texture.transform.localPosition = new Vector3(0f,27f,1f);

		textureHolder = texture.gameObject;

		faceHolder.SetActive(false);

	}
	
	void AddHood(){
		UITexture texture = NGUITools.AddWidget<UITexture>(hood);
		texture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		texture.transform.localScale = new Vector3(512f,512f,1f);
		texture.transform.localPosition = Vector3.zero;
		texture.material.mainTexture = (Texture2D) Texture2D.Instantiate(Resources.Load("Textures/head_mask",typeof(Texture2D)));
		hood.SetActive(false);
	}

	void GoToStep2(){
		step1GUI.SetActive(false);
		step2GUI.SetActive(true);
		faceHolder.SetActive(true);
	}


	public void LoadFaceImage(string path){
		GoToStep2();
		byte[] data = File.ReadAllBytes(path);
		// LoadImage resizes the texture to the decoded image, so the 1024 by 1024 size is only a
		// starting value.
		Texture2D texture = new Texture2D(1024,1024, TextureFormat.RGB24, true);
		texture.LoadImage(data);
		textureHolder.GetComponent<UITexture>().material.mainTexture = texture;
		mainTexture = texture;
		
	}

	public void LoadPlaceHolderImage(){

		GoToStep2();
		mainTexture = (Texture2D) Texture2D.Instantiate(Resources.Load("Faces/Face-2",typeof(Texture2D)));
		textureHolder.GetComponent<UITexture>().material.mainTexture = mainTexture;
	}
	
	Vector2 adjustPosition(Vector2 position){
		// Moves the origin to the screen centre and divides out the UI scale: on a 1024 by 768
		// screen with scale 2, a touch at (612, 384) becomes (50, 0).
		return (position - new Vector2(Screen.width * 0.5f, Screen.height * 0.5f))/SharedGameState.Instance.scale;
	}
	
	public void FingerDown (Vector2 position, int fingerIndex) {
		position = adjustPosition(position);
		lastPosition = position;
		float distance = float.MaxValue;

		GameObject dragObject = null;

		foreach(GameObject g in pickers){
			float d = Vector2.Distance(g.transform.localPosition,position);
			if(d<distance){
				dragObject = g;
				distance = d;
			}
		}

		// The closest marker is taken only if within 50 units; otherwise no drag starts.
		if(distance < 50){
			draggedGameObject = dragObject;
		}
	}
	public void FingerUp (Vector2 position, int fingerIndex) {
		draggedGameObject = null;
	}

	public void FingerMove (Vector2 position, int fingerIndex) {
		if(draggedGameObject == null)
			return;
		position = adjustPosition(position);
		Vector2 diff = position - lastPosition;
		draggedGameObject.transform.localPosition += new Vector3(diff.x,diff.y,0);
		lastPosition = position;
	}

	public void ZoomFace(ZoomDirection zoomDirection){
		Vector3 scale = textureHolder.transform.localScale;
		Vector3 defaultScaleStep = new Vector3(10f,10f,0f);

		if(zoomDirection == ZoomDirection.ZoomIn){
			scale += defaultScaleStep;
		}
		else{
			scale -= defaultScaleStep;
		}

		textureHolder.transform.localScale = scale;
	}

	Color SampleStripColor(int vertexIndex, int startx, int starty, bool horizontal){

		
		// A fresh clustering component is attached for each strip, replacing any earlier one.
		CSKmeansCluster kmeans = this.gameObject.GetComponent<CSKmeansCluster>();
		if(kmeans){
			Object.Destroy(kmeans);
		}
		kmeans = this.gameObject.AddComponent<CSKmeansCluster>();
		List<Color> pixelArray = new List<Color>();
		
		// Exactly one of these loops runs: 90 pixels to the right of the start, or 90 upward.
		for(int i=0; horizontal && i < 90 ; ++i)
		{	
			pixelArray.Add(mainTexture.GetPixel(startx + i, starty));
		}

		for(int i=0; !horizontal && i < 90 ; ++i)
		{	
			pixelArray.Add(mainTexture.GetPixel(startx, starty + i));
		}

		mainTexture.Apply();
		return kmeans.processColors(pixelArray.ToArray());

	}

	public void UpdateHoodColor(Vector3 leftEyeOffset, Vector3 rightEyeOffset){
		hood.SetActive(true);
		Mesh mesh = hood.GetComponent<MeshFilter>().sharedMesh;
		Color32[] colors = new Color32[mesh.vertexCount];

		int vertices = mesh.vertexCount;

		Debug.Log("Coutn: " + vertices);

		int horMid =  mainTexture.width/2;
		int verMid = mainTexture.height/2;
		// Coordinates are written for a 512-pixel-wide photo and scaled: at width 1024, scale is 2
		// and the first strip starts at x = 512 - 180 = 332, y = 200.
		float scale = mainTexture.width/512f;
		
		// Eye marker offsets, enlarged by 1.4 and the texture scale, move the eye and cheek strips
		// up or down to follow the eyes.
		rightEyeOffset *= 1.4f;
		leftEyeOffset *= 1.4f;

		colors[4] = SampleStripColor(0, (int) (horMid - 90f*scale), (int) (100f*scale), false);
		// Each sampled colour is copied to a fixed group of vertices, so the hood mesh needs at
		// least 20 vertices; any beyond index 19 keep the default zero colour.
		colors[6] = colors[7] = colors[5] = colors[4];
		colors[1] = SampleStripColor(0, (int) (horMid + 90f*scale), (int) (100f*scale), false);
		colors[3] = colors[2] = colors[0] = colors[1];

		colors[10] = SampleStripColor(0, (int) (horMid - 96f*scale), (int) (170f*scale + leftEyeOffset.y*scale), false);
		colors[11] = colors[10];
		colors[8] = SampleStripColor(0, (int) (horMid + 96f*scale), (int) (170f*scale + rightEyeOffset.y*scale), false);
		colors[9] = colors[8];

		colors[15] = SampleStripColor(0, (int) (horMid - 135f*scale), (int) (verMid + 100f*scale + leftEyeOffset.y*scale), true);
		colors[14] = colors[19] = colors[18] = colors[15];
		colors[12] = SampleStripColor(0, (int) (horMid + 45f*scale), (int) (verMid + 100f*scale + rightEyeOffset.y*scale), true);
		colors[16] = colors[17] = colors[13] = colors[12];

		mesh.colors32 = colors;
	}
	
}
