// Stand-in for the Unity engine's asset bundles: a bundle lists the prefabs it holds by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AssetBundle : Object
	{
		internal readonly Dictionary<string, Object> contents = new Dictionary<string, Object>();
		public Object Load(string name, Type type) { return contents.TryGetValue(name, out Object o) && type.IsInstanceOfType(o) ? o : null; }
		public void Unload(bool unloadAllLoadedObjects) { contents.Clear(); }
	}
}
