/*
 * Poses a head model with the chosen mouth expression and projects a front-facing UV layout onto
 * it. Start freezes the four projection clips at speed zero and plays the one chosen by
 * SharedGameState.mouthIndex. It then waits until the end of the frame so the pose is applied
 * before UpdateUVs runs. UpdateUVs shifts the eyes and mouth by the stored offsets, bakes the
 * skinned mesh and rewrites its UVs from the vertex positions. didFinish turns true once this is
 * done.
 */
using UnityEngine;
using System.Collections;

public class SS2Head : MonoBehaviour {
	public CapsuleCollider faceCollider;
	public CapsuleCollider headCollider;
	public BoxCollider neckCollider;
	public CapsuleCollider bodyCollider;
	
	public GameObject leftEye;
	public GameObject rightEye;
	public GameObject mouth;
	public GameObject armsMesh;
	public GameObject mouthMesh;

	public Animation faceAnimation;
	
	public GameObject headMesh;

	public bool didFinish = false;

	public float yMultiplier = 0.98f;
	public float yOffset = 0.01f;
	public float xMultiplier = 0.8f;
	
	void Start () 
	{
		faceAnimation.cullingType = AnimationCullingType.AlwaysAnimate;
		// Speed zero holds each clip at its first frame, and a mouthIndex outside 0-3 plays no
		// clip.
		faceAnimation["NeutralProjection"].speed = 0f;
		faceAnimation["SmileProjection"].speed = 0f;
		faceAnimation["BigSmileProjection"].speed = 0f;
		faceAnimation["SadProjection"].speed = 0f;

		switch (SharedGameState.Instance.mouthIndex) 
		{
		case 0:
			faceAnimation.Play("NeutralProjection");
			break;
		case 1:
			faceAnimation.Play("SmileProjection");
			break;
		case 2:
			faceAnimation.Play("BigSmileProjection");
			break;
		case 3:
			faceAnimation.Play("SadProjection");
			break;
		}
		StartCoroutine(WaitAndGrabUVS());
	}

	IEnumerator WaitAndGrabUVS()
	{
		yield return new WaitForEndOfFrame();
		UpdateUVs();
	}
	
	void UpdateUVs()
	{
		leftEye.transform.localPosition += SharedGameState.Instance.offsetLeftEye;
		rightEye.transform.localPosition += SharedGameState.Instance.offsetRightEye;
		mouth.transform.localPosition += SharedGameState.Instance.offsetMouth;
		
		float minY = float.MaxValue;
		float maxY = float.MinValue;
		
		SkinnedMeshRenderer mr = headMesh.GetComponent<SkinnedMeshRenderer>();
		
		Mesh bakedMesh = new Mesh();
		mr.BakeMesh(bakedMesh);
		
		foreach (Vector3 vert in bakedMesh.vertices)
		{
			if (vert.y > maxY)
			{
				maxY = vert.y;
			}
			if (vert.y < minY)
			{
				minY = vert.y;
			}
		}
		
		// Each vertex maps to u = 0.5 - 0.8x, with v scaled over the head's height. With the
		// default settings, x = 0.25 gives u = 0.3, the lowest vertex gets v = 0.01 and the
		// highest gets v = 0.99. Writing sharedMesh changes the UVs for every renderer that uses
		// that mesh.
		Vector2[] newUVs = bakedMesh.uv;
		int i = 0;
		foreach (Vector3 vert in bakedMesh.vertices) 
		{
			Vector2 uv = new Vector2 (
				-vert.x * xMultiplier + 0.5f, 
				yMultiplier * (vert.y - minY) / (maxY - minY) + yOffset);
			newUVs [i++] = uv;
		}
		mr.sharedMesh.uv = newUVs;
		Destroy(bakedMesh);
		
		didFinish = true;
	}
}
