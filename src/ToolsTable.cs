/*
 * Turns a row of tool groups into a swiped carousel by moving cameraGroup along x. Finger moves
 * are projected onto a plane perpendicular to z through planeBase, and only the x change is
 * applied. On release, a quick flick steps by one group and a slow drag goes through
 * SnapToClosest; while no swipe is active, Update eases the camera to the current group's x.
 */
using UnityEngine;

public class ToolsTable : TouchReceiver {
	public float m = 0.5f;
	public float b = 3;
	public float k = 10;
	public UISprite[] paginationIndicators;
	float velocity;
	public int currentToolGroup = 3;
	public BoxCollider tableCollider;
	public GameObject cameraGroup;
	public ToolGroup[] toolGroups;
	public GameObject planeBase;
	public GameObject selectionCircle;

	// Ignore these raycast collision
	public Collider[] ignoreColliders;


	// Swipe
	Vector3 startPosition;
	Vector3 previousPosition;
	bool isSwiping;
	Plane plane;
	
	void Start() {
		Vector3 normal = Vector3.forward;
		Vector3 point = planeBase.transform.position;
		plane = new Plane(normal, point);
		Debug.DrawRay(point, normal, Color.red, 100);

	}
	/// <summary>
	/// A tool group that claims the touch wins and gets the selection circle. Otherwise the table
	/// refuses while the photo tool is active or when the ray hits an ignored collider, and it
	/// accepts only a ray that hits tableCollider within 100 units.
	/// </summary>
	public override bool AcceptTouch(Vector3 position) {
		
		// Toolgroups can refuse activation (if overlapping with existing grouip)
		foreach (var group in toolGroups) {
			if(group.AcceptTouch(position)) {
				group.PositionIndicator(selectionCircle);
				return true;
			}
		}
		if(SharedGameState.Instance.currentTool == SalonTool.Photo) {
			return false;
		}
		
		// Check that we are on the backplane
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit ;
		
		foreach(var c in ignoreColliders) {
			if ( c.Raycast(ray, out hit, 100)) {
				return false;
			}

		}

		if ( tableCollider.Raycast(ray, out hit, 100)) {
			return true;
		}
		return false;
	}

	public override void OnFingerDown(FingerEvent e) {
		if(SharedGameState.Instance.currentTool == SalonTool.Photo) {
			return;
		}

		startPosition = cameraGroup.transform.position;
		isSwiping = true;
		PositionAnimation pa = cameraGroup.GetComponent<PositionAnimation>();
		if(pa!=null) {
			Destroy (pa);
		}
	}

	void FingerUp(float timeHeldDown) {
		
		isSwiping = false;
		if(SharedGameState.Instance.currentTool == SalonTool.Photo) {
			return;
		}

		// A flick is held under 0.2 s and travels more than 0.12 units. E.g. at group 3 of 5, with
		// the camera left of that group, it moves to group 4; at the last group the index stays
		// clamped.
		if(timeHeldDown < 0.2f && Vector3.Distance(startPosition, cameraGroup.transform.position) > 0.12f) {
			// Quick swipe
			if(cameraGroup.transform.position.x < toolGroups[currentToolGroup].transform.position.x) {
				SetCurrentToolGroup(Mathf.Min(toolGroups.Length-1, currentToolGroup+1));
			} else if(cameraGroup.transform.position.x > toolGroups[currentToolGroup].transform.position.x) {
				SetCurrentToolGroup(Mathf.Max(0, currentToolGroup-1));
			}
		} else {
			// Slow swipe
			SnapToClosest();
		}
	}
	public override void OnFingerUp(FingerEvent e) {
		// Allow tool to "click"
		float toolX = toolGroups[currentToolGroup].transform.position.x;
		float cameraX = cameraGroup.transform.position.x;
		// A tap reaches the groups only when the camera is within 0.06 units of the current group;
		// otherwise every group resets its current tool.
		if(Mathf.Abs(toolX-cameraX)<0.06f) {
			foreach (var group in toolGroups) {
				group.OnFingerUp(e);
			}
		} else {
			// If we're moving a lot, don't show as pusshed.
			foreach (var group in toolGroups) {
				group.ResetCurrentTool();
			}
		}

		float timeHeldDown = Time.time - e.Finger.StarTime;
		FingerUp(timeHeldDown);
	}

	public override void TryFingerUp() {
		isSwiping = false;
	}
	
	void SetCurrentToolGroup(int newToolGroup) {
		// The same index is a no-op; otherwise the old group is left before the new one takes the
		// selection circle.
		if(newToolGroup != currentToolGroup) {
			toolGroups[currentToolGroup].DidLeaveToolGroup();
			currentToolGroup = newToolGroup;
			toolGroups[currentToolGroup].DidGoToToolGroup(selectionCircle);
			UpdatePagination();
		}
	}
	
	void UpdatePagination() {
		// Dims every indicator to half alpha and then lights the one at the current index, so the
		// indicators must line up with toolGroups.
		for(int i=0; i< paginationIndicators.Length; i++) {
			paginationIndicators[i].color = new Color(1,1,1,0.5f);
		}
		paginationIndicators[currentToolGroup].color = Color.white;
	}
	
	Vector3 GetIntersection(Vector3 position) {
		Ray ray = Camera.main.ScreenPointToRay(position);
		
		float d;
		if(plane.Raycast(ray, out d)) {
			return ray.GetPoint(d);
		} 
		return Vector3.zero;
	}
	
	public override void OnFingerMove(FingerEvent e) {
		if(SharedGameState.Instance.currentTool == SalonTool.Photo) {
			return;
		}
		
		var currentPosition = GetIntersection(e.Finger.Position);
		var prevPosition = GetIntersection(e.Finger.PreviousPosition);
		var delta = currentPosition - prevPosition;
		delta.z = delta.y = 0;
			

		// The delta is halved when moving left while the camera is right of the first group, or
		// moving right while it is left of the last; e.g. -0.2 becomes -0.1.
		if(delta.x < 0) {
			if(cameraGroup.transform.position.x > toolGroups[0].transform.position.x) {
				delta.x *= 0.5f;
			}
		}
		if(delta.x > 0) {
			if(cameraGroup.transform.position.x < toolGroups[toolGroups.Length-1].transform.position.x) {
				delta.x *= 0.5f;
			}
		}
		
		cameraGroup.transform.Translate(delta);
		
	}
	
	
	void Accelerate() {
		float currentToolX = toolGroups[currentToolGroup].transform.position.x;
		Vector3 position = cameraGroup.transform.position;
		position.x = currentToolX;
		// Closes 10 × frame time of the remaining gap each frame, e.g. about a sixth at 60 fps.
		cameraGroup.transform.position =  Vector3.Lerp(cameraGroup.transform.position, position, 10f*Time.deltaTime);
	}
	
	void SnapToClosest() {
		Vector3 currentPosition = cameraGroup.transform.position;
		
		float minDistance = float.MaxValue;
		int targetItem = 0;
		for (int i = 0; i < toolGroups.Length; i++) {
			var item = toolGroups[i];
			var distance = Mathf.Abs(currentPosition.x - item.transform.position.x);
			if(currentToolGroup == i) {
				// The current group counts as 1.9 away, so any group closer than that wins. E.g.
				// with the camera on group 3 and group 4 at 1.2, it snaps to 4; ties go to the
				// lower index.
				distance = 1.9f;
			}
			if(distance < minDistance) {
				minDistance = distance;
				targetItem = i;
			}
		}
		SetCurrentToolGroup(targetItem);
	} 
	
	

    void Update () {
		if(!isSwiping) {
			Accelerate();
		}
	}
}
