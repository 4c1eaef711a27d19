// Stand-in for the Unity engine's textures, materials, meshes and renderers: textures hold their
// pixels (PNG and JPEG through StbImageSharp, PNG out through StbImageWriteSharp); nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat
	{
		ARGB32 = 5,
		RGB24 = 3,
		ETC_RGB4 = 34,
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
	}

	/// <summary>
	/// Pixels row by row from the bottom, as Unity keeps them.
	/// </summary>
	public class Texture : Object
	{
		internal Color[] pixels = new Color[0];
		internal int w;
		internal int h;

		public int width { get { return w; } }
		public int height { get { return h; } }

		internal void Resize(int width, int height, Color fill)
		{
			w = width;
			h = height;
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = fill;
		}

		internal override Object CloneAsset()
		{
			Texture copy = (Texture)MemberwiseClone();
			copy.pixels = (Color[])pixels.Clone();
			return copy;
		}
	}

	public class Texture2D : Texture
	{
		TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		/// <summary>
		/// The mipmap argument is ignored, so no mip levels exist, unlike Unity, which builds them
		/// when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Resize(width, height, new Color(0, 0, 0, format == TextureFormat.RGB24 ? 1 : 0));
		}

		int Index(int x, int y)
		{
			x %= w;
			y %= h;
			return (y < 0 ? y + h : y) * w + (x < 0 ? x + w : x);
		}

		/// <summary>
		/// Outside the size the texture repeats.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }

		public void SetPixel(int x, int y, Color color)
		{
			if (format == TextureFormat.RGB24)
				color.a = 1;
			pixels[Index(x, y)] = color;
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		/// <summary>
		/// Apply does nothing here, whereas Unity uploads the pixels to the GPU only when it is
		/// called; in this stub, pixel writes are visible at once without it.
		/// </summary>
		public void Apply()
		{
		}

		/// <summary>
		/// Decodes a PNG or JPEG and takes the image's size.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult image;
			try
			{
				image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			Resize(image.Width, image.Height, Color.clear);
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					int i = ((h - 1 - y) * w + x) * 4;
					Color32 c = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
					SetPixel(x, y, c);
				}
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[w * h * 4];
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					Color32 c = pixels[y * w + x];
					int i = ((h - 1 - y) * w + x) * 4;
					data[i] = c.r;
					data[i + 1] = c.g;
					data[i + 2] = c.b;
					data[i + 3] = c.a;
				}
			}
			MemoryStream stream = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}

		/// <summary>
		/// Copies from RenderTexture.active; with none active it reads the screen, which nothing draws
		/// on.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture active = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					Color c = Color.black;
					if (active != null && sx >= 0 && sy >= 0 && sx < active.width && sy < active.height)
						c = active.pixels[sy * active.width + sx];
					if (destX + x < w && destY + y < h)
						SetPixel(destX + x, destY + y, c);
				}
			}
		}
	}

	/// <summary>
	/// Black until something writes its pixels.
	/// </summary>
	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32) { }

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			Resize(width, height, Color.black);
		}

		/// <summary>
		/// Host side: what a render would have drawn.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { pixels[y * w + x] = color; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Find always returns a new shader with the given name, even for a name no shader has,
		/// unlike Unity, which returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one;
		public Vector2 mainTextureOffset = Vector2.zero;
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
			floats = new Dictionary<string, float>(source.floats);
			name = source.name;
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }


		internal override Object CloneAsset() { return new Material(this); }
	}

	/// <summary>
	/// Arrays are copied in and out, as Unity does.
	/// </summary>
	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		Color[] _colors = new Color[0];
		int[] _triangles = new int[0];
		BoneWeight[] _boneWeights = new BoneWeight[0];
		Matrix4x4[] _bindposes = new Matrix4x4[0];

		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])_boneWeights.Clone(); } set { _boneWeights = (BoneWeight[])value.Clone(); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])_bindposes.Clone(); } set { _bindposes = (Matrix4x4[])value.Clone(); } }

		public Color32[] colors32
		{
			get { return Array.ConvertAll(_colors, c => (Color32)c); }
			set { _colors = Array.ConvertAll(value, c => (Color)c); }
		}

		public int vertexCount { get { return _vertices.Length; } }

		/// <summary>
		/// Optimize and RecalculateBounds are empty in this stub, and the mesh keeps no bounds at
		/// all, unlike Unity, which reorders the mesh data and computes bounds from the vertices.
		/// </summary>
		public void Optimize()
		{
		}

		public void RecalculateBounds()
		{
		}

		/// <summary>
		/// The strip is stored as the triangle list and submesh is ignored, unlike Unity, which
		/// treats the indices as a strip for that submesh.
		/// </summary>
		public void SetTriangleStrip(int[] triangles, int submesh) { _triangles = (int[])triangles.Clone(); }

		internal override Object CloneAsset()
		{
			Mesh copy = new Mesh();
			copy.CopyFrom(this);
			return copy;
		}

		internal void CopyFrom(Mesh m)
		{
			_vertices = m.vertices;
			_uv = m.uv;
			_colors = m.colors;
			_triangles = m.triangles;
			_boneWeights = m.boneWeights;
			_bindposes = m.bindposes;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		/// <summary>
		/// Reading mesh returns the shared mesh itself, unlike Unity, which makes a per-filter copy
		/// on first read, so edits here reach every filter sharing it.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows;
		public bool receiveShadows;
		Material _material;
		bool ownMaterial;

		public Material sharedMaterial { get { return _material; } set { _material = value; ownMaterial = false; } }

		/// <summary>
		/// The first read makes the renderer's own copy of its shared material.
		/// </summary>
		public Material material
		{
			get
			{
				if (!ownMaterial && _material != null)
				{
					_material = new Material(_material);
					_material.name += " (Instance)";
				}
				ownMaterial = true;
				return _material;
			}
			set
			{
				_material = value;
				ownMaterial = true;
			}
		}

		internal override void CopyTo(Component clone, Dictionary<Object, Object> map)
		{
			base.CopyTo(clone, map);
			((Renderer)clone).ownMaterial = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public enum SkinQuality
	{
		Auto,
		Bone1,
		Bone2,
		Bone4,
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones;
		public Transform rootBone;
		public SkinQuality quality;

		/// <summary>
		/// No skinning: the baked mesh is a copy of the shared one.
		/// </summary>
		public void BakeMesh(Mesh mesh) { mesh.CopyFrom(sharedMesh); }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }

	}
}
