/*
 * Owns every hair strand of a head, the single skinned mesh they share, and touch input for the
 * salon tools. Start turns tagged placeholder children into strands and builds the mesh with one
 * bone per strand. It spreads root colours from left to right, gives each strand its block of the
 * public vertex, uv and colour arrays, and loads a random preset haircut. Strands and cut pieces
 * read and write those arrays directly, and UpdateMeshValues copies them into the mesh. Touch
 * handling follows up to two fingers, projects them onto the z = 0 plane and forwards each stroke
 * to the tool chosen by the current SalonTool. AddTools must have filled the tools array before
 * any touch arrives.
 */
using UnityEngine;
using System.Collections;

public class Head : TouchReceiver
{
	public ArrayList hairs = new ArrayList ();
	
	public SkinnedMeshRenderer meshRenderer;
	public GameObject hairHolders;
	
	public Vector3 [] vertices;
	public Vector2 [] uvs;
	public Color [] colors;
	
	public int numberOfHaircuts = 4;
	
	public string defaultHaircut;
	
	public SS2Head headInfo;
	
	/// <summary>
	/// Indexed by SalonTool values cast to int, and filled by AddTools.
	/// </summary>
	ToolBase [] tools = new ToolBase[17];
	
	Vector3 previousSecondPosition;
	Vector3 previousPosition;
	
	/// <summary>
	/// Each strand owns this many consecutive entries in vertices, uvs and colors, laid out as
	/// pairs of ribbon edges.
	/// </summary>
	int	 verticesPerHair = 40;
	
	Plane pickerPlane;
	
	/// <summary>
	/// Finger indices from FingerGestures; -1 means no finger is tracked.
	/// </summary>
	int currentFinger = -1;
	int currentSecondFinger = -1;

	void Start()
	{
		// The normal points along -z through the origin, giving the z = 0 plane that
		// GetIntersection projects touches onto.
		pickerPlane = new Plane (Vector3.back, Vector3.zero);
		
		DeviceHelper.SetTargetFrameRate();
		
		int totalHairCount = 0;
		SharedGameState.Instance.activeTipColor = Color.red;
		SharedGameState.Instance.activeTipColor.a = SharedGameState.Instance.activeColor.a = SharedGameState.Instance.activeCenterColor1.a = SharedGameState.Instance.activeCenterColor2.a = 1.0f;
		
		// add regular hairs
		bool isBeard = SharedGameState.Instance.enableBeard;
		
		// Strands are added in this order, so front hair, then back hair, then mustache take
		// successive vertex blocks in UpdateHairHolders.
		GameObject[] hairs = GameObjectUtilities.FindChildrenWithTag(gameObject, "HairPlacerType1");
		for (int i=0; i<hairs.Length; ++i) {
			AddHair (hairs[i].transform.gameObject, false, totalHairCount++, false);
		}
		
		// add back hairs
		GameObject[] backHairs = GameObjectUtilities.FindChildrenWithTag(gameObject, "BackHair");
		for (int i=0; i<backHairs.Length; ++i) {
			AddHair (backHairs[i].transform.gameObject, false, totalHairCount++, false);
		}
		
		// add the mustache & beard only when beards are enabled
		GameObject[] mustache = GameObjectUtilities.FindChildrenWithTag(gameObject, "Mustache");
		for (int i=0; i<mustache.Length; ++i) {
			// Mustache placeholders become strands only when beards are enabled; otherwise they
			// are destroyed and take no vertex block.
			if (isBeard) {
				AddHair (mustache[i].transform.gameObject, true, totalHairCount++, true);
			} else {
				Destroy(mustache[i].transform.gameObject);
			}
		}
		
		InitHair ();
		
		float minX = float.MaxValue, maxX = float.MinValue;
		
		foreach (HairImplementation hair in this.hairs) {
			if (hair.transform.position.x < minX) {
				minX = hair.transform.position.x;
			}
			if (hair.transform.position.x > maxX) {
				maxX = hair.transform.position.x;
			}
		}
		
		Color leftColor = SharedGameState.Instance.leftRootColor;
		Color rightColor = SharedGameState.Instance.rightRootColor;
		// Root colour is blended by x across the strands. For example, with minX -1 and maxX 1, a
		// strand at x 0 gets t 0.5, halfway between the two root colours.
		float interval = maxX - minX;
		
		foreach (HairImplementation hair in this.hairs) {
			float t = (hair.transform.position.x - minX) / interval;
			hair.rootColor = Color.Lerp (leftColor, rightColor, t);
			hair.InitColors();
		}
		
		UpdateHairHolders ();
		 
		// randomizes the model
		string defaultHaircut = this.defaultHaircut + "_" + Random.Range(1,numberOfHaircuts+1);
		
		SaveContainer.LoadHaircutFromResources(this.gameObject, defaultHaircut);
		
		UpdateMeshValues ();
	}
	
