// Stand-in for the Unity engine's 2D physics: bodies moved by their velocity each physics step, box colliders
// whose overlaps call OnTriggerEnter2D / OnTriggerStay2D on both sides, and a ray cast through the boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		// The engine's physics step runs while any collider lives in the scene.
		void Awake() { Physics2D.Attach(); }
		internal virtual Rect WorldBox() { Vector3 p = transform.position; return new Rect(p.x, p.y, 0, 0); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset;
		internal override Rect WorldBox()
		{
			Vector3 s = transform.lossyScale;
			float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
			Vector3 c = transform.TransformPoint(offset);
			return new Rect(c.x - w / 2, c.y - h / 2, w, h);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody2D rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody2D>(); } }
	}

	public static class Physics2D
	{
		static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

		internal static void Attach()
		{
			EngineHost.FixedStep -= Step;
			EngineHost.FixedStep += Step;
		}

		static List<Collider2D> LiveColliders()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (GameObject go in EngineHost.Objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider2D col && col.enabledFlag && !col.destroyed) list.Add(col);
			return list;
		}

		/// <summary>One physics step: awake bodies move by velocity, then overlapping colliders get their trigger messages.</summary>
		static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (GameObject go in EngineHost.Objects.ToArray())
				if (go.activeInHierarchy)
				{
					Rigidbody2D body = go.GetComponent<Rigidbody2D>();
					// Bodies move by velocity alone, with no gravity and no collision response,
					// unlike Unity, where a dynamic Rigidbody2D falls under gravityScale and solid
					// colliders push each other apart.
					if (body != null && !body.sleeping)
						go.transform.position += new Vector3(body.velocity.x * dt, body.velocity.y * dt, 0);
				}

			List<Collider2D> cols = LiveColliders();
			HashSet<(int, int)> now = new HashSet<(int, int)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					// Every overlapping pair on different objects gets trigger messages, with no
					// isTrigger or Rigidbody2D check, unlike Unity, which needs a trigger collider
					// and a body; OnTriggerExit2D is never sent.
					if (a.gameObject == b.gameObject || !EngineHost.IsLive(a) || !EngineHost.IsLive(b) || !Overlaps(a.WorldBox(), b.WorldBox())) continue;
					(int, int) key = a.instanceId < b.instanceId ? (a.instanceId, b.instanceId) : (b.instanceId, a.instanceId);
					now.Add(key);
					string message = touching.Contains(key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
					Send(a, b, message);
					if (EngineHost.IsLive(a) && EngineHost.IsLive(b)) Send(b, a, message);
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Send(Collider2D to, Collider2D other, string message)
		{
			foreach (Component c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour mb && mb.enabledFlag && !mb.destroyed && EngineHost.IsLive(to))
					EngineHost.Invoke(mb, message, other, true);
		}

		static bool Overlaps(Rect a, Rect b)
		{
			return a.x <= b.x + b.width && b.x <= a.x + a.width && a.y <= b.y + b.height && b.y <= a.y + a.height;
		}

		/// <summary>Every live collider whose box the segment from origin along direction (distance long) crosses, nearest first.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
		{
			Vector2 d = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in LiveColliders())
			{
				Rect r = c.WorldBox();
				float tMin = 0, tMax = distance;
				if (!Slab(origin.x, d.x, r.x, r.x + r.width, ref tMin, ref tMax) || !Slab(origin.y, d.y, r.y, r.y + r.height, ref tMin, ref tMax)) continue;
				hits.Add(new RaycastHit2D { collider = c, distance = tMin, point = origin + d * tMin });
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}

		static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
		{
			if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
			tMin = Math.Max(tMin, t1);
			tMax = Math.Min(tMax, t2);
			return tMin <= tMax;
		}
	}
}
