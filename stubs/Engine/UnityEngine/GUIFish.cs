// Stand-in for the Unity engine's immediate-mode GUI as the fish seats use it: a skin whose label style holds
// colour and font size (GUI.Label itself is in GUI.cs).

namespace UnityEngine
{
	public class GUIStyleState { public Color textColor = Color.black; }
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
	}
	public class GUISkin { public GUIStyle label = new GUIStyle(); }

	public static partial class GUI
	{
		public static GUISkin skin = new GUISkin();
	}
}
