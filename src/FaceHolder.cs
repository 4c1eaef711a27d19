/*
 * Shows a zoomed view of the face under a held finger. On touch-down the nearest of the pickers
 * objects is chosen. Each frame after that, the finger's world point moves that object and a
 * Picker instance loaded from Resources, which hovers just above it. The Picker's plane carries
 * the face plane's material, scaled to a small window whose offset follows the finger.
 * currentFinger is -1 whenever no finger is held, and that stops Update.
 */
using UnityEngine;

public class FaceHolder : MonoBehaviour 
{	
	public GameObject[] pickers;
	public GameObject facePlane;
	private	Picker picker;
	private GameObject currentIndicator;
	private int currentFinger = -1;
		
	// Use this for initialization
	void Start () 
	{
		GameObject pickerObject = (GameObject) Instantiate(Resources.Load("Picker", typeof(GameObject)));
		
		picker = pickerObject.GetComponent<Picker>();
		picker.plane.renderer.material = facePlane.renderer.material;
		// A scale of 0.05 shows one twentieth of the texture across the plane.
		picker.plane.renderer.material.mainTextureScale = Vector2.one * 0.05f;
		picker.gameObject.SetActive(false);
	}
	
	void OnEnable ()
	{
		FingerGestures.OnFingerDown += HandleOnFingerDown;
		FingerGestures.OnFingerUp += HandleFingerGesturesOnFingerUp;
		FingerGestures.OnFingerMove += HandleFingerGesturesOnFingerMove;
	}
	
	void OnDisable ()
	{
		FingerGestures.OnFingerDown -= HandleOnFingerDown;
		FingerGestures.OnFingerUp -= HandleFingerGesturesOnFingerUp;
		FingerGestures.OnFingerMove -= HandleFingerGesturesOnFingerMove;
	}

	
	private void HandleFingerGesturesOnFingerUp (int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{	
		currentFinger = -1;
		picker.gameObject.SetActive(false);
	}

	private void HandleFingerGesturesOnFingerMove (int fingerIndex, Vector2 fingerPos)
	{
	}
	
	private void HandleOnFingerDown (int fingerIndex, Vector2 fingerPos)
	{
		currentFinger = fingerIndex;
		picker.gameObject.SetActive(true);
		
		float leastDist = float.MaxValue;
		int closestIndex = -1;
		
		Vector3 pos = WorldPosFromCurrentFinger();
		
		for (int i = 0; i < pickers.Length; i++)
		{
			GameObject child = pickers[i];
			float dist = Vector3.Distance(pos, child.transform.position);
			if (dist < leastDist)
			{
				closestIndex = i;
				leastDist = dist;
			}
		}
		
		currentIndicator = pickers[closestIndex];
	}
	
	Vector3 WorldPosFromCurrentFinger()
	{
		FingerGestures.Finger finger = FingerGestures.GetFinger(currentFinger);
		Ray ray = Camera.main.ScreenPointToRay(finger.Position);

		// This is where the ray crosses z = 0: with origin z -10 and direction z 1, t is -10 and
		// GetPoint(10) lands at z 0.
		float t = ray.origin.z / ray.direction.z;
		Vector3 pos = ray.GetPoint(-t);

		pos.z = 5.95f;
		
		return pos;
	}
	
	void Update()
	{	
		if (currentFinger < 0)
		{
			return;
		}
		
		Vector3 offset = Vector3.up * 0.9f;
		
		Vector3 pos = WorldPosFromCurrentFinger();
		
		currentIndicator.transform.position = pos;
		picker.gameObject.transform.position = pos + offset;
		
		// This is the finger point relative to the face plane; at the plane's centre it is zero,
		// giving offset 0.475, so the 0.05 window spans 0.475 to 0.525, centred on 0.5.
		Vector3 lerPos = picker.gameObject.transform.position - offset - facePlane.transform.position;
		picker.plane.renderer.sharedMaterial.mainTextureOffset = (Vector2)lerPos * 0.1f + Vector2.one * 0.5f - Vector2.one * 0.025f;
	}
}
