/*
 * Makes the sprite blink while the component is enabled: it is shown for deltaTime seconds and
 * hidden for the next deltaTime, then the cycle clock restarts, so with 0.5 the period is one
 * second.
 */
using UnityEngine;

public class showExplode : MonoBehaviour
{
	public Sprite explode;
	SpriteRenderer sr;
	bool bShowExplode;          //用来控制显示爆炸
	float showTime = 0;           //用来记录时间
	float deltaTime = 0.5f;

	// Use this for initialization
	void Start()
	{
		sr = this.gameObject.GetComponent<SpriteRenderer>();
	}

	// Update is called once per frame
	void Update()
	{
		if (bShowExplode)
		{
			if ((Time.time - showTime) < deltaTime)
			{
				sr.sprite = explode;
				sr.renderer.enabled = true;
			}
			else if ((Time.time - showTime) < deltaTime * 2)
			{
				sr.sprite = null;
				sr.renderer.enabled = false;
			}
			else
			{
				showTime = Time.time;
			}
		}
	}

	void OnEnable()
	{
		bShowExplode = true;
	}

	void OnDisable()
	{
		bShowExplode = false;
	}
}
