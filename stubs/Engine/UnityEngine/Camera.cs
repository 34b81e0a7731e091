// Stand-in for the Unity engine's orthographic camera, colliders and rigid bodies (shells the built scripts name).
namespace UnityEngine
{
	/// <summary>An orthographic camera looking down +z from its position; the viewport is its rect of the screen.</summary>
	public partial class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera main { get { GameObject go = GameObject.FindWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); } }
		public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }
		/// <summary>
		/// Unlike Unity, the camera's rotation is ignored and the projection is always
		/// orthographic. A point is offset from the camera's position and scaled by the
		/// orthographic extent, so z is only the difference in world z.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			return new Vector3((s.x / Screen.width - rect.x) / rect.width, (s.y / Screen.height - rect.y) / rect.height, s.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v)
		{
			return new Vector3((v.x * rect.width + rect.x) * Screen.width, (v.y * rect.height + rect.y) * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
	}

	public partial class Collider : Component { public bool enabled = true; }
	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public enum RigidbodySleepMode2D { NeverSleep, StartAwake, StartAsleep }
	public partial class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
		public RigidbodySleepMode2D sleepMode = RigidbodySleepMode2D.StartAwake;
		internal bool sleeping;
		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
	}
}
