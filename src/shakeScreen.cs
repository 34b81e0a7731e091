/*
 * Shakes the main camera by jittering its viewport rect. play sets the shake parameters and raises
 * isshakeCamera. Update then counts shakeTime down each frame and picks a new random offset once
 * every 1/fps seconds. Both stop and the end of the countdown put the rect back to the full
 * screen.
 */
using UnityEngine;

public class shakeScreen : MonoBehaviour
{
	[HideInInspector]
	public bool isshakeCamera = false;
	public float shakeTime = 2f;
	public float fps = 20f;
	public float frameTime = 0.03f;
	float shakeDelta = 0.005f;

	public void play()
	{
		isshakeCamera = true;
		shakeTime = 1f;
		fps = 20;
		frameTime = 0.03f;
		shakeDelta = 0.005f;
	}

	public void stop()
	{
		isshakeCamera = false;
		Camera.main.rect = new Rect(0f, 0f, 1f, 1f);
	}

	public void play(float skTime, float fpss, float fmTime, float skDelta)
	{
		isshakeCamera = true;
		shakeTime = skTime;
		fps = fpss;
		frameTime = fmTime;
		shakeDelta = skDelta;
	}

	/// <summary> 
	/// Update is called every frame.  
	/// </summary>  
	void Update()
	{

		if (isshakeCamera)
		{
			//如果屏幕震动打开
			if (shakeTime > 0)
			{
				//震动维持的时间	
				shakeTime -= Time.deltaTime;
				if (shakeTime <= 0)
				{
					// 震动时间达到时，震动业务完成，将摄像机复原	
					Camera.main.rect = new Rect(0f, 0f, 1f, 1f);
					isshakeCamera = false;
					shakeTime = 0;
					fps = 0;
					frameTime = 0;
					shakeDelta = 0;
				}
				else
				{
					//维持震动状态时	
					frameTime = frameTime + Time.deltaTime;
					// With fps 20 the offset changes once frameTime passes 0.05 seconds, and each
					// axis gets a value between -shakeDelta and shakeDelta.
					if (frameTime > (1.0 / fps))
					{
						frameTime = 0;
						Camera.main.rect = new Rect(shakeDelta * (-1.0f + 2.0f * UnityEngine.Random.value), shakeDelta * (-1.0f + 2.0f * UnityEngine.Random.value), 1f, 1f);
					}
				}
			}
		}
	}
}
