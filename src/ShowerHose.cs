/*
 * Simulates a shower hose as four 2D control points joined by springs and draws it as a 50-vertex
 * line through a Lagrange polynomial of those points. LateUpdate steps the springs at a fixed 60
 * Hz. It then either moves this object to follow the first point or, while dragging, pins the
 * first point to the attachment. SetDragging switches the spring settings, damps velocities and
 * starts or stops the water particles. The handle turns to follow the direction of the hose end,
 * clamped and smoothed. Start must run before SetDragging, since it creates the velocity array.
 */
using UnityEngine;

public class ShowerHose : MonoBehaviour
{
	public GameObject showerPosition;
	public GameObject hoseAttachment;
	private float timeAccumulation = 0;
	public GameObject showerHandle;

	/// <summary>
	/// Points are in local space and need at least controlPointsCount (4) entries; the simulation
	/// never moves the last one.
	/// </summary>
	public Vector2[] controlPoints;
	private bool isDragging = false;

	/// <summary>
	/// Precomputed basis weights: lagrange[v, i] is the weight of control point i at vertex v.
	/// </summary>
	private float[,] lagrange;
	private LineRenderer lineRenderer;
	private Vector3 startPosition;
	private Vector2[] velocity;
	private float angle = 0;
	
	public ParticleSystem[] particleSystems;

	public float damping = 0.97f;
	//Some configurable parameters
	public float responsiveness = 20.0f;
	public float gravity = -20.0f;
	public float sectionLength = 0.04f;

	private int controlPointsCount = 4;
	private int vertCount = 50;

	/// <summary>
	/// Both modes use the same section length and gravity; dragging makes the springs stiffer (350
	/// vs 80) and more damped (0.8 vs 0.9).
	/// </summary>
	public void SetDragging (bool dragging) {
		if (dragging == false) {
			sectionLength = 0.15f;
			gravity = -4.0f;
			responsiveness = 80.0f;
			damping = 0.9f;
		} else {
			sectionLength = 0.15f;
			gravity = -4.0f;
			responsiveness = 350.0f;
			damping = 0.8f;
		}
		
		//damp velocities
		for (int i = 0; i < velocity.Length; i++) {
			// Velocities are cut to a tenth so that motion built up under the old settings does
			// not carry over.
			velocity[i] *= 0.1f;
		}

		foreach (var particleSystem in particleSystems)
		{
			if (dragging)
			{
				particleSystem.Play();
			}
			else
			{
				particleSystem.Stop();
			}
		}

		isDragging = dragging;
	}

	//Use this for initialization
	void Start () {
		lineRenderer = gameObject.GetComponent<LineRenderer>();
		lineRenderer.SetVertexCount(vertCount);
		startPosition = transform.position;
		
		if (gameObject.GetComponent<MeshFilter>() == null) {
			gameObject.AddComponent<MeshFilter>();	
		}
		
		velocity = new Vector2[controlPointsCount];
		
		// Vertex i is sampled at t = i / (vertCount + 1), so t runs from 0 to 49/51 and never
		// reaches the last control point at t = 1.
		lagrange = new float[vertCount,controlPointsCount];
		float t = 0;
		for (int i = 0; i < vertCount; i++) {
			LagrangeInit(i, t);
			t += 1.0f / (vertCount + 1);
		}
		
	}
	
	
	/// <summary>
	/// Nodes are evenly spaced at 0, 1/3, 2/3 and 1 for four points. Weight i is the product over j
	/// ≠ i of (t - node j) / (node i - node j), so it is 1 at its own node and 0 at the others.
	/// </summary>
	void LagrangeInit(int index, float t)	{		
		float[] indices = new float[controlPointsCount];
		float controlStep = 1.0f / (controlPointsCount - 1);
		for(int i = 0; i < controlPointsCount; i++)
		{
		 	indices[i] = i * controlStep;
		}
		
		for(int i = 0; i < controlPointsCount; i++)
		{
			float numerator = 1;
			for (int j = 0; j < controlPointsCount; j++)
			{
				if (i != j)
				{
				 numerator = numerator * (t - indices[j]) / (indices[i] - indices[j]);
				}
			}
			lagrange[index, i] = numerator;
		}
	}
	
	/// <summary>
	/// Sums the weighted control points for one vertex; the Vector2 result becomes a Vector3 with z
	/// 0.
	/// </summary>
	public Vector3 LagrangeStep(int index)	{
		Vector2 result = Vector2.zero;
		for(int i = 0; i < controlPointsCount; i++) {
			result +=  (controlPoints[i] * lagrange[index, i]);
		}
		return result;
	}