	public void AddTools () {
		// The ColorWheel is taken from the existing AllTools object instead of being added here.
		GameObject tools = GameObject.Find ("AllTools");
		// Each tool sits at its SalonTool index.
		this.tools[(int)SalonTool.NoTool] = gameObject.AddComponent<ToolBase>();
		// Photo mode has no tool of its own; the empty base tool stands in for it.
		this.tools[(int)SalonTool.Photo] = this.tools[(int)SalonTool.NoTool];
		
		this.tools[(int)SalonTool.Comb] = gameObject.AddComponent<ToolComb>();
		this.tools[(int)SalonTool.Comb].head = this;
		
		this.tools[(int)SalonTool.Paint] = gameObject.AddComponent<ToolPaint>();
		this.tools[(int)SalonTool.Paint].head = this;
	
		this.tools[(int)SalonTool.Grow] = gameObject.AddComponent<ToolGrow>();
		this.tools[(int)SalonTool.Grow].head = this;
		
		this.tools[(int)SalonTool.Scissors] = gameObject.AddComponent<ToolScissors>();
		this.tools[(int)SalonTool.Scissors].head = this;
		
		this.tools[(int)SalonTool.Curl] = gameObject.AddComponent<ToolCurl>();
		this.tools[(int)SalonTool.Curl].head = this;
		
		this.tools[(int)SalonTool.Shave] = gameObject.AddComponent<ToolShave>();
		this.tools[(int)SalonTool.Shave].head = this;
		
		this.tools[(int)SalonTool.ColorWheel] = tools.GetComponent<ColorWheel> ();
		this.tools[(int)SalonTool.ColorWheel].head = this;
		
		this.tools[(int)SalonTool.Razor] = gameObject.AddComponent<ToolRazor>();
		this.tools[(int)SalonTool.Razor].head = this;
		
		this.tools[(int)SalonTool.Frizz] = gameObject.AddComponent<ToolFrizz>();
		this.tools[(int)SalonTool.Frizz].head = this;
		
		this.tools[(int)SalonTool.Straighten] = gameObject.AddComponent<ToolStraighten>();
		this.tools[(int)SalonTool.Straighten].head = this;
		
		this.tools[(int)SalonTool.Shower] = gameObject.AddComponent<ToolShower>();
		this.tools[(int)SalonTool.Shower].head = this;
		
		this.tools[(int)SalonTool.Blowdry] = gameObject.AddComponent<ToolBlowdry>();
		this.tools[(int)SalonTool.Blowdry].head = this;
		
		this.tools[(int)SalonTool.Accessory] = gameObject.AddComponent<ToolAccessory>();
		this.tools[(int)SalonTool.Accessory].head = this;
		
		this.tools[(int)SalonTool.Shampoo] = gameObject.AddComponent<ToolShampoo>();
		this.tools[(int)SalonTool.Shampoo].head = this;
		
		this.tools[(int)SalonTool.TShirt] = gameObject.AddComponent<ToolTShirtColor>();
		this.tools[(int)SalonTool.TShirt].head = this;
		
		// The first child receives the animation controller and the finger up and down detectors.
		GameObject handler = gameObject.transform.GetChild(0).gameObject;
		handler.AddComponent<GSNodeAnimationController>();
		
		handler.AddComponent<FingerDownDetector>();
		handler.AddComponent<FingerUpDetector>();
	}
	
