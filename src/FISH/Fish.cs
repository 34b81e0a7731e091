/*
 * Wraps one fish GameObject with the state a path-driven fish needs: type, odds, speed, heading
 * angle, lock flag, current state and its path. init binds the body and hides it. add reactivates
 * it, points its fishConfig back at this object and clears path and group. setFishPath takes a
 * reference on a path, places the fish and enters the path's first state. render is polled to
 * report leaving the screen and, while the collider is enabled, lets the path steer, then turns
 * angle and speed into a rigidbody velocity.
 */
using UnityEngine;

namespace FISH
{
	public class fish 
	{
		[HideInInspector]
		public const int	FISH_POSITION_INIT = 1;
		[HideInInspector]
		public const int	FISH_POSITION_POOL = 2;
		[HideInInspector]
		public const int	FISH_POSITION_OUT = 3;
		[HideInInspector]
		public const int	FISH_POSITION_DIE = 4;
		/// <summary>
		/// SCREEN_T is negative and SCREEN_B positive, so "top" is the lower y bound. The OFFscreen
		/// bounds form a wider rectangle that still applies when m_canOffScreen is true.
		/// </summary>
		[HideInInspector]
		public const float	SCREEN_L = -12;
		[HideInInspector]
		public const float	SCREEN_R = 12;
		[HideInInspector]
		public const float	SCREEN_T = -7.5f;
		[HideInInspector]
		public const float	SCREEN_B = 7.5f;
		[HideInInspector]
		public const float	OFFscreenL = -30;
		[HideInInspector]
		public const float	OFFscreenR = 30;
		[HideInInspector]
		public const float	OFFscreenT = -14.400001f;
		[HideInInspector]
		public const float	OFFscreenB = 14.400001f;


		public int m_type;//tpye of this fish
		public int m_hit;//is it hit
		public int m_childType;
		public int m_odds;
		public bool m_canOffScreen;
		public bool m_bLock =false;
		
		public float m_speed;
		public float m_angle;

		public int m_stateFrame;
		
		public fishState m_curState;
		public Vector3 m_pos;

		/// <summary>
		/// Holds one of the FISH_POSITION_* values.
		/// </summary>
		public int m_curPosition;

		//state group
		public fishPool m_group = null;

		public GameObject mc_fish;
		public fishPath m_fishPath = null;

		public fishConfig m_fishConfig;
		
		public fish()
		{
			m_type = 0;
			m_hit = 0;
			m_childType = 0;
			m_odds = 0;
			m_stateFrame = 0;
			m_canOffScreen = false;
			m_bLock = false;
			m_speed = 0;
			m_angle = 0;

			
			m_curPosition = FISH_POSITION_INIT;
		}

		/// <summary>
		/// Stores the odds, hides the body, puts it on the "fish" sorting layer and caches its
		/// position, z angle and fishConfig. Returns 0 in every case.
		/// </summary>
		public int init(GameObject fishBody , int odds)
		{
			m_odds = odds;

			mc_fish = fishBody;

			if(mc_fish == null)
			{
				Debug.LogError("init fish error");
			}
			mc_fish.gameObject.SetActive(false);

			mc_fish.renderer.sortingLayerName = "fish";

			//init position
			m_pos = mc_fish.transform.position;
			m_angle = mc_fish.transform.eulerAngles.z;

			m_fishConfig = mc_fish.GetComponent<fishConfig>();

			m_canOffScreen = false;

			return 0;
		}

		//clone position
		public void clonePosition(fish fishs)
		{
			mc_fish.transform.position = fishs.mc_fish.transform.position;
		}
		
		//fish is die and dead
		public void delete()
		{
			if(m_fishPath != null)
			{
				m_fishPath.delRef();
			}
			

			//to path--remove from path list
			setFishPath(null, 0, 0,0,0);

			// Marked dead only after the path reference has been released.
			m_curPosition = FISH_POSITION_DIE;
		} 
		
		//while path to change fish group, remove fish from path
		public void remove(bool rem)
		{
			// Unlike delete, this clears the path directly without going through setFishPath,
			// releases the lock and hands the fish to fishConfig.removeFishFromPool.
			if(m_fishPath != null)
			{
				m_fishPath.delRef();
				m_fishPath = null;
			}

			m_bLock = false;
			m_fishConfig.removeFishFromPool();
		}
		
