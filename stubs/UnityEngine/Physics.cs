// Stand-in for the Unity engine: raycasts against box, character and mesh colliders, and rigid
// bodies that keep a velocity. No physics engine: no gravity or collisions.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public Collider collider;

		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest hit along the ray among the colliders of active objects.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default;
			float nearest = float.MaxValue;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.Hit(ray, out float distance, out Vector3 normal) && distance < nearest)
				{
					nearest = distance;
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, normal = normal, collider = c };
				}
			return nearest < float.MaxValue;
		}
	}

	public class Collider : Component
	{
		internal virtual bool Hit(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0;
			normal = Vector3.zero;
			return false;
		}

		/// <summary>
		/// Where a ray from outside enters a box given in this object's local space.
		/// </summary>
		internal bool HitBox(Vector3 center, Vector3 size, Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int faceAxis = 0, faceSide = 0;
			distance = 0;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (Math.Abs(os[i]) > half[i]) return false;
					continue;
				}
				float enter = (-Math.Sign(ds[i]) * half[i] - os[i]) / ds[i], exit = (Math.Sign(ds[i]) * half[i] - os[i]) / ds[i];
				if (enter > near)
				{
					near = enter;
					faceAxis = i;
					faceSide = -Math.Sign(ds[i]);
				}
				far = Math.Min(far, exit);
			}
			if (near < 0 || near > far) return false;
			distance = near;
			normal = transform.TransformDirection(new Vector3(faceAxis == 0 ? faceSide : 0, faceAxis == 1 ? faceSide : 0, faceAxis == 2 ? faceSide : 0));
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Hit(Ray ray, out float distance, out Vector3 normal) => HitBox(center, size, ray, out distance, out normal);
	}

	/// <summary>
	/// Its capsule is taken as the box around it. Move moves the object with no collisions.
	/// </summary>
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;

		internal override bool Hit(Ray ray, out float distance, out Vector3 normal) => HitBox(center, new Vector3(2 * radius, height, 2 * radius), ray, out distance, out normal);

		public void Move(Vector3 motion)
		{
			transform.position += motion;
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		internal override bool Hit(Ray ray, out float distance, out Vector3 normal)
		{
			distance = float.MaxValue;
			normal = Vector3.zero;
			if (sharedMesh == null) return false;
			Vector3[] world = new Vector3[sharedMesh.vertices.Length];
			for (int i = 0; i < world.Length; i++) world[i] = transform.TransformPoint(sharedMesh.vertices[i]);
			int[] t = sharedMesh.triangles;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 a = world[t[i]], e1 = world[t[i + 1]] - a, e2 = world[t[i + 2]] - a;
				Vector3 p = Vector3.Cross(ray.direction, e2), s = ray.origin - a, q = Vector3.Cross(s, e1);
				float det = Vector3.Dot(e1, p);
				if (Math.Abs(det) < 1e-9f) continue;
				float u = Vector3.Dot(s, p) / det, v = Vector3.Dot(ray.direction, q) / det, along = Vector3.Dot(e2, q) / det;
				if (u < 0 || v < 0 || u + v > 1 || along <= 0 || along >= distance) continue;
				distance = along;
				normal = Vector3.Cross(e1, e2).normalized;
			}
			if (Vector3.Dot(normal, ray.direction) > 0) normal = -normal;
			return distance < float.MaxValue;
		}
	}

	/// <summary>
	/// Forces change the velocity as over one fixed step; the fixed step moves the body by it.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;

		public void AddForce(Vector3 force)
		{
			velocity += force * (Engine.FixedTime / mass);
		}

		/// <summary>
		/// Pushes away from the point, falling off linearly to nothing at the radius.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			if (away.magnitude > explosionRadius) return;
			AddForce(away.normalized * explosionForce * (1 - away.magnitude / explosionRadius));
		}
	}

	/// <summary>
	/// Named by IGunPickup only.
	/// </summary>
	public class Collision
	{
	}
}
