// Pointer and widget commands: a click at a screen point (NGUI's raycast answers for the widget placed there),
// moving a slider, and screen lines for sprites, sliders and text lists.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Host
{
	public static class Widgets
	{
		/// <summary>Screen rects of the widgets that take clicks (those with a collider in the scene file), in build order.</summary>
		static readonly List<KeyValuePair<GameObject, Rect>> rects = new List<KeyValuePair<GameObject, Rect>>();

		/// <summary>A scene gives a widget its screen rect (pixels, origin bottom left as Input.mousePosition).</summary>
		public static void Place(Component widget, float x, float y, float width, float height)
		{
			rects.RemoveAll(p => p.Key == null);
			rects.Add(new KeyValuePair<GameObject, Rect>(widget.gameObject, new Rect(x, y, width, height)));
			UICamera.widgetAt = At;
		}

		/// <summary>The topmost (last placed) active widget whose rect holds the point, or null.</summary>
		public static GameObject At(Vector3 point)
		{
			for (int i = rects.Count - 1; i >= 0; i--)
				if (rects[i].Key != null && rects[i].Key.activeInHierarchy && rects[i].Value.Contains(point)) return rects[i].Key;
			return null;
		}

		[Command("slide", "slide <slider> <0..1>")]
		static double Slide(string rest)
		{
			string[] parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			UISlider slider = (UISlider)Commands.FindComponent("UISlider", parts[0]);
			if (slider == null) { Console.WriteLine("no slider " + parts[0]); return 0; }
			slider.value = float.Parse(parts[1], CultureInfo.InvariantCulture);
			return 0;
		}

		[ModuleInitializer]
		internal static void DescribeMore()
		{
			Func<Component, string> described = Commands.Describe;
			Commands.Describe = c =>
			{
				if (c is UISprite s && s.spriteName.Length > 0 && c.GetComponent<UIButton>() == null) return "sprite " + Commands.Path(c.gameObject) + " [" + s.spriteName + "]";
				if (c is UISlider sl) return "slider " + Commands.Path(c.gameObject) + ": " + sl.value.ToString(CultureInfo.InvariantCulture);
				if (c is UITextList t) return t.lines.Count == 0 ? null : "text " + Commands.Path(c.gameObject) + ": " + string.Join(" | ", t.lines);
				return described(c);
			};
		}
	}
}
