/*
 * Turns the tail of a cut hair strand into a separate falling piece. Awake caches the renderer
 * parts and attaches a particle effect as a child. InitWithVertices copies the cut vertices out of
 * the head's shared arrays into a mesh of its own, starts a downward slide and launches two
 * coroutines. One spins the piece until its time runs out or it drops low, then frees the mesh and
 * returns the object to the pool. The other fires a particle burst at the cut point, tinted with
 * the piece's first vertex colour.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class HairCutoff : MonoBehaviour {
	MeshFilter filter;
	MeshRenderer meshRenderer;
	ParticleSystem particle;
	
	void Awake () {
		filter = this.gameObject.GetComponent<MeshFilter>();
		meshRenderer = this.gameObject.GetComponent<MeshRenderer>();
		GameObject particleHolder = (GameObject)GameObject.Instantiate(Resources.Load("Particles/ShaveParticle"));
		particleHolder.transform.parent = transform;
		particleHolder.transform.localPosition = Vector3.zero;
		particle = particleHolder.GetComponent<ParticleSystem>();
	}
	
	public void InitWithVertices (Vector3 [] vertices, Vector2[] uvs, Color [] colors, int offset, int vertexCount, Material material, int count, Vector3 cutPosition) {
		Mesh m = new Mesh();
		
		Vector3 [] myVertices = new Vector3[count];
		Vector2 [] myUvs = new Vector2[count];
		Color [] myColors = new Color[count];
		int [] myIndices = new int[count];
		
		
		int k = 0;
		// Copies the last count vertices of the strand into slots 0 onward. For example,
		// vertexCount 40 and count 10 read strand indices 30 to 39, shifted by offset into the
		// head arrays.
		for (int i = vertexCount - count; i < vertexCount ; i++) {
			myVertices[k] = vertices[i+offset] ; myUvs[k] = uvs[i+offset] ; myColors[k] = colors[i+offset]; myIndices[k]=k;
			k++;
		}
		
		m.vertices = myVertices;
		m.colors = myColors;
		m.uv = myUvs;
		m.SetTriangleStrip(myIndices, 0);
		
		filter.mesh = m;
		meshRenderer.material = material;
		
		PositionAnimation p = this.gameObject.AddComponent<PositionAnimation>();
		p.StartAnimating(this.transform.position - (Vector3.up*3), 1.5f, PositionAnimation.AnimationType.CubicEaseInOut);
		
		StartCoroutine(DestroyMe(1.5f));
		StartCoroutine (StartParticles(cutPosition, myColors[0]));
	}
	
	IEnumerator StartParticles (Vector3 cutPosition, Color color) {
		yield return new WaitForEndOfFrame();
		
		particle.gameObject.transform.position = cutPosition;
		particle.startColor = color;
		
		particle.Play ();
	}
	
	IEnumerator DestroyMe (float delay) {
		float t = 0.0f;
		// Random spin between -100 and 100 degrees per second about z.
		float rotation = (Random.value*200.0f)-100.0f;
		while (t < delay && this.transform.position.y > 0.2f) {
			this.transform.Rotate(new Vector3(0,0,rotation)*Time.deltaTime);
			t+=Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		// The mesh is freed and cleared before pooling so a reused object never shows the old
		// strand.
		Destroy(filter.sharedMesh);
		filter.mesh = null;
		ObjectPool.instance.PoolObject(this.gameObject);
	}
}
