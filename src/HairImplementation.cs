/*
 * Adds the game-facing behaviour of one hair strand on top of its geometry base. Curl and frizz
 * choose the texture frame, and cutting shortens the strand and may drop a falling piece. The
 * strand keeps track of attached accessories and up to two shampoo particles. Wet strands can emit
 * drops, and a legacy animation clip gives a bounce.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HairImplementation : NewHairBase {

	public float curlFactor = 0;
	public float frizzFactor = 0;
	public ArrayList accessories = new ArrayList();
	
	public bool hasShampoo = false;
	public GameObject[] shampooParticles = new GameObject[2];
	public bool shouldUseHairEffects = false;
	
	public bool isBackHair;
	
	void Awake () {
		velocity = Vector3.zero;
		dynamicX = transform.position.x;
	}
	
	float timeAccumulation = 0;
	Vector3 velocity;
	float dynamicX = 0;
	float g;
	
	
	public void UpdateTextureFrame () {
		// Curl frames run from 0 to 63 and frizz frames from 63 up. For example, frizz 0.5 over
		// curl 0.2 gives (int)31.5 + 63 = 94, which SetNormalUVS maps to atlas column 30, row 2.
		if (frizzFactor > curlFactor) {
			textureFrameIndex = (int)(frizzFactor*(7*9))+63;
		} else {
			textureFrameIndex = (int)(curlFactor*(7*9));
		}
		UpdateUVS();
	}
	
	public void PlayDrop () {
		// Drops need a wetFactor of at least 0.2 on a strand that is neither shaved nor razored;
		// an empty pool silently skips the drop.
		if (wetFactor < 0.2f || shaved || razored) {
			return;
		}
		
		GameObject drop = ObjectPool.instance.GetObjectForType("DropParticle", true);
		if (drop == null) {
			return;
		}
		
		drop.GetComponent<DropParticle>().PlayAtPosition(transform.TransformPoint(controlPoints[2]));
	}
	
	Vector3 getTargetPos () {
		return transform.TransformPoint(controlPoints[0]);
	}
	
    float R = 0.001f;
    float m = 1f;
    float b = 3f;
    float k = 10f;
	
	public void SetLengthAndPlayCutoff (float newLength, int index, Vector3 cutPosition) {
		// Curl and frizz shrink with length: going from 0.5 to 0.25 gives fac 0.4, which scales
		// curl 0.5 down to 0.2.
		float fac = 0.8f*newLength / length;
		
		curlFactor *= fac;
		frizzFactor *= fac;
		
		// Vertices from index to the end of the strand are the part being cut.
		int count = vertCount - index;
		length = newLength;
		
		if (count > 2 && Random.value > 0.5f) {
			GameObject hairCutoff = ObjectPool.instance.GetObjectForType("Cutoff", true);
			
			if (hairCutoff != null) {
				// Head vertices are stored in each strand's local space, so putting the piece at
				// the strand's origin lines the copied vertices up with where they were drawn.
				hairCutoff.transform.parent = transform;
				hairCutoff.transform.localPosition = Vector3.zero;
				hairCutoff.transform.localRotation = new Quaternion();
				HairCutoff cutoffRef = hairCutoff.GetComponent<HairCutoff> ();
				cutoffRef.InitWithVertices (head.vertices, head.uvs, head.colors, offset, vertCount, head.meshRenderer.material, count, cutPosition);
			}
			
			
		}
		
		if (count > 2 && hasShampoo) {
			RemoveShampooFromCut ();
		}
		
		UpdateTextureFrame();
	}
	
	public void RemoveAccessories (int minIndex) {
		// Matches are collected first and removed in a second pass, because removing from the
		// ArrayList during foreach would break the enumeration.
		ArrayList removableAccessories = new ArrayList();
		foreach (Accessory accessory in accessories) {
			if (accessory.positionIndex >= minIndex) {
				accessory.hair = null;
				accessory.Disappear();
				removableAccessories.Add(accessory);
			}
		}
		
		foreach (Accessory accessory in removableAccessories) {
			accessories.Remove(accessory);
		}
	}
	
	public void TakeAccessory (GameObject accessory) {
		accessory.transform.parent = transform;
		Accessory a = accessory.GetComponent<Accessory> ();
		// There is no duplicate check, so taking the same accessory twice lists it twice.
		accessories.Add (a);
	}
	
	void RemoveShampooFromCut () {
		if (!hasShampoo)  {
			return;
		}
		
		hasShampoo = false;
		
		// Unlike RemoveShampoo, this also clears each particle's back-reference to the strand.
		for (int i = 0 ; i < 2 ; i++) {
			if (shampooParticles[i] != null) {
				ShampooParticle particle = shampooParticles[i].GetComponent<ShampooParticle>();
				particle.Disappear ();
				particle.hair = null;
				shampooParticles[i] = null;
			}
		}
	}
	
	public void RemoveShampoo () {
		if (!hasShampoo)  {
			return;
		}
		
		hasShampoo = false;
		
		for (int i = 0 ; i < 2 ; i++) {
			if (shampooParticles[i] != null) {
				ShampooParticle particle = shampooParticles[i].GetComponent<ShampooParticle>();
				particle.Disappear();
				shampooParticles[i] = null;
			}
		}
	}
	
	public void RemoveShampoo (Vector3 blowdryPosition) {
		if (!hasShampoo)  {
			return;
		}
		
		hasShampoo = false;
		
		for (int i = 0 ; i < 2 ; i++) {
			if (shampooParticles[i] != null) {
				ShampooParticle particle = shampooParticles[i].GetComponent<ShampooParticle>();
				
				// Each particle leaves along the direction from the dryer to itself.
				Vector3 dif = particle.transform.position - blowdryPosition;
				particle.Disappear(dif);
				shampooParticles[i] = null;
			}
		}
	}
	
	public void Bounce () {
		if (!animation.IsPlaying ("hair_bounce")) {
			animation.Play ("hair_bounce");
		}
	}
}
