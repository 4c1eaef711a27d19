// Stand-in for the Unity engine's colliders, raycasts, cameras and screen: box and capsule
// colliders hit-tested in their own space, perspective and orthographic camera projections.
using System;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;

		/// <summary>
		/// Signed distance from a point in the collider's own space to its surface.
		/// </summary>
		internal abstract float Distance(Vector3 local);

		internal abstract Bounds LocalBounds();

		/// <summary>
		/// Sphere-traces the ray in the collider's space; a ray that starts inside does not hit.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float unitsPerWorld = d.magnitude;
			if (unitsPerWorld == 0 || Distance(o) <= 0)
				return false;
			d = d / unitsPerWorld;
			float limit = maxDistance * unitsPerWorld;
			float t = 0;
			// The hit is found by at most 400 sphere-tracing steps within 1e-5 of the surface, so
			// a ray that only grazes a collider can miss, and a hit point can be a little off,
			// where Unity's exact test would hit.
			for (int i = 0; i < 400 && t <= limit; i++)
			{
				float s = Distance(o + d * t);
				if (s < 1e-5f)
				{
					hitInfo.collider = this;
					hitInfo.distance = t / unitsPerWorld;
					hitInfo.point = ray.GetPoint(hitInfo.distance);
					return true;
				}
				t += s;
			}
			return false;
		}

		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds();
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
				Vector3 max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					Vector3 w = transform.TransformPoint(corner);
					min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
					max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override float Distance(Vector3 p)
		{
			Vector3 q = p - center;
			q = new Vector3(Math.Abs(q.x) - size.x * 0.5f, Math.Abs(q.y) - size.y * 0.5f, Math.Abs(q.z) - size.z * 0.5f);
			Vector3 outside = new Vector3(Math.Max(q.x, 0), Math.Max(q.y, 0), Math.Max(q.z, 0));
			return outside.magnitude + Math.Min(Math.Max(q.x, Math.Max(q.y, q.z)), 0);
		}

		internal override Bounds LocalBounds() { return new Bounds(center, size); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2;
		/// <summary>
		/// The axis: 0 x, 1 y, 2 z.
		/// </summary>
		public int direction = 1;

		Vector3 Axis() { return direction == 0 ? Vector3.right : (direction == 1 ? Vector3.up : Vector3.forward); }

		internal override float Distance(Vector3 p)
		{
			Vector3 q = p - center;
			float half = Math.Max(0, height * 0.5f - radius);
			float along = Mathf.Clamp(Vector3.Dot(q, Axis()), -half, half);
			return (q - Axis() * along).magnitude - radius;
		}

		internal override Bounds LocalBounds()
		{
			Vector3 size = Vector3.one * radius * 2 + Axis() * Math.Max(0, height - radius * 2);
			return new Bounds(center, size);
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, distance, layerMask);
		}

		/// <summary>
		/// The nearest hit among the enabled colliders of active objects in the layer mask.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (GameObject g in Engine.objects)
			{
				if (g.destroyed || ((1 << g.layer) & layerMask) == 0 || !g.activeInHierarchy)
					continue;
				foreach (Component c in g.components)
				{
					Collider collider = c as Collider;
					RaycastHit hit;
					if (collider != null && collider.enabled && collider.Raycast(ray, out hit, distance) && (!found || hit.distance < hitInfo.distance))
					{
						hitInfo = hit;
						found = true;
					}
				}
			}
			return found;
		}
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
	}

	/// <summary>
	/// 1024 x 768 unless the host sets it.
	/// </summary>
	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static float dpi = 160;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public RenderTexture targetTexture;
		float _aspect = -1;

		/// <summary>
		/// The first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.objects)
				{
					if (g.tag != "MainCamera" || g.destroyed || !g.activeInHierarchy)
						continue;
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public float aspect
		{
			get { return _aspect > 0 ? _aspect : (float)Screen.width / Screen.height; }
			set { _aspect = value; }
		}

		/// <summary>
		/// The renderer is not rebuilt: a render draws nothing.
		/// </summary>
		public void Render()
		{
		}

		Vector2 HalfSize(float depth)
		{
			float h = orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		Vector2 Ndc(Vector3 screen) { return new Vector2(screen.x / Screen.width * 2 - 1, screen.y / Screen.height * 2 - 1); }

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector2 ndc = Ndc(position);
			Vector2 half = HalfSize(nearClipPlane);
			Vector3 local = new Vector3(ndc.x * half.x, ndc.y * half.y, nearClipPlane);
			Quaternion r = transform.rotation;
			Vector3 direction = orthographic ? Vector3.forward : local;
			return new Ray(transform.position + r * local, r * direction);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 ndc = Ndc(position);
			Vector2 half = HalfSize(position.z);
			return transform.position + transform.rotation * new Vector3(ndc.x * half.x, ndc.y * half.y, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfSize(local.z);
			return new Vector3((local.x / half.x + 1) * 0.5f * Screen.width, (local.y / half.y + 1) * 0.5f * Screen.height, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}
	}
}
