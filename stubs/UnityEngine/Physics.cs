// Stand-in for Unity's physics (UnityEngine): rigid bodies moved by gravity and forces, box colliders,
// raycasts, and the trigger and collision messages sent when a body's collider starts to overlap another.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// Where a ray along the direction enters the box, or NaN if it misses or starts inside.
		internal float Entry(Vector3 origin, Vector3 direction)
		{
			Vector3 o = transform.InverseTransformPoint(origin) - center;
			Vector3 d = transform.InverseTransformPoint(origin + direction) - center - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float start = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				float step = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float half = (axis == 0 ? size.x : axis == 1 ? size.y : size.z) / 2;
				if (Math.Abs(step) < 1e-9f)
				{
					if (Math.Abs(start) > half)
						return float.NaN;
					continue;
				}
				float t1 = (-half - start) / step, t2 = (half - start) / step;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : float.NaN;
		}

		internal (Vector3 min, Vector3 max) Bounds()
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			for (int corner = 0; corner < 8; corner++)
			{
				Vector3 local = center + Vector3.Scale(size / 2, new Vector3(corner % 2 * 2 - 1, corner / 2 % 2 * 2 - 1, corner / 4 * 2 - 1));
				Vector3 p = transform.TransformPoint(local);
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
			return (min, max);
		}
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public float angularDrag = 0.05f;
		public Vector3 velocity, angularVelocity, centerOfMass;
		Vector3 force, torque;

		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			this.force += force;
			torque += Vector3.Cross(position - worldCenterOfMass, force);
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass);
		}

		internal void Step(float dt)
		{
			velocity += (force / mass + Physics.gravity) * dt;
			// The inertia of the body's box about its own axes.
			BoxCollider box = GetComponent<BoxCollider>();
			Vector3 s = box ? box.size : Vector3.one;
			Vector3 inertia = new Vector3(s.y * s.y + s.z * s.z, s.x * s.x + s.z * s.z, s.x * s.x + s.y * s.y) * (mass / 12);
			Quaternion rotation = transform.rotation;
			Vector3 local = Quaternion.Inverse(rotation) * torque;
			angularVelocity += rotation * new Vector3(local.x / inertia.x, local.y / inertia.y, local.z / inertia.z) * dt;
			angularVelocity = angularVelocity * (1 - angularDrag * dt);
			force = torque = Vector3.zero;

			Vector3 center = worldCenterOfMass;
			Quaternion turn = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity);
			transform.rotation = turn * rotation;
			transform.position = center + velocity * dt + turn * (transform.position - center);
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// The nearest hit within the distance; a collider that the ray starts in is passed over.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 d = direction.normalized;
			foreach (BoxCollider box in Engine.Active<BoxCollider>())
			{
				float entry = box.Entry(origin, d);
				if (entry <= maxDistance && entry < hitInfo.distance)
					hitInfo = new RaycastHit { collider = box, point = origin + d * entry, distance = entry };
			}
			return hitInfo.collider != null;
		}

		internal static void Simulate(float dt)
		{
			List<BoxCollider> boxes = Engine.Active<BoxCollider>();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody body in Engine.Active<Rigidbody>())
			{
				body.Step(dt);
				BoxCollider own = body.GetComponent<BoxCollider>();
				if (!own)
					continue;
				var a = own.Bounds();
				foreach (BoxCollider other in boxes)
				{
					if (other.transform.root == body.transform.root)
						continue;
					var b = other.Bounds();
					// Overlap is tested on the world-axis boxes drawn round each rotated box, so
					// tilted boxes can count as touching before they meet; Unity tests the true
					// shapes.
					if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z)
						continue;
					now.Add((own, other));
					if (touching.Contains((own, other)))
						continue;
					// Only the moving body's object gets the message, once when an overlap begins,
					// and the bodies are not pushed apart; Unity sends it to both objects and
					// resolves the contact.
					if (own.isTrigger || other.isTrigger)
						body.gameObject.SendMessage("OnTriggerEnter", other);
					else
						body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = other });
				}
			}
			touching = now;
		}
	}
}
