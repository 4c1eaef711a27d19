/*
 * Moves a head's eye and mouth bases by how far the user dragged the matching indicators, then
 * projects front-facing UVs onto the head. Start finds the bases by object name and the
 * SSFaceController on the object named Scripts. Those objects must exist, and that controller's
 * Start must already have recorded its start positions.
 */
using UnityEngine;

public class SSHeadController : MonoBehaviour 
{
		public GameObject headMesh;
		
		private GameObject leftEye;
		private GameObject rightEye;
		private GameObject mouth;
		
		public void Start()
		{
				leftEye = GameObject.Find("l_eye_base");
				rightEye = GameObject.Find("r_eye_base");
				mouth = GameObject.Find("mouth_base");
				
				SSFaceController faceController = GameObject.Find("Scripts").GetComponent<SSFaceController>();
				
				Vector3 mouthOffset = faceController.mouthIndicator.transform.localPosition - faceController.mouthStartPosition;
				Vector3 leftEyeOffset = faceController.leftEyeIndicator.transform.localPosition - faceController.leftEyeStartPosition;
				Vector3 rightEyeOffset = faceController.rightEyeIndicator.transform.localPosition - faceController.rightEyeStartPosition;
				
				
				// A drag of 64 units becomes 64 / 512 × 1.2 = 0.15; the eyes' x is then mirrored
				// while the mouth's is kept.
				leftEyeOffset /= 512.0f;
				rightEyeOffset /= 512.0f;
				mouthOffset /= 512.0f;
				
				float offsetMultiplier = 1.2f;
				
				leftEyeOffset *= offsetMultiplier;
				rightEyeOffset *= offsetMultiplier;
				mouthOffset *= offsetMultiplier;
				
				rightEyeOffset.x *= -1.0f;
				leftEyeOffset.x *= -1.0f;
				mouthOffset.x *= 1.0f;
				
				leftEye.transform.localPosition += leftEyeOffset;
				rightEye.transform.localPosition += rightEyeOffset;
				mouth.transform.localPosition += mouthOffset;
				
				UpdateUVs();
		}
		
		void UpdateUVs()
		{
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
				
				Vector2[] newUVs = bakedMesh.uv;
				int i = 0;
				
				foreach (Vector3 vert in bakedMesh.vertices)
				{
						// u = 0.5 - x, and v runs from 0 at the lowest vertex to 1 at the highest.
						Vector2 uv = new Vector2(-vert.x+0.5f, (vert.y- minY)/(maxY-minY));
						newUVs[i++] = uv;
				}
				
				mr.sharedMesh.uv = newUVs;
				Destroy(bakedMesh);
		}
}
