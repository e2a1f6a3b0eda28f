// Stand-in for the Unity engine: a plain physics of boxes on world axes, a floor at y 0 for character
// controllers, rigidbodies with gravity, and trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal virtual Vector3 Extent { get { return size; } }
		internal Vector3 Min { get { return Middle - Vector3.Scale(transform.lossyScale, Extent) / 2; } }
		internal Vector3 Max { get { return Middle + Vector3.Scale(transform.lossyScale, Extent) / 2; } }
		Vector3 Middle { get { return transform.position + Vector3.Scale(transform.lossyScale, center); } }
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

		internal bool Overlaps(Collider other)
		{
			Vector3 a = Min, b = Max, c = other.Min, d = other.Max;
			return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
		}

		internal bool Meets(Vector3 point, float radius)
		{
			Vector3 a = Min, b = Max;
			Vector3 near = new Vector3(Mathf.Clamp(point.x, a.x, b.x), Mathf.Clamp(point.y, a.y, b.y), Mathf.Clamp(point.z, a.z, b.z));
			return (near - point).sqrMagnitude <= radius * radius;
		}
	}

	/// <summary>Moves its object and stops it at the floor, y 0; its box is 2 radius wide and height tall.</summary>
	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public bool isGrounded { get; private set; }

		internal override Vector3 Extent { get { return new Vector3(radius * 2, height, radius * 2); } }

		/// <summary>
		/// Other colliders never block the move here and nothing is returned, unlike Unity's Move,
		/// which collides and returns CollisionFlags.
		/// </summary>
		public void Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			isGrounded = p.y <= 0;
			if (isGrounded) p.y = 0;
			transform.position = p;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;

		public void AddForce(Vector3 force) { velocity += force * Host.FrameTime / mass; }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default" };
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		/// <summary>Each new name takes the next free user layer, from 8.</summary>
		public static int NameToLayer(string layerName)
		{
			// An unknown name is added as a new layer here, where Unity's NameToLayer returns -1.
			int i = names.IndexOf(layerName);
			if (i < 0) { names.Add(layerName); i = names.Count - 1; }
			return i == 0 ? 0 : i + 7;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<int> ignored = new HashSet<int>();
		static HashSet<long> touching = new HashSet<long>();

		static int LayerPair(int a, int b) { return System.Math.Min(a, b) * 32 + System.Math.Max(a, b); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) ignored.Add(LayerPair(layer1, layer2)); else ignored.Remove(LayerPair(layer1, layer2));
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Host.colliders)
				if (c.Live && (layerMask & 1 << c.gameObject.layer) != 0 && c.Meets(position, radius)) found.Add(c);
			return found.ToArray();
		}

		/// <summary>Moves the rigidbodies, then sends OnTriggerEnter to both objects of each pair that begins to overlap.</summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			List<Collider> live = new List<Collider>(), movers = new List<Collider>();
			foreach (Collider c in Host.colliders)
			{
				if (!c.Live) continue;
				live.Add(c);
				Rigidbody body = c.rigidbody;
				if (body != null || c is CharacterController) movers.Add(c);
			}
			foreach (Collider c in movers)
			{
				Rigidbody body = c.rigidbody;
				if (body == null || body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				c.transform.position += body.velocity * dt;
			}
			HashSet<long> now = new HashSet<long>();
			List<Collider[]> entered = new List<Collider[]>();
			foreach (Collider a in movers)
				foreach (Collider b in live)
				{
					// Pairs without a trigger are skipped, so no OnCollisionEnter and no push
					// between solid bodies happens here as it would in Unity.
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
					if (ignored.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer)) || !a.Overlaps(b)) continue;
					long key = a.Id < b.Id ? (long)a.Id << 32 | (uint)b.Id : (long)b.Id << 32 | (uint)a.Id;
					if (now.Add(key) && !touching.Contains(key)) entered.Add(new Collider[] { a, b });
				}
			touching = now;
			foreach (Collider[] pair in entered)
			{
				if (pair[0].Live && pair[1].Live) pair[0].gameObject.SendMessage("OnTriggerEnter", pair[1]);
				if (pair[0].Live && pair[1].Live) pair[1].gameObject.SendMessage("OnTriggerEnter", pair[0]);
			}
		}
	}
}
