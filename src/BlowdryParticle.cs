/*
 * Groups several particle systems so they start stopped and can then be played or stopped together
 * as one effect.
 */
using UnityEngine;

public class BlowdryParticle : MonoBehaviour
{
	public ParticleSystem[] particles;	
	
	 void Start()
	{
		StopParticles();
	}
	
	public void StopParticles()
	{
		foreach (ParticleSystem p in particles)
		{
			p.Stop();	
		}
	}
	
	public void PlayParticles()
	{
		foreach (ParticleSystem p in particles)
		{
			p.Play();
		}
	}
	
	
}
