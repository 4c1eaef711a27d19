/*
 * A shampoo blob attached to a hair mesh. Each frame it moves to a chosen head vertex, transformed
 * to world space at a fixed depth, until hair is cleared. DidPlaceInHair places it with a random
 * spin and size and plays the create animation, then the idle one; PlayBounce plays a bounce
 * without cutting into create. The removal coroutines detach the blob from the hair and return it
 * to the pool when done. About nine in ten blobs destroy their extra particle system at start.
 */
using UnityEngine;
using System.Collections;

public class ShampooParticle : MonoBehaviour
{
	public GameObject animationGroup;
	public ParticleSystem shampooParticle;
	/// <summary>
	/// positionIndex is added to hair.offset to pick the head vertex in TargetPosition.
	/// </summary>
	[System.NonSerialized]
	public int positionIndex;
	[System.NonSerialized]
	public HairImplementation hair;
	private float scale;
	
	public Vector3 offset = Vector3.zero;
	
	void Start()
	{
		if (Random.value < 0.9f)
			Object.Destroy(shampooParticle);
	}
	
	void Update()
	{
		// hair is null until placement and again once removal starts, and during that time the
		// blob stops following.
		if (hair == null)
			return;
		transform.position = TargetPosition();
	}
	
	private Vector3 TargetPosition()
	{
		Vector3 p = hair.transform.TransformPoint(hair.head.vertices[positionIndex + hair.offset] + offset);
		if (hair.isBackHair)
		{
			// z is replaced with a fixed depth, -0.03 for back hair and 0.07 otherwise, instead of
			// the vertex's own z.
			p.z = -0.03f;
		}
		else
		{
			p.z = 0.07f;
		}
		return p;
	}
	
	public void DidPlaceInHair()
	{
		transform.position = TargetPosition();
		transform.localRotation = Quaternion.Euler(0, 0, Random.value * 360);
		// The scale is random, between 0.2 and 0.4.
		float s = Random.value * 0.2f + 0.2f;
		transform.localScale = Vector3.one * s;
		StartCoroutine(Appear());
	}
	
	public void Disappear()
	{
		StartCoroutine(FlyAway(Vector3.down));
	}
	
	public void Disappear(Vector3 direction)
	{
		StartCoroutine(FlyAway(direction));
	}
	
	IEnumerator Appear()
	{
		animationGroup.animation.Play("shampoo_create");
		
		while (animationGroup.animation.IsPlaying("shampoo_create"))
			yield return new WaitForEndOfFrame();
		
		animationGroup.animation.Play("shampoo_idle");
	}
	
	IEnumerator FlyAway(Vector3 direction)
	{
		// A random delay of up to 0.55 s staggers blobs that are removed together.
		yield return new WaitForSeconds(Random.value * 0.55f);
		
		hair = null;
		// Detaching keeps the blob where it is in the world while the destroy animation plays.
		transform.parent = null;
		animationGroup.animation.Play("shampoo_destroy");
		while (animationGroup.animation.IsPlaying("shampoo_destroy"))
			yield return new WaitForEndOfFrame();
        ObjectPool.instance.PoolObject(gameObject);
	}
	
	IEnumerator drop()
	{
		hair = null;
		transform.parent = null;
		Vector3 velocity = Vector3.zero;
		// Starts with a random sideways speed in [-1.5, 1.5) and an upward speed of 3, then falls
		// under a gravity of 20 until it is below y = -1.
		velocity.x = Random.value * 3 - 1.5f;
		velocity.y = 3;
		while (transform.position.y > -1)
		{
			velocity.y -= 20 * Time.deltaTime;
			transform.position = transform.position + velocity * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
        ObjectPool.instance.PoolObject(gameObject);
	}
	
	IEnumerator RemoveMe()
	{
		while (transform.localScale.x > 0.01f)
		{
			// Lerping a fraction of the way each frame shrinks the scale roughly exponentially. It
			// stops below 0.01, and scale 1 is restored after pooling so the object can be reused.
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.smoothDeltaTime * 2);
			yield return new WaitForEndOfFrame();
		}
        ObjectPool.instance.PoolObject(gameObject);
		transform.localScale = Vector3.one;
	}

	public void PlayBounce()
	{
		// A bounce is skipped while a bounce or the create animation is playing, so it never cuts
		// them short.
		if (!animationGroup.animation.IsPlaying("shampoo_bounce") && !animationGroup.animation.IsPlaying("shampoo_create"))
		{
			animationGroup.animation.Play("shampoo_bounce");
			StartCoroutine(BounceAnimation());
		}
	}
	
	IEnumerator BounceAnimation()
	{
		while (animationGroup.animation.IsPlaying("shampoo_bounce"))
			yield return new WaitForEndOfFrame();
		
		animationGroup.animation.Play("shampoo_idle");
	}
}
