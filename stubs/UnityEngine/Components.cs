// Stand-in for Unity's built-in components: physics (Raycast against sphere and box colliders,
// Rigidbody, FixedJoint, Collision), Camera, Light, ParticleSystem, Renderer and Material. They
// hold values; nothing is simulated or drawn.
using System;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }

		/// <summary>The nearest hit on an enabled collider of an active object.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (Collider c in Engine.Objects.Where(g => g.Live).SelectMany(g => g.components.OfType<Collider>()))
			{
				if (!c.enabled) continue;
				float d = c.Intersect(ray);
				if (d >= 0f && d <= best)
				{
					best = d;
					hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;

		// Distance along the ray to a box of the transform's scale, or -1 for a miss.
		internal virtual float Intersect(Ray ray)
		{
			Vector3 c = transform.position, h = transform.lossyScale * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { c.x - Math.Abs(h.x), c.y - Math.Abs(h.y), c.z - Math.Abs(h.z) }, max = { c.x + Math.Abs(h.x), c.y + Math.Abs(h.y), c.z + Math.Abs(h.z) };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < min[i] || o[i] > max[i]) return -1f; continue; }
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (far < Math.Max(near, 0f)) return -1f;
			return Math.Max(near, 0f);
		}
	}

	/// <summary>
	/// Adds no size or center of its own: the box is the transform's lossy scale, aligned to the
	/// world axes, so rotation is ignored, unlike Unity's box collider.
	/// </summary>
	public class BoxCollider : Collider { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float Intersect(Ray ray)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 oc = ray.origin - transform.position;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r, disc = b * b - c;
			if (disc < 0f) return -1f;
			float sq = (float)Math.Sqrt(disc), t = -b - sq;
			if (t < 0f) t = -b + sq;
			return t < 0f ? -1f : t;
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float angularDrag = 0.05f;
		bool sleeping;
		/// <summary>
		/// Only sets a flag that nothing clears, since no physics runs; in Unity a sleeping body
		/// wakes on contact or force.
		/// </summary>
		public void Sleep() { sleeping = true; }
		public bool IsSleeping() { return sleeping; }
	}

	public class FixedJoint : Component
	{
		public bool autoConfigureConnectedAnchor = true;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	/// <summary>Built by the host and sent with SendMessage, as the physics engine would.</summary>
	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return Engine.Objects.Where(g => g.Live && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		/// <summary>Orthographic, one pixel one world unit, centred on the camera, looking along +z.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + position.x - Screen.width / 2f, p.y + position.y - Screen.height / 2f, p.z), Vector3.forward);
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public float playbackSpeed = 1f;
		public Color startColor = Color.white;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}
}
