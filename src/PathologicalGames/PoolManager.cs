using UnityEngine;

namespace PathologicalGames
{
	/// <summary>
	/// A single static registry of SpawnPool instances for the whole application.
	/// </summary>
	public static class PoolManager
	{
		/// <summary>
		/// Read-only access to the collection of SpawnPool instances.
		/// </summary>
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}
	
	
	public static class PoolManagerUtils
	{
		/// <summary>
		/// Thin wrappers over GameObject activation.
		/// </summary>
		internal static void SetActive(GameObject obj, bool state)
		{
			obj.SetActive(state);
		}
		
		internal static bool activeInHierarchy(GameObject obj)
		{
			return obj.activeInHierarchy;
		}
	}
	
}