	void AddHair (GameObject holder, bool beard, int index, bool mustache)
	{
		// The strand is a new object placed at the placeholder's parent and local pose; the
		// placeholder is destroyed once setup is done.
		GameObject go = new GameObject();
		
		go.transform.parent = holder.transform.parent;
		go.transform.localPosition = holder.transform.localPosition;
		go.transform.localRotation = holder.transform.localRotation;
		
		go.name = "HairPlacer" + index;
		
		HairImplementation implementation = go.AddComponent<HairImplementation>();
		
		// vertCount must be set before Init, which sizes the interpolation table from it.
		implementation.vertCount = verticesPerHair;
		implementation.isBeard = beard;
		implementation.isMustache = mustache;
		// Ribbon half-width is 80% of the placeholder's x scale.
		implementation.width = holder.transform.localScale.x * 0.8f;
		implementation.Init();
		
		hairs.Add(implementation);
		
		if (holder.tag == "BackHair") {
			implementation.isBackHair = true;
		}
		
		// add bounce animation
		Animation anim = go.AddComponent<Animation>();
		// Each strand gets its own copy of the bounce clip, which HairImplementation.Bounce plays.
		AnimationClip originalClip = (AnimationClip) GameObject.Instantiate(Resources.Load("Animation/hair_bounce", typeof(AnimationClip)));
		anim.AddClip(originalClip, "hair_bounce");
		
		Destroy(holder);
	}
	
	Vector3 getCurrentPosition () {
		FingerGestures.Finger finger = FingerGestures.GetFinger(currentFinger);
		// Unlike GetIntersection, this takes a point 4 units along the camera ray instead of a
		// point on the z = 0 plane.
		return Camera.main.ScreenPointToRay(finger.Position).GetPoint (4.0f);
	}
	
	public override void OnFingerDown (FingerEvent e)
	{
		bool updatedFinger = false;
		
		// If a single-touch tool already has a finger down, that stroke ends with zero duration
		// and the new finger becomes the primary one.
		if (currentFinger > -1 && !tools[(int)SharedGameState.Instance.currentTool].isMultiTouch) {
			if (!IgnoreTool()) {
				tools[(int)SharedGameState.Instance.currentTool].FingerUp(getCurrentPosition(),0);
			}
			currentFinger = -1;
		}
		
		if (currentFinger < 0) {
			currentFinger = e.Finger.Index;
			previousPosition = GetIntersection (e.Finger.Position);
			updatedFinger = true;
		} else if (currentSecondFinger < 0) {
			currentSecondFinger = e.Finger.Index;
			previousSecondPosition = GetIntersection (e.Finger.Position);
			
			if (!IgnoreTool()) {
				tools[(int)SharedGameState.Instance.currentTool].SecondFingerDown(previousPosition, previousSecondPosition);
			}
		}
		
		if (updatedFinger) {
			GameObject accessory;
			
			if ( (accessory = TryGrabAccessory(e.Finger.Position)) ) {
				Accessory a = accessory.GetComponent<Accessory>();
				
				if (!a.destroyed) {
					// Touching a live accessory switches to the accessory tool, so the
					// ForceFingerDown below starts the stroke with it.
					SharedGameState.Instance.currentTool = SalonTool.Accessory;
					ToolAccessory tool = (ToolAccessory)tools[(int)SalonTool.Accessory];
					tool.currentAccessory = a;
				}
			}
			
			ForceFingerDown ();
		}
	}
	
	GameObject TryGrabAccessory (Vector3 position) {
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		// Only colliders on layer 14 within 100 units can be grabbed.
		int mask = 1 << 14;
		
		if (Physics.Raycast (ray, out hit, 100f, mask)) {
			return hit.collider.gameObject;
		}
		
		return null;
	}
	
