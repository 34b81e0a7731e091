// Stand-in for the Unity engine's background scene load: the scene is ready at once and waits at progress 0.9 until activation is allowed.
namespace UnityEngine
{
	public static partial class EngineHost
	{
		internal static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { loaded = 0.9f };
			System.Action activate = null;
			activate = () =>
			{
				if (!op.allowSceneActivation) return;
				FrameStep -= activate;
				op.done = true;
				LoadLevel(name);
			};
			FrameStep += activate;
			return op;
		}
	}
}
