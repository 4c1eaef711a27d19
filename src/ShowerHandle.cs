/*
 * Spring, damping and gravity simulation for a shower handle: while it is not dragged, each frame
 * pulls it toward a point just above where it started. Dragging freezes the simulation and runs
 * the water particles.
 */
using UnityEngine;

public class ShowerHandle : MonoBehaviour {

	public ParticleSystem waterParticle;
	public float restLength = 0.01f;
	public float mass = 1;
	public float gravity = -5;
	public float damping = 3;
	public float springConstant = 10;
	
	Vector3 startPosition;
	Vector3 velocity = Vector3.zero;
	
	bool dragging;

	void Start () {
		startPosition = transform.position + Vector3.up * 0.01f;
	}
	
	void UpdateParticleSystems() {
		if (dragging && !waterParticle.isPlaying) {
			waterParticle.Play ();
		} else if (!dragging && waterParticle.isPlaying) {
			waterParticle.Stop();
		}
	}
	
	public void SetDragging(bool dragging) {
		this.dragging = dragging;
		// Zeroing velocity means a released handle starts from rest instead of keeping motion from
		// before the drag.
		velocity = Vector3.zero;

		UpdateParticleSystems();
	}

	void Update ()
	{
		if (dragging)
			return;
		
		Vector3 a = startPosition;
		Vector3 b = transform.position;
				
		float currentLength = Vector3.Distance(b, a);
		// The length check avoids dividing by zero when the handle sits on its anchor; the old
		// velocity alone moves it then.
		if (currentLength > 0) {
			float displacement = currentLength - restLength;
			float offSetX = (b.x - a.x) / (currentLength);
			float offSetY = (b.y - a.y) / (currentLength);
			
			float accelerationX = -springConstant / mass * displacement * offSetX - damping / mass * velocity.x;
			float accelerationY = gravity - springConstant / mass * displacement * offSetY - damping / mass * velocity.y;
			
			velocity.x += accelerationX * Time.deltaTime;
			velocity.y += accelerationY * Time.deltaTime;
		}
		
		transform.position = b + velocity * Time.deltaTime;
		
		Debug.DrawLine (transform.position, startPosition, Color.blue);
	}
}
