/*
 * Pools clones per prefab using static lists shared by all callers. buffer maps a prefab's
 * instance ID to its inactive clones, and originID maps each clone's ID back to its prefab. Create
 * reuses the most recently recycled clone or instantiates a new one. Recycle deactivates known
 * clones back into their list and destroys anything that Create did not make. Clones are parented
 * under the Factory object when one exists in the scene.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class Factory : MonoBehaviour {
	
	static Transform mySelf = null;
	
	public static Dictionary<int, List<Transform>> buffer = new Dictionary<int, List<Transform>>();
	
	public static Dictionary<int, int> originID = new Dictionary<int, int>();
	
	public static Transform Create(Transform obj, Vector3 pos, Quaternion rot)
	{
		if(obj == null)
			return null;
		
		Transform lastOne = null;
		
		int prefabId = obj.GetInstanceID();
		
		if(buffer.ContainsKey(prefabId))
		{
			if(buffer[prefabId].Count>0)			
			{							
				List<Transform> freeList = buffer[prefabId];
				// Free clones are reused last-in, first-out.
				lastOne = freeList[freeList.Count-1];
				freeList.RemoveAt(freeList.Count-1);			
				lastOne.position = pos;
				lastOne.rotation = rot;
				
				lastOne.gameObject.SetActive(true);
				if(mySelf)
				{
					lastOne.parent = mySelf;
				}
			}
			else
			{
				lastOne = (Transform)Instantiate(obj, pos, rot);
				originID.Add(lastOne.GetInstanceID(), prefabId);
				if(mySelf)
				{
					lastOne.parent = mySelf;
				}
			}
		}
		else
		{
			buffer.Add(prefabId, new List<Transform>());
			
			lastOne = (Transform)Instantiate(obj, pos, rot);
			originID.Add(lastOne.GetInstanceID(), prefabId);
			if(mySelf)
			{
				lastOne.parent = mySelf;
			}
		}
		
		return lastOne;
	}
	
	public static void Recycle(Transform obj)
	{
		int cloneId = obj.GetInstanceID();
		if(originID.ContainsKey(cloneId))
		{
			
			obj.gameObject.SetActive(false);
			
			// When no Factory object has been awakened, mySelf is null and the clone goes to the
			// scene root.
			obj.parent = mySelf;
			
			List<Transform> freeList = buffer[originID[cloneId]];
			if(freeList!=null)
			{		
				freeList.Add(obj);
				return;
			}
		}
		Destroy(obj.gameObject);
	}
	
	/// <summary>
	/// Unlike the one-argument overload, this keeps the clone's current parent.
	/// </summary>
	public static void Recycle(Transform obj, bool setParentNull)
	{
		int cloneId = obj.GetInstanceID();
		if(originID.ContainsKey(cloneId))
		{
			
			obj.gameObject.SetActive(false);
			
			List<Transform> freeList = buffer[originID[cloneId]];
			if(freeList!=null)
			{		
				freeList.Add(obj);
				return;
			}
		}
		Destroy(obj.gameObject);
	}
	
	void Awake(){
		mySelf = transform;
	}
	
	/// <summary>
	/// Clearing originID makes any later Recycle of an existing clone destroy it instead of pooling
	/// it.
	/// </summary>
	public static void OnDestroy(){
		buffer.Clear();
		originID.Clear();
	}
}
