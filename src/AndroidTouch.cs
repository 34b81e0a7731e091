/*
 * Turns pointer input into main-camera movement. Update polls the mouse axes each frame.
 * MobileInput reads touches: one finger drags the camera in its local X/Y plane and records where
 * the touch began so the release point can be sorted into a horizontal or vertical swipe. Two
 * fingers move the camera along its local Z axis.
 */
using UnityEngine;

public class AndroidTouch : MonoBehaviour {
	
	/// <summary>
	/// Set when a single touch begins; read at release to compare start and end positions.
	/// </summary>
	Vector2 m_screenpos=new Vector2();
	// Use this for initialization
	void Start () {
		// Without this, touchCount stays at most one and the two-finger branch in MobileInput is
		// never reached.
		Input.multiTouchEnabled=true;
	}
	
	// Update is called once per frame
	void Update () {
		DesktopInput();
	}
	
	void DesktopInput()
	{
		float x = Input.GetAxis("Mouse X");//鼠标X轴的偏移量
		float y = Input.GetAxis("Mouse Y");//鼠标Y轴的偏移量
		if (x != 0 || y != 0)//偏移量不为0，移动鼠标过程
		{
			if (Input.GetMouseButton(0))
			{
			}
		}
	}

	void MobileInput()
	{
		if (Input.touchCount > 0)//屏幕上触控点的数量大于0
		{
			if (Input.touchCount == 1)//触控点有一个，单指控制
			{
				if (Input.touches[0].phase == TouchPhase.Began)//按下
					m_screenpos = Input.touches[0].position;//记录按下的位置
				else if (Input.touches[0].phase == TouchPhase.Moved)//移动
				{
					// deltaPosition is in pixels and is scaled by frame time. A 100 px move in a
					// 0.016 s frame moves the camera 1.6 units.
					Camera.main.transform.Translate(new Vector3(Input.touches[0].deltaPosition.x * Time.deltaTime, Input.touches[0].deltaPosition.y * Time.deltaTime, 0));//移动摄像机
				}
				if (Input.touches[0].phase==TouchPhase.Ended&&Input.touches[0].phase!=TouchPhase.Canceled)//抬起
				{
					Vector2 pos1=Input.touches[0].position;//获取手指离开屏幕时的位置
					// The larger absolute difference picks the axis. For a start of (100,200) and
					// an end of (300,220), 200 > 20 chooses the x branch, and since 100 < 300 the
					// else side runs.
					if (Mathf.Abs(m_screenpos.x - pos1.x) > Mathf.Abs(m_screenpos.y - pos1.y))//控制x或z值
					{
						if (m_screenpos.x > pos1.x)
						{
						}
						else 
						{
						}
					}
					else 
					{
						if (m_screenpos.y > pos1.y)
						{

						}
						else
						{
							
						}
						
					}
				}
			}
			else if (Input.touchCount > 1)//触控点不止一个，双指控制缩放
			{
				Vector2 pos = new Vector2();//触控点1
				Vector2 pos1 = new Vector2();//触控点2
				Vector2 delta = new Vector2();//触控1移动的距离量
				Vector2 delta1 = new Vector2();//触控2移动的距离量
				// Only the first two touches are read. An ended touch stops the loop, so if touch
				// 0 ends, touch 1 is skipped and the camera does not move that frame.
				for (int i = 0; i < 2; i++)
				{
					Touch touch = Input.touches[i];

					
					if(touch.phase == TouchPhase.Ended)//一个拿开则退出
						break;
					if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)//移动或不动
					{
						float distance = 0;//控制的缩放距离
						if (i == 0)
						{
							pos = touch.position;
							delta = touch.deltaPosition;
						}
						else
						{
							pos1 = touch.position;
							delta1 = touch.deltaPosition;
							// For each axis, the delta of whichever touch has the larger
							// coordinate is taken. With pos (500,300) and pos1 (200,400), distance
							// = delta.x + delta1.y.
							if (pos.x > pos1.x)
								distance = delta.x;
							else
								distance = delta1.x;
							if (pos.y > pos1.y)
								distance += delta.y;
							else
								distance += delta1.y;
							//control the down & up
							Camera.main.transform.Translate(0, 0, distance * Time.deltaTime);
						}
					}
				}
			}
		}
	}
}
