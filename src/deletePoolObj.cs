/*
 * Despawns its GameObject back into the named PathologicalGames pool once delTime seconds have
 * passed since it was last enabled.
 */
using UnityEngine;

/// <summary>
/// 删除物体 加入到对象池.
/// </summary>

public class deletePoolObj : MonoBehaviour 
{
	public float delTime = 0.6f;				//delete time
	public string poolName = string.Empty;		//pool name
	
	private float curTime;

	void OnEnable()
	{
		// The timer restarts on every enable, since pooled objects are respawned rather than
		// recreated.
		curTime = Time.time;

		if(poolName == string.Empty)
			Debug.LogError("pool name null");
	}

	//render
	void Update ()
	{
		if(Time.time - curTime >= delTime)
		{
			curTime = Time.time;
			PathologicalGames.PoolManager.Pools [poolName].Despawn (gameObject.transform);
		}
	}
}
