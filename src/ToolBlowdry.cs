/*
 * Blow-dryer tool: finger down starts a looping sound, animation and particles, and finger up
 * stops them. Each Action frame aims the particles and pushes every hair's control points away
 * from a jittered point near the finger, while also drying the hair and removing shampoo.
 */
using UnityEngine;

public class ToolBlowdry : ToolBase {

	BlowdryParticle particleEffect;
	Vector3 positionOffset = Vector3.zero;
	
	void Start() {
		GameObject particleObj = (GameObject)GameObject.Instantiate(Resources.Load("Particles/BlowdryParticle", typeof(GameObject)));
		particleEffect = particleObj.GetComponent<BlowdryParticle>();
		particleEffect.StopParticles();
	}

	public override void Action (Vector3 fingerPosition, Vector3 previousFingerPosition, Vector3 secondFingerPosition, Vector3 previousSecondPosition, bool hasSecondFinger)
	{
		Vector3 aimPoint = head.meshRenderer.transform.position + Vector3.up + positionOffset;
		particleEffect.transform.position = fingerPosition + Vector3.forward * 0.2f;

		float rot = Mathf.Atan2 (aimPoint.y - fingerPosition.y, aimPoint.x - fingerPosition.x);
		// Rotating by the aim angle minus 90 degrees points the particle object's up axis from the
		// finger toward a spot one unit above the head mesh.
		particleEffect.transform.rotation = Quaternion.Euler (0,0, -90 + rot * Mathf.Rad2Deg); 

		positionOffset.x += (Random.value - 0.5f) * 0.1f;
		positionOffset.y += (Random.value - 0.5f) * 0.1f;
		// The random walk stays small: once its squared length passes 0.2 it is cut to a fifth.
		if (positionOffset.sqrMagnitude > 0.2f) {
			positionOffset *= 0.2f;
		}

		Vector3 hairTarget = fingerPosition + positionOffset;

		foreach (HairImplementation hair in head.hairs) 
		{
			Blowdry(hair, hairTarget);
		}
	}
		
	void Blowdry(HairImplementation hair, Vector3 mousePosition)
	{
		if(!hair.shaved)
		{
			Vector2 localMousePosition = hair.transform.InverseTransformPoint(mousePosition);
			// Control point 0 stays put; points 1 to 3 move 3 units per second straight away from
			// the target, whatever the distance.
			for (int i = 1; i < 4; i++)
			{
				Vector2 diffVector = (localMousePosition - hair.controlPoints[i]).normalized;
				hair.controlPoints[i] -= diffVector * 3.0f * Time.deltaTime;
			}
			
			hair.LimitLength();
			hair.UpdatePositions();
			hair.UpdateColors();
		}
		
		// Drying and shampoo removal also run on shaved hair.
		hair.wetFactor = Mathf.Max(0, hair.wetFactor - Time.deltaTime);

		hair.RemoveShampoo (mousePosition);
	}
	
	public override void FingerDown (Vector3 position)
	{
		Debug.Log ("Down");
		SoundManager.Instance.PlayUnique(SoundClip.BlowdryAction, true);
		AnimationController.Singleton.PlayLoopingAnimationImmediately("Blowdry", 0.2f);
		SharedGameState.Instance.animationMultiplier = -1.8f;
		particleEffect.PlayParticles ();
	}
	
	public override void FingerUp (Vector3 position)
	{
		Debug.Log ("UP");
		SoundManager.Instance.StopClip(SoundClip.BlowdryAction);	
		AnimationController.Singleton.EndHairDry ();
		SharedGameState.Instance.animationMultiplier = 1f;

		
		particleEffect.StopParticles ();
	}
}
