/*
 * Drives finger-following motion of named child nodes. Start attaches and tunes animations on the
 * neck, face, spine and both iris children. Update feeds every one of them the tracked finger's
 * screen position and its point on the z = 0 plane. A finger only takes effect once the gate
 * opens, at once with scissors and after 0.1 s with other tools; lifting the tracked finger closes
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GSNodeAnimationController : MonoBehaviour 
{
	/// <summary>
	/// The plane passes through the origin facing -z, so it is the z = 0 plane.
	/// </summary>
	private Plane plane;
	private List<GSNodeAnimation> nodeAnimations = new List<GSNodeAnimation>();
	private int currentFinger = -1;
	/// <summary>
	/// This field hides the inherited MonoBehaviour.enabled, so setting it only gates Update here
	/// and never switches the component off.
	/// </summary>
	private bool enabled = false;
	
	// Use this for initialization
	void Start () 
	{
		plane = new Plane(Vector3.back, Vector3.zero);

		GameObject neck = GameObjectUtilities.FindChildWithName(gameObject, "neck");
		GSHeadAnimation gsHeadAnim = neck.AddComponent<GSHeadAnimation>();
		gsHeadAnim.offset = Vector3.down * 0.5f;
		gsHeadAnim.factor = 8f;
		gsHeadAnim.rotationFactors = new Vector2(6,0.2f);
		gsHeadAnim.responsiveness = 2.0f;
		// List order is the order in which Update calls the animations; the neck gets both a tilt
		// and a position animation.
		nodeAnimations.Add(gsHeadAnim);
		
		GSPositionAnimation gsPosAnim = neck.AddComponent<GSPositionAnimation>();
		gsPosAnim.factors = new Vector3(0.015f, 0.015f, 0);
		gsPosAnim.responsiveness = 0.4f;
		nodeAnimations.Add(gsPosAnim);

		GameObject face = GameObjectUtilities.FindChildWithName(gameObject, "face");
		GSHeadAnimation gsFaceAnim = face.AddComponent<GSHeadAnimation>();
		gsFaceAnim.offset = Vector3.zero;
		gsFaceAnim.factor = 3.5f;
		gsFaceAnim.responsiveness = 10.0f;
		nodeAnimations.Add(gsFaceAnim);
		
		GSNodeAnimationPosition gsposFace = face.AddComponent<GSNodeAnimationPosition>();
		gsposFace.factorX = 0.3f;
		gsposFace.factorY = 0.3f;
		gsposFace.responsiveness = 2;
		gsposFace.maxMagnitude = 0.025f;
		nodeAnimations.Add(gsposFace);
		
		GameObject spine = GameObjectUtilities.FindChildWithName(gameObject, "spine");
		GSNodeAnimationRotate gsRotateSpine = spine.AddComponent<GSNodeAnimationRotate>();
		gsRotateSpine.rotationFactors = new Vector2(-0.03f, 0);
		gsRotateSpine.responsiveness = 0.5f;
		nodeAnimations.Add(gsRotateSpine);
	
		GSPositionAnimation gsPosSpine = spine.AddComponent<GSPositionAnimation>();
		gsPosSpine.factors = new Vector3(-0.015f, 0, 0);
		gsPosSpine.responsiveness = 0.01f;
		nodeAnimations.Add(gsPosSpine);
		
		
		GameObject leftEyeIris = GameObjectUtilities.FindChildWithName(gameObject, "l_eye_iris");
		GSNodeAnimationPosition gsposLeftEye = leftEyeIris.AddComponent<GSNodeAnimationPosition>();
		nodeAnimations.Add(gsposLeftEye);
		
		GameObject rightEyeIris = GameObjectUtilities.FindChildWithName(gameObject, "r_eye_iris");
		GSNodeAnimationPosition gsposRightEye = rightEyeIris.AddComponent<GSNodeAnimationPosition>();
		nodeAnimations.Add(gsposRightEye);
		
		gsposLeftEye.factorX = gsposRightEye.factorX = 0.1f;
		gsposLeftEye.factorY = gsposRightEye.factorY = 0.005f;
		gsposLeftEye.maxMagnitude = gsposRightEye.maxMagnitude = 0.008f;
		gsposLeftEye.responsiveness = gsposRightEye.responsiveness = 30;
	}
	
	IEnumerator EnableWithDelay()
	{
		yield return new WaitForSeconds(0.1f);
		enabled = true;
	}
	private void OnFingerDown(FingerEvent e)
	{
		// While a finger is tracked and the Accessory tool is active, extra fingers are ignored;
		// with other tools the newest finger takes over.
		if (currentFinger >= 0 && SharedGameState.Instance.currentTool == SalonTool.Accessory)
		{
			return;
		}
		
		currentFinger = e.Finger.Index;
		if (SharedGameState.Instance.currentTool != SalonTool.Scissors)
		{
			// Cancelling first means only the latest touch's delay can open the gate.
			StopAllCoroutines();
			StartCoroutine(EnableWithDelay());
		}
		else
		{
			enabled = true;
		}
	}
	
	private void OnFingerUp(FingerEvent e)
	{
		if (e.Finger.Index != currentFinger)
		{
			return;
		}
		
		currentFinger = -1;
		// This also cancels a pending delay, so a tap shorter than 0.1 s never starts the motion.
		StopAllCoroutines();
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (currentFinger < 0 || !enabled)
		{
			return;
		}

		FingerGestures.Finger finger = FingerGestures.GetFinger(currentFinger);
		
		
		Ray ray = Camera.main.ScreenPointToRay(finger.Position);
		float dist = 0;
		
		plane.Raycast(ray, out dist);
		Vector3 worldPos = ray.GetPoint(dist);
		
		foreach (GSNodeAnimation anim in nodeAnimations)
		{
			anim.SetFingerPosition(finger.Position, worldPos);
		}
	}
}
