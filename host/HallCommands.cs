// Typed commands of the hall: a click on a widget that has an NGUI click listener, and a one-finger swipe.
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
	public partial class Commands
	{
		static bool hallDescribed;

		/// <summary>In the hall the screen also shows the scroll bar and the sprites that are no buttons (logo, tables, avatars).</summary>
		public static void DescribeHall()
		{
			if (hallDescribed) return;
			hallDescribed = true;
			Func<Component, string> before = Describe;
			Describe = c => EngineHost.SceneName != "hallScene" ? before(c)
				: c is UIScrollBar b ? "scrollbar " + Path(c.gameObject) + ": " + b.value.ToString("0.00", CultureInfo.InvariantCulture)
				: c is UISprite s && s.GetComponent<UIButton>() == null && s.spriteName.Length > 0 ? "sprite " + Path(c.gameObject) + ": " + s.spriteName
				: before(c);
		}

		[Command("onclick", "onclick <object path, or its end>")]
		static double OnClick(string rest)
		{
			foreach (GameObject go in EngineHost.SceneObjects)
			{
				string p = Path(go);
				UIEventListener l = go.GetComponent<UIEventListener>();
				if (go.activeInHierarchy && l != null && l.onClick != null && (p == rest || p.EndsWith("/" + rest)))
				{
					l.onClick(go);
					return 0;
				}
			}
			Console.WriteLine("nothing to click at " + rest);
			return 0;
		}

		[Command("swipe", "swipe <x1> <y1> <x2> <y2> (screen pixels, one finger)")]
		static double Swipe(string rest)
		{
			float[] v = Array.ConvertAll(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries), x => float.Parse(x, CultureInfo.InvariantCulture));
			Input.SetTouches(new Touch { position = new Vector2(v[0], v[1]), phase = TouchPhase.Began });
			EngineHost.Step(0.02f);
			Input.SetTouches(new Touch { position = new Vector2(v[2], v[3]), phase = TouchPhase.Ended });
			EngineHost.Step(0.02f);
			return 0;
		}
	}
}