	void UpdateControlPoints(float dt) {
		if (isDragging) {
			// While dragging, point 0 is pinned to the attachment, expressed in this object's
			// local space.
			controlPoints[0] = transform.InverseTransformPoint(hoseAttachment.transform.position);
		}
		
		//temporary variable to store new position while updating
		Vector2[] newPos = new Vector2[controlPointsCount];

		// The loop stops before the last point, so that point stays fixed as the anchor.
		for (int i = 0; i < controlPointsCount - 1; i++)
		{
			Vector2 toLastV = Vector2.zero;
			float mag = 1;
			float diff = 1;
			// Point 0 has no previous neighbour; its zero vector makes that spring term vanish.
			if (i > 0) {
				toLastV = controlPoints[i-1] - controlPoints[i];
				mag = toLastV.magnitude;
				diff = mag - sectionLength;
			}
			
			Vector2 toNextV = controlPoints[i+1] - controlPoints[i];
			float magNext = toNextV.magnitude;
			float diffNext = magNext - sectionLength;
			
			Vector2 F;
			// Spring force: the unit vector to each neighbour times how far that distance exceeds
			// sectionLength, which pulls when stretched and pushes when compressed. Gravity scaled
			// by dt is added to y only.
			F.x = ( toLastV.x / mag ) * diff + ( toNextV.x / magNext ) * diffNext;
			F.y = ( toLastV.y / mag ) * diff + ( toNextV.y / magNext ) * diffNext + gravity * dt;//gravity only applies in Y axis
	 
			// Velocity decays by damping each step and gains force times responsiveness times dt.
			// New positions are staged in newPos so every point is computed from the old
			// positions.
			velocity[i] = velocity[i] * damping + F * responsiveness * dt;
			
			newPos[i] = controlPoints[i] + velocity[i] * dt;
		}
		
		//while dragging the first point stays attached and is not updated
		int offset = (isDragging == true) ? 1 : 0;
		for (int i = offset; i < controlPointsCount - 1; i++) {
			this.controlPoints[i] = newPos[i];
		}
		
	}

	void LateUpdate () {
		// Fixed-step accumulator: a 0.04 s frame runs two 1/60 s steps and carries about 0.0067 s
		// into the next frame.
		float acc = Time.deltaTime + timeAccumulation;
		float timestep = 1.0f / (60.0f);
		while (acc >= timestep) {
			UpdateControlPoints(timestep);
			acc -= timestep;
		}
		timeAccumulation = acc;

		if (!isDragging) {
			transform.position = hoseAttachment.transform.TransformPoint(this.controlPoints[0]);
		} else {
			this.controlPoints[0] = transform.InverseTransformPoint(hoseAttachment.transform.position);
		}
		
		Vector3 pos = startPosition;
		// Curve points are drawn relative to the start position, with z set 0.1 beyond this
		// object's z.
		pos.z = transform.position.z + 0.1f;
		
		// Vertex 0 uses the attachment's actual position rather than the curve.
		lineRenderer.SetPosition(0, pos + transform.InverseTransformPoint(hoseAttachment.transform.position));
		for (int i = 1; i < vertCount; i++) {
			//We set a small offset in the negative z to prevent z-fighting
			lineRenderer.SetPosition(i, pos + LagrangeStep(i) + Vector3.back * i * 0.001f);	
		}
		
		
		
		Vector3 pos0 = LagrangeStep(0);
		Vector3 pos1 = LagrangeStep(1);
		// The angle of the first curve segment is clamped between -0.9π and -π/10, then smoothed
		// by taking 20% of the new value each frame.
		float currentAngle = Mathf.Atan2(pos0.y - pos1.y, pos0.x - pos1.x);
		currentAngle = Mathf.Min(-Mathf.PI/10, currentAngle);
		currentAngle = Mathf.Max(-Mathf.PI*0.9f, currentAngle);
		angle = currentAngle*0.2f + angle * 0.8f;
		// The handle eases toward 90 degrees plus that angle, at a rate of 8 × smoothDeltaTime per
		// frame.
		showerHandle.transform.rotation = Quaternion.Lerp(showerHandle.transform.rotation, Quaternion.Euler(0, 0, 90 + angle * Mathf.Rad2Deg), 8 * Time.smoothDeltaTime);
		
	}
	
}
