/*
 * Caches loaded AssetBundles by path in one lazily created instance reached through I. Callers
 * register a bundle with AddPathAsset, fetch it with GetAssetBundle and release every bundle at
 * once with Clear.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityNetwork
{
    public class ABMgr
    {
        private static ABMgr sInstance = null;
        public static ABMgr I
        {
            get
            {
                if (sInstance == null)
                    sInstance = new ABMgr();
                return sInstance;
            }
        }

        private Dictionary<string, AssetBundle> m_mapRes = new Dictionary<string, AssetBundle>();

        public ABMgr()
        {
        }

        /// <summary>
        /// Returns null when no bundle was stored under this name.
        /// </summary>
        public AssetBundle GetAssetBundle(string name)
        {
            if (m_mapRes.ContainsKey(name))
                return m_mapRes[name];
            return null;
        }

        public void Clear()
        {
            foreach (KeyValuePair<string, AssetBundle> asset in m_mapRes)
                asset.Value.Unload(false);
            m_mapRes.Clear();
        }

        public void AddPathAsset(string paths, AssetBundle result)
        {
            // The first bundle added for a path is kept; a later one with the same path is
            // ignored.
            if(!m_mapRes.ContainsKey(paths))
            {
                m_mapRes.Add(paths, result);
            }
        }
    }//class
}//namespace
