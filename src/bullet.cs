/*
 * Moves a bullet by setting its rigidbody2D velocity from its z rotation. It bounces off the
 * camera viewport edges and, while m_bLockFish is set, steers toward the player's locked fish.
 */
using UnityEngine;

public class bullet : MonoBehaviour {

	private Camera mainCamera;
	[HideInInspector]
	public player play;
	public int m_playId=0;
	[HideInInspector]
	public int m_power=1;
	[HideInInspector]
	public int m_iType=0;
	[HideInInspector]
	public int m_bEngine =0;
	[HideInInspector]
	public bool  m_bLockFish=false;
	[HideInInspector]
	public float m_bulletSpeed=0.01f;
	/// <summary>
	/// Heading is z + 90 degrees, so at z = 0 the velocity points along +y.
	/// </summary>
	float addAngle=90;
	void Start () {
		mainCamera = GameObject.FindWithTag("MainCamera").camera;
		m_bEngine=0;
		m_bLockFish=false;
	}

	void Update () {
			Vector2 v = new Vector2(0, 0);
			float  ang=gameObject.transform.eulerAngles.z;
			ang = ang % 360;

			Vector3 pos = transform.position;//bullet position
			Vector3 viewportPoint = mainCamera.WorldToViewportPoint(pos);    //world position to views
				// Left and right edges mirror the angle as 360 - ang and nudge the bullet 0.1
				// inward so it is not still outside next frame. For example, z 30 (heading 120,
				// up-left) becomes 330 (heading 60, up-right). Only the first matching edge is
				// handled per frame, and any bounce drops the lock.
				if(viewportPoint.x <= 0)
				{
						m_bLockFish = false;
						ang = 360 - ang;
						gameObject.transform.eulerAngles = new Vector3(0, 0, ang);
						gameObject.transform.position = new Vector3(pos.x + 0.1f, pos.y, pos.z);
						v.x = m_bulletSpeed * Mathf.Cos((ang+addAngle)/180* Mathf.PI);
						v.y = m_bulletSpeed * Mathf.Sin((ang+addAngle)/180* Mathf.PI);
						gameObject.rigidbody2D.velocity = v;
				}
				else if(viewportPoint.x >= 1)
				{
						m_bLockFish = false;
						ang = 360 - ang;
						gameObject.transform.eulerAngles = new Vector3(0, 0, ang);
						gameObject.transform.position = new Vector3(pos.x - 0.1f, pos.y, pos.z);
						v.x = m_bulletSpeed * Mathf.Cos((ang+addAngle)/180* Mathf.PI);
						v.y = m_bulletSpeed * Mathf.Sin((ang+addAngle)/180* Mathf.PI);
						gameObject.rigidbody2D.velocity = v;
				}
				else if (viewportPoint.y <= 0)
				{
						// Top and bottom edges use 180 - ang. For example, z 150 (heading 240,
						// down-left) becomes 30 (heading 120, up-left).
						m_bLockFish = false;
						ang = 180 - ang;
						gameObject.transform.eulerAngles = new Vector3(0, 0, ang);
			
						gameObject.transform.position = new Vector3(pos.x, pos.y + 0.1f, pos.z);
						v.x = m_bulletSpeed * Mathf.Cos((ang+addAngle)/180* Mathf.PI);
						v.y = m_bulletSpeed * Mathf.Sin((ang+addAngle)/180* Mathf.PI);
						gameObject.rigidbody2D.velocity = v;
				}
				else if (viewportPoint.y >= 1)
				{
						m_bLockFish = false;
						ang =  180 - ang;
						gameObject.transform.eulerAngles = new Vector3(0, 0, ang);
						gameObject.transform.position = new Vector3(pos.x, pos.y - 0.1f, pos.z);
						v.x = m_bulletSpeed * Mathf.Cos((ang+addAngle)/180* Mathf.PI);
						v.y = m_bulletSpeed * Mathf.Sin((ang+addAngle)/180* Mathf.PI);
						gameObject.rigidbody2D.velocity = v;
				}



		if ( m_bLockFish)
		{
			if (play.m_fishLocked != null)
			{
					if(play.m_fishLocked.m_fishConfig.box2d.enabled)
					{

						Vector3 toFish =play.m_fishLocked.m_pos-gameObject.transform.position;
						float distance = Vector3.Distance(play.m_fishLocked.m_pos, gameObject.transform.position);
						// Pointing transform.up at the fish rotates the bullet, and the new z
						// angle is read back to build the velocity.
						gameObject.transform.up =toFish;
						float  angle=gameObject.transform.eulerAngles.z;
						ang = ang%360;

					v.x= m_bulletSpeed*Mathf.Cos((angle+addAngle)/180*Mathf.PI);
					v.y= m_bulletSpeed*Mathf.Sin((angle+addAngle)/180*Mathf.PI);
					gameObject.rigidbody2D.velocity=v;
				}
			}
			else
			{
				// The lock is cleared once the player no longer has a locked fish.
				m_bLockFish = false;
			}
		}
		}
}
