// Stand-in for the Unity engine's player loop (host side): the builder a scene name is registered with.
using System;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		public static Action SceneBuilder(string name) { return scenes.TryGetValue(name, out Action build) ? build : null; }
	}
}