	/// <summary>
	/// Photo mode and NoTool ignore hair input.
	/// </summary>
	bool IgnoreTool (){
		if (SharedGameState.Instance.currentTool == SalonTool.Photo) {
			return true;
		}
		if (SharedGameState.Instance.currentTool == SalonTool.NoTool) {
			return true;
		}
		return false;
	}
	
	public void ForceFingerDown () {
		// Restarts the stroke at the primary finger's current point and resets previousPosition,
		// so the next Action delta starts there. currentFinger must be valid.
		FingerGestures.Finger finger = FingerGestures.GetFinger(currentFinger);
		Vector3 intersect = GetIntersection (finger.Position);
		
		previousPosition = intersect;
		if (!IgnoreTool()) {
			tools[(int)SharedGameState.Instance.currentTool].FingerDown (intersect);
		}
	}
	
	public override void OnFingerUp (FingerEvent e)
	{
		// Only the primary finger ends a stroke; the duration passed is the time since that finger
		// touched.
		if (e.Finger.Index == currentFinger) {
			if (!IgnoreTool()) {
				tools[(int)SharedGameState.Instance.currentTool].FingerUp(getCurrentPosition(), Time.time - e.Finger.StarTime);
			}
			currentFinger = -1;
			
			foreach (HairImplementation implementation in hairs) {
				implementation.touchedLastFrame = false;
			}
			
			currentSecondFinger = -1;
		}
		
		// Any finger release drops the second finger, even a finger that is not being tracked.
		currentSecondFinger = -1;
	}
	
	public override void TryFingerUp ()
	{
		// Unlike OnFingerDown, this does not check IgnoreTool, so the base tool for NoTool and
		// Photo also receives FingerUp.
		if (currentFinger > -1 && !tools[(int)SharedGameState.Instance.currentTool].isMultiTouch) {
			tools[(int)SharedGameState.Instance.currentTool].FingerUp (getCurrentPosition(),0);
			currentFinger = -1;
		}
	}

	void InitHair ()
	{
		meshRenderer = hairHolders.AddComponent<SkinnedMeshRenderer>();
		
		int numberOfVertices = verticesPerHair * hairs.Count;
		
		vertices = new Vector3[numberOfVertices];
		uvs = new Vector2[numberOfVertices];
		colors = new Color[numberOfVertices];
		
		Transform[] bones = new Transform[hairs.Count];
		Matrix4x4[] bindPoses = new Matrix4x4[hairs.Count];
		BoneWeight[] boneWeights = new BoneWeight[numberOfVertices];
		int[] indices = new int[numberOfVertices * 3];
		
		int hairOffset = 0;
		int i = 0;
		
		int j = 0;
		foreach (HairImplementation hair in hairs) {
			// There is one bone per strand with an identity bind pose, so each strand's vertices
			// are stored in that strand's local space.
			bones[hairOffset] = hair.transform;
			bindPoses[hairOffset] = Matrix4x4.identity;
			for (int v = 0; v < verticesPerHair; ++v) {
				// Weight falls off quadratically along the strand: vertex 0 gets 1, vertex 20 gets
				// 0.75 and vertex 39 about 0.05.
				float f = (float)v / verticesPerHair;
				f *= f;
				
				boneWeights[i].boneIndex0 = hairOffset;
				boneWeights[i].weight0 = 1 - f;
				vertices[i++] = Vector3.zero;
			}
			
			hairOffset ++;
		}

		int h = 0;
		foreach (HairImplementation hair in hairs) {
			// Triangles run as a strip over local indices 0 to 37. Odd k swaps the last two
			// indices so every triangle keeps the same winding.
			for (int k=h*verticesPerHair;k<h*verticesPerHair+verticesPerHair-4;k++) {
				if (k%2==1) {
					indices [j++] = k;
					indices [j++] = k+2;
					indices [j++] = k+1;
				}
				else {
					indices [j++] = k;
					indices [j++] = k+1;
					indices [j++] = k+2;
				}
			}
			h ++;
		}
		
		Mesh m = new Mesh ();
		m.name = "HairMesh";
		m.bindposes = bindPoses;
		m.vertices = vertices;
		m.boneWeights = boneWeights;
		m.uv = uvs;
		m.triangles = indices;
		
		m.Optimize();
		m.RecalculateBounds();
		
		meshRenderer.castShadows = true;
		meshRenderer.receiveShadows = false;
		meshRenderer.bones = bones;
		meshRenderer.sharedMesh = m;
		meshRenderer.quality = SkinQuality.Bone1;
		
		meshRenderer.rootBone = hairHolders.transform;
		
		meshRenderer.material = (Material) GameObject.Instantiate(Resources.Load("Materials/HairMaterial", typeof(Material)));
		
		string atlasName = "Textures/HairAtlas";
		
		// Old devices get the low-resolution atlas.
		if (DeviceHelper.IsOldDevice ()) {
			atlasName += "-low";
		}
		
		meshRenderer.material.mainTexture = (Texture2D) Resources.Load (atlasName, typeof(Texture2D));
	}

