// Stand-in for NGUI's tweeners, sliders and text list: a tween runs over its duration while enabled, then calls its finish.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
	/// <summary>
	/// NGUI's Style also has Loop, which restarts the tween from its start. This stub offers only
	/// Once and PingPong, and its onFinished holds plain Actions where NGUI holds EventDelegates.
	/// </summary>
	public enum Style { Once, PingPong }
	public Style style = Style.Once;
	public float duration = 1f;
	/// <summary>What the scene wired as the tween's finish (NGUI's onFinished).</summary>
	public List<Action> onFinished = new List<Action>();
	float factor;
	int direction = 1;

	public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); } }
	public void PlayForward() { direction = 1; enabled = true; }
	public void PlayReverse() { direction = -1; enabled = true; }
	public void ResetToBeginning() { factor = direction > 0 ? 0 : 1; OnUpdate(factor); }

	void Update()
	{
		factor += direction * (duration > 0 ? Time.deltaTime / duration : 1);
		if (style == Style.PingPong && (factor > 1 || factor < 0)) { direction = -direction; factor = Mathf.Clamp01(factor); }
		bool finished = style == Style.Once && (factor >= 1 || factor <= 0);
		factor = Mathf.Clamp01(factor);
		OnUpdate(factor);
		if (finished)
		{
			enabled = false;
			foreach (Action a in onFinished.ToArray()) a();
		}
	}

	protected virtual void OnUpdate(float f) { }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

public class TweenAlpha : UITweener
{
	public float from = 1, to;
	protected override void OnUpdate(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { Color c = w.color; c.a = Mathf.Lerp(from, to, f); w.color = c; }
	}
}

/// <summary>A slider's value stays within 0..1; a change calls what the scene wired to it.</summary>
public class UISlider : MonoBehaviour
{
	float current;
	public List<Action> onChange = new List<Action>();
	public float value
	{
		get { return current; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == current) return;
			current = v;
			foreach (Action a in onChange.ToArray()) a();
		}
	}
}

public class UIScrollBar : UISlider { }

public class UITextList : MonoBehaviour
{
	public readonly List<string> lines = new List<string>();
	public void Add(string text) { lines.Add(text); }
	public void Clear() { lines.Clear(); }
}