		//remove from path, to group
		public void add()
		{
			if(m_fishPath != null)
			{
				m_fishPath.delRef();
			}
			
			//to path--remove from path list
			setFishPath(null, 0, 0,0,0);
			m_bLock = false;
			m_curPosition = FISH_POSITION_INIT;
			mc_fish.SetActive(true);
			mc_fish.renderer.sortingLayerName = "fish";

		
			// The back-reference is set before initTrig runs.
			m_fishConfig.fishPoint = this;
			m_fishConfig.initTrig();

			//from group remove
			m_group = null;
			// Resets any scale applied while the fish was in use.
			mc_fish.transform.localScale = new Vector3(1, 1, 1);
		}
		
		//set position
		public void setPosition(float x, float y, float angle)
		{
			m_angle = angle;
			mc_fish.transform.position = new Vector3(x, y, 0);
			mc_fish.transform.eulerAngles = new Vector3(0, 0, angle);
		}
		
		public void setPosition(float x, float y)
		{
			mc_fish.transform.position = new Vector3(x, y, 0);
		}

		public void setPosition(Vector3 pos)
		{
			mc_fish.transform.position = pos;
		}

		public void setAngle(float angle)
		{
			m_angle = angle;
			mc_fish.transform.eulerAngles = new Vector3(0, 0, angle);
		}
		
		//render
		public int render()
		{
			m_pos = mc_fish.transform.position;
			if(!m_canOffScreen)
			{
				// Returns 1 once the fish leaves the visible rectangle, unless m_canOffScreen is
				// true. At x = 15 such a fish returns 1, while one allowed off-screen passes this
				// check, since 15 < 30.
				if(m_pos.x > SCREEN_R || m_pos.x < SCREEN_L || m_pos.y > SCREEN_B || m_pos.y < SCREEN_T)
				{
					return 1;
				}
			}

			if(m_pos.x > OFFscreenR || m_pos.x < OFFscreenL || m_pos.y > OFFscreenB || m_pos.y < OFFscreenT)
			{
				return 1;
			}

			// Steering and velocity updates only run while the fish's collider is enabled.
			if(m_fishConfig.box2d.enabled == true)
			{
				if(m_fishPath != null)
				{
					m_fishPath.run(this);
				}

				
				//rotation angle
				m_angle = m_angle % 360;
				setAngle(m_angle);
				
				//set speed function
				mc_fish.gameObject.rigidbody2D.velocity = new Vector2(Mathf.Cos(m_angle * Mathf.PI / 180) * m_speed, Mathf.Sin(m_angle * Mathf.PI / 180) * m_speed);
			}

			return 0;
		}

		//set fish path
		public void setFishPath(fishPath fp, float x, float y, float speed, float angle)
		{
			// A non-null path adds a reference, sets speed, position and angle, then enters
			// fp.m_listState[0], so the path's state list must be non-empty. A null path drops the
			// reference to the current one.
			if(fp != null)
			{
				m_fishPath = fp;
				fp.addRef();
				m_speed = speed;
				setPosition(new Vector3(x,y,0));
				setAngle(angle);
				changeState((fishState)fp.m_listState[0]);
			}
			else
			{
				if(m_fishPath != null)
				{
					m_fishPath.delRef();
				}
				m_fishPath = fp;
			}
		}

		//set fish path
		public void setFishPath(fishPath fp, Vector3 pos, float speed, float angle)
		{
			if(fp != null)
			{
				m_fishPath = fp;
				fp.addRef();

				m_speed = speed;
				setPosition(pos);
				setAngle(angle);
				changeState((fishState)fp.m_listState[0]);
			}
			else
			{
				if(m_fishPath != null)
				{
					m_fishPath.delRef();
				}
				m_fishPath = fp;
			}
		}
		
		//switch to next state
		public void changeState(fishState newstate)
		{
			// The state and frame counter are set before start runs, so start sees the new state
			// at frame 0.
			m_curState = newstate;
			m_stateFrame = 0;
			m_curState.start(this);
		}

		public void setChildType(int type)
		{
			m_childType = type;
		}
	}
}
