/*
 * Plays a one-shot particle effect at a given spot, then waits until the particles stop and
 * returns the object to the shared pool.
 */
using UnityEngine;
using System.Collections;

public class DropParticle : MonoBehaviour
{
	public void PlayAtPosition(Vector3 position)
	{
		transform.position = position;
		particleSystem.Play();
		StartCoroutine(WaitToDie());
	}
	
	IEnumerator WaitToDie()
	{
		while (particleSystem.isPlaying)
		{
			yield return new WaitForEndOfFrame();	
		}
		ObjectPool.instance.PoolObject(gameObject);
	}
}
