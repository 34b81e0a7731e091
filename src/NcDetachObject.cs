/*
 * Keeps a separate linked GameObject in step with the effect it sits on, forwarding speed changes
 * and recursive activation to that object through NsEffectManager.
 */
using UnityEngine;

///
///  NcDetachObject
///  オブジェクトを別ゲームオブジェクトにアタッチできるようにする
///
public class NcDetachObject : NcEffectBehaviour
{
	public GameObject m_LinkGameObject;

	///
	/// params : NcDetachObject
	///
	public static NcDetachObject Create(GameObject parentObj, GameObject linkObject)
	{
		// The component goes on parentObj, and linkObject becomes the target of all later
		// forwards.
		NcDetachObject detachObject = parentObj.AddComponent<NcDetachObject>();
		detachObject.m_LinkGameObject = linkObject;
		return detachObject;
	}

	public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
	{
		// Speed is forwarded only for runtime changes.
		if (bRuntime)
		{
			NsEffectManager.AdjustSpeedRuntime(m_LinkGameObject, fSpeedRate);
		}
	}
	
	public override void OnSetActiveRecursively(bool bActive)
	{
		if (m_LinkGameObject != null)
		{
			NsEffectManager.SetActiveRecursively(m_LinkGameObject, bActive);
		}
	}
};
