// Stand-in for the Unity engine's text editor and GUI clipboard: Copy puts the selected text on the clipboard the host shows.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text = "";
		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? ""; }
	}

	public static class GUIUtility
	{
		/// <summary>The system clipboard.</summary>
		public static string systemCopyBuffer { get; set; } = "";
	}

	public class TextEditor
	{
		public GUIContent content = new GUIContent();
		string selected = "";
		/// <summary>Focus selects all of the content.</summary>
		public void OnFocus() { selected = content.text; }
		public bool Copy()
		{
			if (selected.Length == 0) return false;
			GUIUtility.systemCopyBuffer = selected;
			return true;
		}
	}
}
