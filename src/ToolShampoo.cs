/*
 * Puts shampoo foam on unshaved strands under the finger, taking blobs from the object pool. A
 * strand that already has shampoo gets no new blobs; its existing blobs bounce instead.
 */
using UnityEngine;

/// <summary>
/// Puts two foam blobs from the pool on each touched strand near the finger; strands that already
/// have shampoo make their blobs bounce.
/// </summary>
public class ToolShampoo : ToolBase {

	public override void FingerDown (Vector3 position)
	{
		AnimationController.Singleton.PlayRandomToolReactionAnimation();
	}

	public override void Action (Vector3 fingerPosition, Vector3 previousFingerPosition, Vector3 secondFingerPosition, Vector3 previousSecondPosition, bool hasSecondFinger)
	{
		foreach (HairImplementation hair in head.hairs) {
			int vertex = TouchedVertex(hair, fingerPosition);
			if (hair.shaved || vertex < 0) {
				continue;
			}
			hair.touchedLastFrame = true;
			
			if (hair.hasShampoo) {
				foreach (GameObject blob in hair.shampooParticles) {
					if (blob != null) {
						blob.GetComponent<ShampooParticle>().PlayBounce();
					}
				}
				// The strand already has foam, so no new blobs are placed on it.
				continue;
			}
			
			for (int i = 0; i < hair.shampooParticles.Length; i++) {
				GameObject blob = ObjectPool.instance.GetObjectForType("ShampooParticle", true);
				if (blob == null) {
					// The pool can run out. Placing then stops, and the strand keeps the blobs
					// placed so far.
					break;
				}
				ShampooParticle particle = blob.GetComponent<ShampooParticle>();
				particle.hair = hair;
				// Blobs are spaced two vertices apart and clamped to the last vertex. With vertex
				// 6, blob 1 lands at 8, but with vertCount 8 it is clamped to 7.
				particle.positionIndex = Mathf.Min(vertex + i * 2, hair.vertCount - 1);
				particle.DidPlaceInHair();
				hair.shampooParticles[i] = blob;
				// This is set only once a blob has been placed, so a strand stays unshampooed when
				// the pool gives nothing.
				hair.hasShampoo = true;
			}
			SoundManager.Instance.PlayUnique(SoundClip.ShampooAction);
		}
	}

	public override void FingerUp (Vector3 position)
	{
		AnimationController.Singleton.EndRandomToolAnimation();
	}
}
