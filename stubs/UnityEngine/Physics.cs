// Stand-in for the Unity engine (UnityEngine): a plain physics stand-in. Bodies keep mass and velocities,
// joints and colliders hold their values, rays hit the polygon colliders (the terrain); nothing moves a
// transform but the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public float mass = 1;
		public Vector2 velocity;
		public float angularVelocity;
		/// <summary>
		/// Changes velocity at once, as force over mass for one fixed step, while Unity accumulates
		/// the force and applies it in the next physics step.
		/// </summary>
		public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
		/// <summary>
		/// Divides by mass, whereas Unity divides torque by the body's rotational inertia.
		/// </summary>
		public void AddTorque(float torque) => angularVelocity += torque / mass * Time.fixedDeltaTime;
	}

	public class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial;
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}
	public class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };
		public Vector2[] points { get => paths[0]; set => paths[0] = value; }
		public int pathCount { get => paths.Count; set { while (paths.Count < value) paths.Add(new Vector2[0]); paths.RemoveRange(value, paths.Count - value); } }
		public Vector2[] GetPath(int index) => paths[index];
		public void SetPath(int index, Vector2[] points) { if (index >= pathCount) pathCount = index + 1; paths[index] = points; }
	}
	public class Collider : Component { }
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public struct JointMotor2D
	{
		public float motorSpeed, maxMotorTorque;
	}
	public struct JointAngleLimits2D
	{
		public float min, max;
	}
	public struct JointTranslationLimits2D
	{
		public float min, max;
	}
	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public Vector2 anchor;
	}
	public class HingeJoint2D : Joint2D
	{
		public JointMotor2D motor;
		public JointAngleLimits2D limits;
		public bool useMotor, useLimits;
	}
	public class SliderJoint2D : Joint2D
	{
		public JointTranslationLimits2D limits;
	}

	public enum JointDriveMode { None, Position, Velocity, PositionAndVelocity }
	public struct JointDrive
	{
		public JointDriveMode mode;
		public float maximumForce;
	}
	public class ConfigurableJoint : Component
	{
		public JointDrive zDrive, angularYZDrive;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Collider2D collider;
		public Collision2D(GameObject other) { gameObject = other; collider = other.GetComponent<Collider2D>(); }
	}
	public struct ContactPoint
	{
		public Vector3 point;
	}
	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Collision(GameObject other) { gameObject = other; collider = other.GetComponent<Collider>(); }
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Car", "Wall" };
		public static int NameToLayer(string name) => System.Array.IndexOf(names, name);
	}

	public struct RaycastHit2D
	{
		public Vector2 point, normal;
		public float distance;
		public Collider2D collider;
		public Transform transform => collider?.transform;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which changes which layers collide.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }

		/// <summary>The nearest crossing of the ray with an edge of an active polygon collider.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			// Only polygon collider edges are tested; circle and box colliders are never hit,
			// unlike Unity, which tests every 2D collider.
			RaycastHit2D best = new RaycastHit2D { distance = distance };
			Vector2 d = direction.normalized;
			foreach (PolygonCollider2D c in Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<PolygonCollider2D>()).Where(c => c.enabled))
				for (int p = 0; p < c.pathCount; p++)
				{
					Vector2[] pts = c.GetPath(p).Select(v => (Vector2)c.transform.TransformPoint(v)).ToArray();
					for (int i = 0; i < pts.Length; i++)
					{
						Vector2 a = pts[i], e = pts[(i + 1) % pts.Length] - a;
						float den = d.x * e.y - d.y * e.x;
						if (Mathf.Abs(den) < 1e-6f) continue;
						Vector2 ao = a - origin;
						float t = (ao.x * e.y - ao.y * e.x) / den, s = (ao.x * d.y - ao.y * d.x) / den;
						if (t < 0 || t > best.distance || s < 0 || s > 1) continue;
						Vector2 n = new Vector2(-e.y, e.x).normalized;
						best = new RaycastHit2D { point = origin + d * t, normal = n.x * d.x + n.y * d.y > 0 ? -n : n, distance = t, collider = c };
					}
				}
			return best;
		}
	}
}
