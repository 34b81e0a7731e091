// Stand-in for the iTween plug-in: MoveTo along a path and ScaleTo, run frame by frame after their delay with an
// easing curve; on the end the oncomplete message goes to oncompletetarget (an absent receiver is ignored).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	public enum EaseType { linear, easeInOutExpo, easeOutCirc, easeOutElastic }

	enum Kind { Move, Scale }

	class Tween
	{
		public GameObject target;
		public Kind kind;
		public Vector3[] path;
		public Vector3 scaleFrom, scaleTo;
		public bool started;
		public float delay, time, elapsed;
		public EaseType ease;
		public string oncomplete;
		public object oncompleteparams;
		public GameObject oncompletetarget;
	}

	static readonly List<Tween> tweens = new List<Tween>();

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3[] path = args["path"] as Vector3[];
		if (path == null && args["position"] is Vector3 pos) path = new[] { pos };
		// The path is copied now: callers reuse and change their array after the call.
		Add(target, Kind.Move, args, path == null ? new Vector3[0] : (Vector3[])path.Clone(), Vector3.zero);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Add(target, Kind.Scale, args, null, args["scale"] is Vector3 s ? s : target.transform.localScale);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Add(target, Kind.Scale, new Hashtable { { "time", time } }, null, scale);
	}

	/// <summary>Ends every tween running on the object (not on its children), without their callbacks.</summary>
	public static void Stop(GameObject target)
	{
		tweens.RemoveAll(t => t.target == (object)target);
	}

	static void Add(GameObject target, Kind kind, Hashtable args, Vector3[] path, Vector3 scale)
	{
		EngineHost.FrameStep -= Run;
		EngineHost.FrameStep += Run;
		// A new tween of the same kind takes over from one still running on the object.
		tweens.RemoveAll(t => t.target == (object)target && t.kind == kind);
		tweens.Add(new Tween
		{
			target = target, kind = kind, path = path, scaleTo = scale,
			delay = Number(args["delay"]), time = Math.Max(Number(args["time"] ?? 1f), 0.0001f),
			ease = args["easeType"] is EaseType e ? e : EaseType.linear,
			oncomplete = args["oncomplete"] as string,
			oncompleteparams = args["oncompleteparams"],
			oncompletetarget = args["oncompletetarget"] as GameObject ?? target,
		});
	}

	static float Number(object o) { return o == null ? 0 : Convert.ToSingle(o); }

	/// <summary>One frame for every tween: waits out its delay, moves or scales, and ends with its callback.</summary>
	static void Run()
	{
		foreach (Tween t in tweens.ToArray())
		{
			if (t.target == null) { tweens.Remove(t); continue; }
			if (!t.target.activeInHierarchy || !tweens.Contains(t)) continue;
			if (t.delay > 0) { t.delay -= Time.deltaTime; continue; }
			if (!t.started)
			{
				t.started = true;
				if (t.kind == Kind.Scale) t.scaleFrom = t.target.transform.localScale;
				else if (t.path.Length == 1) t.path = new[] { t.target.transform.position, t.path[0] };
			}
			t.elapsed += Time.deltaTime;
			float p = Math.Min(t.elapsed / t.time, 1f);
			float v = Ease(t.ease, p);
			if (t.kind == Kind.Scale) t.target.transform.localScale = t.scaleFrom + (t.scaleTo - t.scaleFrom) * v;
			else if (t.path.Length > 0) t.target.transform.position = OnPath(t.path, v);
			if (p < 1) continue;
			tweens.Remove(t);
			if (t.oncomplete != null && t.oncompletetarget != null)
				t.oncompletetarget.SendMessage(t.oncomplete, t.oncompleteparams, SendMessageOptions.DontRequireReceiver);
		}
	}

	static Vector3 OnPath(Vector3[] path, float v)
	{
		if (path.Length == 1) return path[0];
		float f = v * (path.Length - 1);
		int i = Math.Min((int)Math.Floor(f), path.Length - 2);
		if (i < 0) i = 0;
		Vector3 a = path[i], b = path[i + 1];
		return a + (b - a) * (f - i);
	}

	static float Ease(EaseType ease, float p)
	{
		switch (ease)
		{
			case EaseType.easeOutCirc: return (float)Math.Sqrt(1 - (p - 1) * (p - 1));
			case EaseType.easeInOutExpo:
				if (p <= 0 || p >= 1) return p;
				return p < 0.5f ? (float)Math.Pow(2, 20 * p - 10) / 2 : (2 - (float)Math.Pow(2, -20 * p + 10)) / 2;
			case EaseType.easeOutElastic:
				if (p <= 0 || p >= 1) return p;
				return (float)(Math.Pow(2, -10 * p) * Math.Sin((p * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
			default: return p;
		}
	}
}
