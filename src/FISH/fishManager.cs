using System.Collections.Generic;
using UnityEngine;

namespace FISH
{
	/// <summary>
	/// Makes and releases the scene's fish: instances of the fish prefabs by kind, reused once
	/// released, and the pool of swimming fish and groups, stepped each frame.
	/// </summary>
	public class fishManager
	{
		public fishPool m_fishPool;

		private GameObject[] m_fishPrefabs;
		private Transform m_fishParent;
		private Dictionary<int, List<GameObject>> m_freeFish = new Dictionary<int, List<GameObject>>();
		//已经放出还没有释放的鱼
		private List<fish> m_liveFish = new List<fish>();

		public fishManager(GameObject[] fishPrefabs, Transform fishParent)
		{
			m_fishPrefabs = fishPrefabs;
			m_fishParent = fishParent;
			m_fishPool = new fishPool();
			m_fishPool.init(this);
		}

		public void render()
		{
			m_fishPool.render();
		}

		/// <summary>
		/// A fish of the kind id, ready to swim: a released body of that kind again, or a new one
		/// from the prefab whose fishConfig.ID matches. Null when the scene has no such kind.
		/// </summary>
		public fish newFish(int id, bool canOffScreen)
		{
			GameObject body = null;
			List<GameObject> free;
			if (m_freeFish.TryGetValue(id, out free) && free.Count > 0)
			{
				body = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
			}
			else
			{
				for (int i = 0; i < m_fishPrefabs.Length; i++)
				{
					if (m_fishPrefabs[i].GetComponent<fishConfig>().ID == id)
					{
						body = (GameObject)Object.Instantiate(m_fishPrefabs[i]);
						body.transform.parent = m_fishParent;
						break;
					}
				}
				if (body == null)
				{
					Debug.LogError("no fish prefab of kind " + id);
					return null;
				}
			}

			fish fs = new fish();
			fs.init(body, body.GetComponent<fishConfig>().minOdds);
			fs.add();
			fs.m_canOffScreen = canOffScreen;
			m_liveFish.Add(fs);
			return fs;
		}

		/// <summary>
		/// Takes the fish out of play and keeps its body for the next fish of its kind. A fish
		/// already released is left alone, so callers may release it again.
		/// </summary>
		public void deleteFish(fish fs)
		{
			if (fs == null || !m_liveFish.Remove(fs))
			{
				return;
			}
			fs.remove(false);
			fs.mc_fish.SetActive(false);

			int id = fs.m_fishConfig.ID;
			if (!m_freeFish.ContainsKey(id))
			{
				m_freeFish[id] = new List<GameObject>();
			}
			m_freeFish[id].Add(fs.mc_fish);
		}
	}
}