	void UpdateHairHolders()
	{
		int hairOffset = 0;
		foreach (HairImplementation implementation in hairs) {
			// A strand's block starts at its list position times 40; for example, the third strand
			// uses entries 80 to 119.
			implementation.offset = hairOffset * verticesPerHair;
			implementation.head = this;
			implementation.vertCount = verticesPerHair;
			hairOffset++;
			
			// These calls write into the arrays allocated by InitHair, so this method must run
			// after it.
			implementation.UpdatePositions();
			implementation.UpdateColors();
		}
		
		UpdateMeshValues();
	}
	
	Vector3 GetIntersection (Vector3 position)
	{
		Ray r = Camera.main.ScreenPointToRay(position);
		float f = 0;
		
		if (pickerPlane.Raycast(r, out f)) {
			Vector3 point = r.GetPoint (f);
			return point;
		}
		
		// A ray parallel to the plane or pointing away from it yields the origin.
		return Vector3.zero;
	}
	
	void UpdateMeshValues ()
	{
		// Strands edit only the arrays, so their changes appear only after this copies them into
		// the mesh.
		meshRenderer.sharedMesh.colors = colors;
		meshRenderer.sharedMesh.vertices = vertices;
		meshRenderer.sharedMesh.uv = uvs;
	}
	
	void PlayDropIfNeeded () {
		// About a 10% chance each frame that one random strand tries a drop.
		if (Random.value > 0.9f) {
			int index = Random.Range(0,hairs.Count);
			HairImplementation hair = (HairImplementation)hairs[index];
			hair.PlayDrop();
		}
	}
	
	void Update () {
		PlayDropIfNeeded();
		
		// With no primary finger or an ignored tool, the frame ends before the mesh is refreshed.
		if (currentFinger < 0 || IgnoreTool()) {
			return ;
		}
		
		// handle primary finger touch position
		FingerGestures.Finger finger = FingerGestures.GetFinger(currentFinger);
		Vector3 fingerPosition = GetIntersection(finger.Position);
		
		Vector3 fingerSecondPosition = Vector3.zero;
		bool isFullTouch = false;
		
		if (currentSecondFinger > -1) {
			finger = FingerGestures.GetFinger(currentSecondFinger);
			fingerSecondPosition = GetIntersection(finger.Position);
			isFullTouch = true;
		}
		
		// previousSecondPosition keeps the value taken when the second finger touched; only the
		// primary position is updated each frame.
		tools[(int)SharedGameState.Instance.currentTool].Action(fingerPosition, previousPosition, fingerSecondPosition, previousSecondPosition, isFullTouch);
		
		previousPosition = fingerPosition;
		
		UpdateMeshValues();
	}
}
