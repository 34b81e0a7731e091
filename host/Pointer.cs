// Typed commands for the pointer: a click (left mouse button down for one frame, up the next) at a screen point, a double click.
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

		/// <summary>Two clicks at the point, then the double click the fish scene's sea hands to fishMainUI.currentPlay_doubleClick.</summary>
		[Command("dblclick", "dblclick <x> <y> (a double click on the fish scene's sea)")]
		static double DoubleClick(string rest)
		{
			Click(rest);
			EngineHost.Step(0.05f);
			Click(rest);
			EngineHost.Step(0.05f);
			Component ui = Commands.FindComponent("fishMainUI");
			if (ui != null) ((fishMainUI)ui).currentPlay_doubleClick();
			return 0;
		}
	}
}
