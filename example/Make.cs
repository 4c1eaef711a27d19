using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a scene file would hold, made in code: objects, colliders, planes, clips, sounds and
/// particles.
/// </summary>
public static class Make
{
	public static GameObject Object(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject g = new GameObject(name);
		if (parent != null)
			g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = localPosition;
		return g;
	}

	public static GameObject Object(string name, GameObject parent) { return Object(name, parent, Vector3.zero); }

	/// <summary>
	/// A prefab root: inactive while it is built, so its scripts never run.
	/// </summary>
	public static GameObject Prefab(string name)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	/// <summary>
	/// An orthographic camera showing size units above and below its centre.
	/// </summary>
	public static Camera Camera(string name, GameObject parent, Vector3 localPosition, float size)
	{
		Camera camera = Object(name, parent, localPosition).AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = size;
		return camera;
	}

	public static BoxCollider Box(GameObject g, Vector3 size)
	{
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	public static CapsuleCollider Capsule(GameObject g, float radius, float height)
	{
		CapsuleCollider capsule = g.AddComponent<CapsuleCollider>();
		capsule.radius = radius;
		capsule.height = height;
		return capsule;
	}

	public static Material Material(string shader, Color color, Texture texture)
	{
		Material m = new Material(Shader.Find(shader));
		m.color = color;
		m.mainTexture = texture;
		return m;
	}

	/// <summary>
	/// A quad with its own material.
	/// </summary>
	public static GameObject Plane(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject g = Object(name, parent, localPosition);
		g.AddComponent<MeshFilter>().sharedMesh = Quad(1, 1);
		g.AddComponent<MeshRenderer>().sharedMaterial = Material("Unlit/Texture", Color.white, null);
		return g;
	}

	/// <summary>
	/// A flat grid of columns by rows vertices, width by height, centred on the origin.
	/// </summary>
	public static Mesh Grid(int columns, int rows, float width, float height)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		for (int y = 0; y < rows; y++)
		{
			for (int x = 0; x < columns; x++)
			{
				float u = x / (columns - 1f), v = y / (rows - 1f);
				vertices.Add(new Vector3((u - 0.5f) * width, (v - 0.5f) * height, 0));
				uvs.Add(new Vector2(u, v));
			}
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.colors = new Color[vertices.Count];
		return mesh;
	}

	public static Mesh Quad(float width, float height) { return Grid(2, 2, width, height); }

	public static AnimationClip Clip(float length, bool loop)
	{
		AnimationClip clip = new AnimationClip();
		clip.length = length;
		clip.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
		return clip;
	}

	/// <summary>
	/// An Animation holding once clips of length seconds; names ending in * loop.
	/// </summary>
	public static Animation Clips(GameObject g, float length, params string[] names)
	{
		Animation animation = g.GetComponent<Animation>();
		if (animation == null)
			animation = g.AddComponent<Animation>();
		foreach (string name in names)
		{
			bool loop = name.EndsWith("*");
			string clipName = name.TrimEnd('*');
			AnimationClip clip = Clip(length, loop);
			clip.name = clipName;
			animation.AddClip(clip, clipName);
		}
		return animation;
	}

	public static AudioSource Sound(GameObject g, string clipPath)
	{
		AudioSource source = g.AddComponent<AudioSource>();
		source.clip = (AudioClip)Resources.Load("Sounds/" + clipPath, typeof(AudioClip));
		return source;
	}

	public static ParticleSystem Particles(GameObject g, float duration, bool loop)
	{
		ParticleSystem particles = g.AddComponent<ParticleSystem>();
		particles.duration = duration;
		particles.loop = loop;
		return particles;
	}

	public static T Widget<T>(string name, GameObject parent, Vector3 localPosition) where T : Component
	{
		GameObject g = Object(name, parent, localPosition);
		g.layer = 8;
		return g.AddComponent<T>();
	}

	/// <summary>
	/// A texture whose colour changes across it: red along x, green along y.
	/// </summary>
	public static Texture2D ColorTexture(int size)
	{
		Texture2D texture = new Texture2D(size, size);
		for (int y = 0; y < size; y++)
			for (int x = 0; x < size; x++)
				texture.SetPixel(x, y, new Color(x / (size - 1f), y / (size - 1f), 0.5f, 1));
		return texture;
	}
}
