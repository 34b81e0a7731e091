using UnityEngine;

/// <summary>
/// While held, this logs once every deltaTime seconds; OnPressed resets the timer so the first log
/// comes deltaTime after the press, not at once.
/// </summary>
public class pressButtonEvent : MonoBehaviour {

	private UIButton		button;
	private bool			pressed = false;
	private float			pressTime;
	public float			deltaTime = 0.3f;

	// Use this for initialization
	void Start () {
		button = this.GetComponent<UIButton>();
	}
	
	// Update is called once per frame
	void Update () {
		if(pressed && (Time.time - pressTime > deltaTime))
		{
			pressTime = Time.time;
			Debug.Log("press button event");	//按钮事件
		}
	}
	public void 		OnPressed()
	{
		pressed = true;
		pressTime = Time.time;
	}
	public void 		OnReleased()
	{
		pressed = false;
	}
}
