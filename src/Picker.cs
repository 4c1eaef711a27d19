/*
 * Holds the plane that FaceHolder textures as a zoomed window onto the face.
 */
using UnityEngine;

public class Picker : MonoBehaviour 
{	
	public GameObject plane;	
	// Use this for initialization
	void Start () 
	{
	}
	
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Debug.Log("helo");
	}
}
