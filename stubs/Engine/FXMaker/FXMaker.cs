// Stand-in for FXMaker's effect base class and manager: an effect part hears speed and activation changes made to its tree.
using System.Collections.Generic;
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
	public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { }
	public virtual void OnSetActiveRecursively(bool bActive) { }
}

public static class NsEffectManager
{
	/// <summary>Every effect part in the tree hears the new speed rate, as applied at runtime.</summary>
	public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
	{
		EngineHost.Log("[engine] effect speed " + target.name + " x" + fSpeedRate);
		foreach (NcEffectBehaviour part in Parts(target)) part.OnUpdateEffectSpeed(fSpeedRate, true);
	}

	/// <summary>Every effect part in the tree hears the change, then the whole tree is shown or hidden.</summary>
	public static void SetActiveRecursively(GameObject target, bool bActive)
	{
		foreach (NcEffectBehaviour part in Parts(target)) part.OnSetActiveRecursively(bActive);
		SetTree(target.transform, bActive);
	}

	static void SetTree(Transform t, bool bActive)
	{
		t.gameObject.SetActive(bActive);
		foreach (Transform child in t) SetTree(child, bActive);
	}

	static List<NcEffectBehaviour> Parts(GameObject target)
	{
		List<NcEffectBehaviour> list = new List<NcEffectBehaviour>(target.GetComponents<NcEffectBehaviour>());
		foreach (Transform child in target.transform) list.AddRange(Parts(child.gameObject));
		return list;
	}
}
