/*
 * Draws a full-screen background and a left-to-right progress bar during a timed loading phase,
 * then stops drawing. Awake publishes the instance in the static load and falls back to Resources
 * textures. Update advances parts, and OnGUI draws the bar scaled from a 1440x900 layout.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

	public Texture BackgroundTex ;
	public Texture ProgressTex ;
	[HideInInspector]
	public  bool bDrawLoadind = true;

	public int lastTime = 600 ;
	private float loadingTimeDelta;

	private float progressWidth;
	private int 	parts = 0;
	public float posX = 559;
	public float posY = 536;

	public static Loading load = null ;

	private float scaleX;
	private float scaleY;

	void	Awake()
	{
		load = this;

		if(BackgroundTex == null)
		{
			BackgroundTex = (Texture)Resources.Load("LoadingProgress/WinBackground");
		}

		if(ProgressTex == null)
		{
			ProgressTex = (Texture)Resources.Load("LoadingProgress/OptionItemBack");
		}

		if(ProgressTex == null)
		{
			Debug.LogError("not get any progress Texture");
		}

		bDrawLoadind = true;
	}


	// Use this for initialization
	void Start () {
		// On a 1920x1080 screen, scaleX is 1.333 and scaleY is 1.2, so posX 559 lands near 745 px.
		scaleX = Screen.width / 1440.0f ;
		scaleY = Screen.height/ 900.0f;
	}
	
	// Update is called once per frame
	void Update () {

		if (bDrawLoadind)
		{
			// parts rises once per 0.02 s of frame time, so the bar fills after lastTime (600)
			// parts, 12 s, at any frame rate.
			loadingTimeDelta += Time.deltaTime;
			while(loadingTimeDelta >= 0.02f)
			{
				loadingTimeDelta -= 0.02f;
				parts++;
			}
		}

		if(parts >= lastTime)
		{
			bDrawLoadind = false;
		}
	}

	void OnGUI()
	{
		if (bDrawLoadind)
		{
			// Fraction from 0 to 1; parts 300 gives 0.5. It scales both the drawn width and the
			// source rect width, so the texture is cropped rather than squeezed.
			progressWidth = (float)parts/ (float)lastTime;
			if(BackgroundTex!= null)
			{
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), BackgroundTex);
			}
			// OnGUI runs for several event types, and Graphics.DrawTexture is only issued on
			// Repaint.
			if(ProgressTex != null && Event.current.type.Equals(EventType.Repaint))
			{
				Graphics.DrawTexture(new Rect(posX*scaleX, posY*scaleY, progressWidth*ProgressTex.width*scaleX , ProgressTex.height*scaleY), ProgressTex, new Rect(0, 0, progressWidth, 1),0,0,0,0);
			}
		}
	}
}
