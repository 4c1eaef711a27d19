/*
 * Multi-touch tool for picking up, dragging, scaling and rotating accessories. FingerDown records
 * the grab, Action moves the accessory along a camera-facing plane while a second finger scales
 * and rotates it, and FingerUp either discards a tap or tries hair, jaw, face, head and back hair
 * in turn. Placed accessories are kept in a list whose order sets their depth.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class ToolAccessory : ToolBase {

	public Accessory currentAccessory;
	/// <summary>
	/// Placed accessories in drop order; list position sets each one's depth, and past 50 entries
	/// the first is removed.
	/// </summary>
	ArrayList allAccessories = new ArrayList ();
	float fingerDistance = 0;
	float initialScale = 0;
	float initialFingerRotation = 0;
	float z = 0;
	Vector3 fingerOffset;
	float yOffset;
	bool moveZ;
	Quaternion initialRotation;
	Plane plane;

	float zOffset = 0.09f;

	float minZ = 0.14f;

	Vector3 currentOffset;
	Vector3 targetOffset;

	/// <summary>
	/// Depth of the drag plane: set to the accessory's z on pickup, then lowered by 10 per second
	/// in Action until it reaches minZ.
	/// </summary>
	float t = 0;

	bool shouldScaleUp = false;
	float pickupScale;
	float initialZ;

	void Start ()
	{
		AccessoryGroup[] accessoryGroups = (AccessoryGroup[])FindObjectsOfType(typeof(AccessoryGroup));
		foreach(AccessoryGroup ag in accessoryGroups)
		{
			ag.accessoryTool = this;
		}
	
		isMultiTouch = true;

		plane = new Plane (Vector3.back, Vector3.forward * minZ);
	}

	public override void SecondFingerDown (Vector3 firstPosition, Vector3 secondPosition)
	{
		// Start spread and angle of the two fingers; Action measures scale and rotation against
		// these.
		fingerDistance = Vector3.Distance (firstPosition, secondPosition);
		if (currentAccessory != null) {
			initialScale = currentAccessory.transform.localScale.x;
			initialRotation = currentAccessory.transform.rotation;
			initialFingerRotation = Mathf.Atan2(firstPosition.y - secondPosition.y, firstPosition.x - secondPosition.x);

			StopAllCoroutines();
		}
	}

	public override void Action (Vector3 fingerPosition, Vector3 previousFingerPosition, Vector3 secondFingerPosition, Vector3 previousSecondPosition, bool hasSecondFinger)
	{
		if (currentAccessory == null)
			return;

		
		// The ray uses the offset from the previous frame; the offset then eases toward 0.2 up at
		// 10 units per second, lifting the accessory above the finger.
		Ray ray = Camera.main.ScreenPointToRay (Camera.main.WorldToScreenPoint(fingerPosition + currentOffset));
		currentOffset = Vector3.MoveTowards(currentOffset, Vector3.up * 0.2f, Time.deltaTime * 10.0f);

		plane.SetNormalAndPosition (Vector3.back, Vector3.forward * t);

		t -= Time.deltaTime * 10.0f;
		if (t < minZ)
		{
			t = minZ;
			shouldScaleUp = false;
		}

		if (shouldScaleUp) {
			// Worked example: initialZ 1, t 0.5 and pickupScale 0.4 give newT 0.5 and scale 0.5 *
			// 0.6 + 0.4 = 0.7; growth stops once t reaches minZ.
			float newT = (initialZ - t) / initialZ;
			currentAccessory.transform.localScale = Vector3.one * newT * (1.0f - pickupScale) + pickupScale * Vector3.one;
		}
		
		float dt = 0;
		plane.Raycast (ray, out dt);
		
		Vector3 worldPosition = ray.GetPoint(dt);
		// targetOffset keeps the point where the finger first touched the accessory under the
		// finger, instead of snapping its center there.
		currentAccessory.transform.position = worldPosition + targetOffset;

		if (hasSecondFinger) {
			float dist = Vector3.Distance(fingerPosition, secondFingerPosition);
			float distDelta = dist / fingerDistance;

			// Scale follows the ratio of finger spread to its start: initial scale 1 with fingers
			// twice as far apart gives 2, then clamped to the accessory's min and max.
			currentAccessory.transform.localScale = Vector3.one * Mathf.Min (Mathf.Max(distDelta * initialScale, currentAccessory.minScale), currentAccessory.maxScale);

			float rotDelta = Mathf.Atan2(fingerPosition.y - secondFingerPosition.y, fingerPosition.x - secondFingerPosition.x);
			currentAccessory.transform.rotation = initialRotation * Quaternion.Euler (0, 0, -(initialFingerRotation - rotDelta) * 360 / Mathf.PI);
		}
	}

	IEnumerator InitialRotation() {
		Quaternion targetRotation = Quaternion.identity;
		while (currentAccessory && Quaternion.Angle(currentAccessory.transform.rotation, targetRotation) > 1) {
			currentAccessory.transform.rotation = Quaternion.Lerp (currentAccessory.transform.rotation, targetRotation, Time.deltaTime * 30.0f);
			yield return new WaitForEndOfFrame();
		}
	}
	
	public void RemoveAccessory(Accessory a) {
		if (allAccessories.Contains (a)) {
			allAccessories.Remove(a);
			UpdateZPositions();
		}
	}
	
	/// <summary>
	/// Restacks placed accessories by list order, the first at zOffset and each later one 0.001
	/// higher in z, and stores that step on the accessory. Returns true so it can sit in
	/// TryDropAccessory's chains of &amp;&amp; tests.
	/// </summary>
	bool UpdateZPositions() {
		float off = 0.0f;
		
		foreach (Accessory a in allAccessories) {
			Vector3 pos = a.transform.position;
			a.zOffset = off;
			pos.z = zOffset + off;
			a.transform.position = pos;
			off += 0.001f;
		}
		
		if (allAccessories.Count > 50)
		{
			RemoveFirstAccessory();
		}
		
		return true;
	}
	
	void RemoveFirstAccessory()
	{
		Accessory accessoryToRemove = (Accessory)allAccessories[0];
		accessoryToRemove.Disappear();
		allAccessories.Remove(accessoryToRemove);

	}
	
	void PlayPickup() {
		// The int overload of Random.Range excludes its upper bound, so clip 1 or 2 is played.
		int sound = Random.Range(1, 3);
		SoundManager.Instance.PlayClip ("accessory_action"+sound);
	}

	public override void FingerDown (Vector3 position)
	{
		if (currentAccessory != null) {

			PlayPickup ();
			
			UpdateZPositions ();

			// The accessory leaves its hair's list and loses its hair link, so only a later drop
			// reattaches it.
			if (currentAccessory.hair != null && currentAccessory.hair.accessories.Contains (currentAccessory)) {
				currentAccessory.hair.accessories.Remove (currentAccessory);
			}

			z = currentAccessory.transform.position.z;
			currentAccessory.hair = null;
			// A previously placed accessory is put at zOffset + 0.01 and moved to the end of the
			// list; a first pickup instead rotates upright and grows as it moves forward.
			moveZ = currentAccessory.isFirstPickup;
			if (!moveZ) {
				Vector3 position2 = currentAccessory.transform.position;
				position2.z = zOffset + 0.01f;
				currentAccessory.transform.position = position2;
				RemoveAccessory (currentAccessory);
				allAccessories.Add (currentAccessory);
				shouldScaleUp = false;
			} else {
				StartCoroutine(InitialRotation());
				shouldScaleUp = true;
				pickupScale = currentAccessory.transform.localScale.x;
				initialZ = currentAccessory.transform.position.z;
			}

			currentAccessory.accessoryTool = this;

			currentAccessory.isFirstPickup = false;
			
			currentOffset = Vector3.zero;
			
			// Both rays meet the plane through the accessory: the finger's gives the touch point,
			// the camera's gives the accessory's own position, and their difference is the grab
			// offset.
			plane.SetNormalAndPosition(Vector3.back, currentAccessory.transform.position);
			Ray ray = Camera.main.ScreenPointToRay (Camera.main.WorldToScreenPoint(position));
			float enter = 0.0f;
			plane.Raycast(ray, out enter);
			Vector3 position1 = ray.GetPoint (enter);
						
			// z-component of position1 refers to current position, NOT initial position
			ray = new Ray(Camera.main.transform.position, currentAccessory.transform.position -  Camera.main.transform.position);
			plane.Raycast (ray, out enter);
			Vector3 position0 = ray.GetPoint (enter);
			
			targetOffset = position0 - position1;
			
			t = currentAccessory.transform.position.z;
		
		}
	}

	public override void FingerUp (Vector3 position, float timeHeldDown)
	{
		if (currentAccessory != null)
		{
			// A hold longer than 0.2 seconds is a drop attempt; a shorter tap resets the
			// accessory's box and makes it disappear.
			if (timeHeldDown > 0.2f) 
			{
				TryDropAccessory();
			}
			else 
			{
				if(currentAccessory.accessoryBox != null)
				{
					currentAccessory.accessoryBox.Reset();
					currentAccessory.accessoryBox = null;
				}
				
				currentAccessory.Disappear();
			}
		}
		
		currentAccessory = null;
				
		SharedGameState.Instance.currentTool = SharedGameState.Instance.previousTool;
	}
	
	/// <summary>
	/// Checks every fourth vertex of each matching hair that is neither shaved nor razored, in that
	/// hair's local space with the accessory's z set to 0, and keeps the closest within 0.1. On a
	/// hit the accessory is handed to that hair with the vertex index and local offset, and is
	/// added to the placed list if missing.
	/// </summary>
	bool tryDropHair (Accessory a, bool backHair)
	{
		//we check the distance to the hairs.
		//if we are withing tolerance, we consider it dropped at that point!
		
		float closestDistance = 0.1f;
		int closestIndex = 0;
		HairImplementation closestHair = null;
		
		Vector3 accessoryPosition = currentAccessory.transform.position;
		accessoryPosition.z = 0;
		Vector3 info = Vector3.zero;
		foreach (HairImplementation hairElement in head.hairs)
		{
			if(hairElement.isBackHair != backHair)
				continue;
			
			if(hairElement.shaved || hairElement.razored)
				continue;
			
			Vector3 lpos = hairElement.transform.InverseTransformPoint(accessoryPosition);

			for (int i = hairElement.offset; i < hairElement.offset + hairElement.vertCount; i += 4)
			{
				float distance = Vector3.Distance(head.vertices[i], lpos);
				if (distance < closestDistance) 
				{
					closestDistance = distance;
					closestIndex = i;
					closestHair = hairElement;
					info = lpos - head.vertices[i];
				}
			}
		}
		
		if(closestHair != null) {
			closestHair.TakeAccessory(currentAccessory.gameObject);
			a.hair = closestHair;
			a.positionIndex = closestIndex;
			a.offset = info;
			a.DidPlaceAccessory();
			
			if(!allAccessories.Contains(currentAccessory))
				allAccessories.Add(currentAccessory);

			return true;
		}
		
		return false;
	}

	bool RayCast(Vector3 start, Vector3 direction, Collider targetCollider, float distance)
	{
		Debug.DrawLine (start, start + direction * distance, Color.green, 2.0f);
		
		RaycastHit rhit;
		if (targetCollider.Raycast (new Ray (start, direction), out rhit, distance)) {
			return true;
		}

		return false;
	}

	bool RayCast(Vector3 start, Vector3 direction, Collider targetCollider)
	{
		return RayCast (start, direction, targetCollider, 20.0f);
	}

	bool RaycastFromTo(Vector3 origin, Vector3 target, Collider targetCollider)
	{
		return RayCast (origin, target - origin, targetCollider, Vector3.Distance (origin, target));
	}

	bool RaycastCorners (Vector3 center, Vector3 size, Collider targetCollider, Accessory a)
	{
		// The corners sit at 0.36 of the box size from its center, inside its half-extent of 0.5.
		size *= 0.36f;

		Vector3 topRight = center + new Vector3 (size.x, size.y, 0);
		Vector3 topLeft = center + new Vector3 (-size.x, size.y, 0);
		Vector3 bottomLeft = center + new Vector3 (-size.x, -size.y, 0);
		
		Vector3 bottomRight = center + new Vector3 (size.x, -size.y, 0);
	
		topRight = a.transform.TransformPoint (topRight);
		topLeft = a.transform.TransformPoint (topLeft);
		bottomLeft = a.transform.TransformPoint (bottomLeft);
		bottomRight = a.transform.TransformPoint (bottomRight);
	
		Vector3 hitPos = targetCollider.transform.position;
		// First test: diagonals in both directions at the collider's depth, since a ray that
		// starts inside a collider does not hit it.
		topRight.z = topLeft.z = bottomLeft.z = bottomRight.z = hitPos.z;

		if (RaycastFromTo (topRight, bottomLeft, targetCollider) || 
		    RaycastFromTo (bottomLeft, topRight, targetCollider) ||
		    RaycastFromTo (topLeft, bottomRight, targetCollider) || 
		    RaycastFromTo (bottomRight, topLeft, targetCollider)) {
			return true;
		}
		
		// Second test: from the camera's depth straight along -z at each corner, up to 20 units.
		topRight.z = topLeft.z = bottomLeft.z = bottomRight.z = Camera.main.transform.position.z;

		if (RayCast (topRight, Vector3.back, targetCollider) ||
		    RayCast (topLeft, Vector3.back, targetCollider) ||
		    RayCast (bottomLeft, Vector3.back, targetCollider) ||
		    RayCast (bottomRight, Vector3.back, targetCollider)) {
			return true;
		}

		return false;
	}

	bool tryDropHeadFace(Accessory a, Collider targetCollider) {
		BoxCollider bx = a.gameObject.GetComponent<BoxCollider> ();
		Vector3 center = bx.center;
		Vector3 size = bx.size;

		if (RaycastCorners (center, size, targetCollider, a)) {
			a.transform.parent = targetCollider.transform;
			if(!allAccessories.Contains(currentAccessory))
				allAccessories.Add(currentAccessory);
			return true;
		}
		
		return false;
	}
	
	bool tryDropFace(Accessory a)
	{
		return tryDropHeadFace (a, head.headInfo.faceCollider);
	}
	
	bool tryDropHead(Accessory a)
	{
		if (tryDropHeadFace (a, head.headInfo.headCollider) || tryDropHeadFace(a, head.headInfo.bodyCollider))
		{
			return true;
		}

		return false;
	}

	bool tryDropJaw(Accessory a)
	{
		return tryDropHeadFace (a, head.headInfo.neckCollider);
	}

	bool PlayDropAnimation() 
	{
		AnimationController.Singleton.PlayAccessoryReaction ();
		SoundManager.Instance.PlayClip ("accessory_drop");
		return true;
	}

	void TryDropAccessory()
	{
		Accessory a = currentAccessory.GetComponent<Accessory>();
		if(a.accessoryBox != null)
		{
			a.accessoryBox.Reset();
			a.accessoryBox = null;
		}

		// Attachment is only tried above world y 0.91; lower drops go straight to disappearing.
		if (currentAccessory.transform.position.y > 0.91f) 
		{
			// Each chain reaches UpdateZPositions and the drop animation only when the attach
			// succeeds, and the first success returns; the order is front hair, jaw, face, head or
			// body, back hair.
			if (a.canAttachToHair && tryDropHair(a, false) && UpdateZPositions() && PlayDropAnimation()) 
			{
				return;
			}
				
			if (a.canAttachToFace && tryDropJaw(a) && UpdateZPositions() && PlayDropAnimation()) 
			{
				return;
			}
			if (a.canAttachToFace && tryDropFace(a) && UpdateZPositions() && PlayDropAnimation()) 
			{
				return;
			}
			
			if (a.canAttachToHead && tryDropHead(a) && UpdateZPositions() && PlayDropAnimation()) 
			{
				return;
			}
			
			if (a.canAttachToHair && tryDropHair(a, true) && UpdateZPositions() && PlayDropAnimation()) 
			{
				return;
			}
		}


		a.Disappear();
		allAccessories.Remove(currentAccessory);
		UpdateZPositions();
		
		SoundManager.Instance.PlayClip ("accessory_abort_woosh4");
	}
}
