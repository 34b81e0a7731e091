using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads a list of bundles one after another from the cache or by download, keeps each in ABMgr,
/// reports progress as a 0..1 fraction of the whole list and calls complete when all are done.
/// </summary>
public class WwwLoaderManager : MonoBehaviour
{
    private static WwwLoaderManager _instance;

    /// <summary>
    /// Made on first use, so it exists before any caller's Awake.
    /// </summary>
    public static WwwLoaderManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("WwwLoaderManager").AddComponent<WwwLoaderManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// progress gets (path, current 0..1, total 1). tag names the caller's load.
    /// </summary>
    public void Loader(IList<WwwLoaderPath> paths, Action<string, float, float> progress, Action complete, string tag)
    {
        StartCoroutine(loadAll(paths, progress, complete));
    }

    private IEnumerator loadAll(IList<WwwLoaderPath> paths, Action<string, float, float> progress, Action complete)
    {
        for (int i = 0; i < paths.Count; i++)
        {
            WWW www = WWW.LoadFromCacheOrDownload(paths[i].url, paths[i].version);

            while (!www.isDone)
            {
                progress(paths[i].url, (i + www.progress) / paths.Count, 1.0f);
                yield return null;
            }

            if (www.error == null)
            {
                UnityNetwork.ABMgr.I.AddPathAsset(paths[i].url, www.assetBundle);
            }
            else
            {
                Debug.LogError("加载资源出错" + paths[i].url + " " + www.error);
            }

            progress(paths[i].url, (i + 1.0f) / paths.Count, 1.0f);
        }

        complete();
    }
}
