// Stand-in for the Unity engine's immediate-mode GUI (GUI.Label, GUI.DrawTexture, Graphics.DrawTexture): what the last
// OnGUI pass drew is kept as lines the host shows.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static partial class GUI
	{
		static readonly List<string> drawn = new List<string>();

		/// <summary>Host side: what the OnGUI calls of the latest frame drew.</summary>
		public static IEnumerable<string> Drawn { get { return drawn.ToArray(); } }

		/// <summary>Before each OnGUI pass, and for a clean engine.</summary>
		internal static void Clear() { drawn.Clear(); }
		internal static void Record(string what) { drawn.Add(what); }

		internal static string Place(Rect r)
		{
			return string.Format(CultureInfo.InvariantCulture, "at {0:0.#},{1:0.#} size {2:0.#}x{3:0.#}", r.x, r.y, r.width, r.height);
		}

		public static void Label(Rect position, string text) { Record("label: " + text); }
		public static void DrawTexture(Rect position, Texture image) { Record("texture " + image.name + " " + Place(position)); }
	}

	public static class Graphics
	{
		/// <summary>Draws the sourceRect part (0..1 of the texture) into screenRect.</summary>
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder)
		{
			GUI.Record("texture " + texture.name + " " + GUI.Place(screenRect) + string.Format(CultureInfo.InvariantCulture, ", {0:0.00} of its width", sourceRect.width));
		}
	}
}
