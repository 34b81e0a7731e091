// Typed command for the pointer: a click (left mouse button down for one frame, up the next) at a screen point.
using System.Globalization;
using UnityEngine;

namespace Host
{
	static class Pointer
	{
		[Command("click", "click <x> <y> (screen pixels, origin bottom left)")]
		static double Click(string rest)
		{
			string[] xy = rest.Split(' ');
			Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
			Input.Click(0);
			return 0;
		}
	}
}
