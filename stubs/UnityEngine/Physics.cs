// Part of the stand-in for the Unity engine (no Unity code copied; written from the callers): physics, lite.
// Colliders overlap as spheres; rigidbodies move by their velocity; trigger messages as Unity sends them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5 }

	public class Collider : Component
	{
		bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public bool isTrigger;

		// Radius of the sphere this collider counts as, before scaling.
		internal virtual float Radius { get { return 0.5f; } }
		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override float Radius { get { return Math.Max(size.x, Math.Max(size.y, size.z)) * 0.5f; } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		[NonSerialized] Vector3 moved;
		internal override float Radius { get { return radius; } }

		/// <summary>
		/// Always true here, unlike Unity, which sets it from the collisions of the last Move.
		/// </summary>
		public bool isGrounded { get { return true; } }
		public Vector3 velocity { get { return moved; } }
		public void Move(Vector3 motion)
		{
			// The motion is applied whole, with no collision or slope handling and no
			// CollisionFlags returned, unlike Unity's Move.
			transform.position += motion;
			moved = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
		}
		public bool SimpleMove(Vector3 speed)
		{
			// Drops the vertical part and adds no gravity, then always returns true, unlike
			// Unity's SimpleMove, which applies gravity and returns whether the controller is
			// grounded.
			Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 centerOfMass;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		// mass 1: a force and an acceleration change the velocity alike
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force * Time.deltaTime; }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { touching = new HashSet<(Collider, Collider)>(); }

		static bool ActiveInScene(GameObject go) { return go.activeFlag && !go.asset && !go.destroyed; }

		// One frame: rigidbodies move by their velocity, then trigger messages for overlapping pairs.
		internal static void Step(float dt)
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in Engine.SceneObjects.ToArray())
			{
				if (!ActiveInScene(go)) continue;
				foreach (Component c in go.components)
				{
					if (c.destroyed) continue;
					Rigidbody rb = c as Rigidbody;
					if (rb != null) go.transform.position += rb.velocity * dt;
					Collider col = c as Collider;
					if (col != null && col.enabled) colliders.Add(col);
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> enter = new List<(Collider, Collider)>(), stay = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject) continue;
					// A CharacterController overlapping a collider that is not a trigger also
					// counts, and OnTriggerExit is never sent, unlike Unity.
					if (!(a.isTrigger || b.isTrigger || a is CharacterController || b is CharacterController)) continue;
					float r = a.WorldRadius + b.WorldRadius;
					if ((a.transform.position - b.transform.position).sqrMagnitude > r * r) continue;
					(Collider, Collider) pair = (a, b);
					now.Add(pair);
					(touching.Contains(pair) ? stay : enter).Add(pair);
				}
			touching = now;
			foreach ((Collider a, Collider b) in enter) { Send(a, b, "OnTriggerEnter"); Send(b, a, "OnTriggerEnter"); }
			foreach ((Collider a, Collider b) in stay) { Send(a, b, "OnTriggerStay"); Send(b, a, "OnTriggerStay"); }
		}

		static void Send(Collider to, Collider other, string message)
		{
			if (to.destroyed || other.destroyed || !ActiveInScene(to.gameObject)) return;
			Engine.SendToObject(to.gameObject, message, other);
		}
	}
}
