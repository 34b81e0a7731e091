/*
 * Builds the scene named by modleName from a single asset bundle: a local XML file lists the
 * objects, and each listed asset is loaded from the bundle and instantiated. Awake frees unused
 * assets, finds the persistent loading overlay by tag, parses the XML and starts the
 * getAndInitResource coroutine. While the download runs, Update scales the overlay's progress bar
 * from wwwDown.progress. When the coroutine sets initAll, Update hides the overlay and fills the
 * bar once. OnDisable releases the bundle and unused assets again.
 */
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System;
using UnityEngine;

public class InitLogin : MonoBehaviour
{

 

    private string xmlPath;
    private string platForm = string.Empty;
    public string modleName = string.Empty; 


    private XmlDocument xmlDocument;

    //这个物体最好放在首先就加载的地方
    GameObject progress;

    GameObject camera;

    GameObject BackPick;

    private Transform progressSlider;

    private WWW wwwDown;

    /// <summary>
    /// The coroutine sets this when it finishes, on success or failure, and Update resets it after
    /// hiding the overlay, so the hide runs once per load.
    /// </summary>
    private bool initAll = false;

    private List<GameObject> sceneObject = new List<GameObject>();

    AssetBundle loadBundle;

    void Awake()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();

        progress = GameObject.FindGameObjectWithTag("loadProgress");

        // The overlay exists only if an earlier scene created it; without it, every progress UI
        // step in this class is skipped.
        if (null != progress)
       {
            progress.GetComponent<setProgressBack>().updateValue();

            camera = progress.transform.FindChild("Camera").gameObject;
           if (null != camera)
            {
                BackPick = camera.transform.FindChild("loadProgress").gameObject;

               progressSlider = BackPick.transform.FindChild("progress");

               camera.SetActive(false);
           }
       }
        
        platForm = "windows/";
        
        xmlPath = "file://" + Application.streamingAssetsPath + "/AllXml/" + modleName + ".xml";

        // The file URL is passed straight to XmlDocument.Load; getXmlFromLocal would pass XML text
        // to this path argument instead.
        ParseXml(xmlPath);
    }

    private IEnumerator getXmlFromLocal()
    {
        WWW www = new WWW(xmlPath);

        yield return www;

        if (www.error == null)
        {
            ParseXml(www.text);
        }

        www = null;
    }


    private void ParseXml(string path)
    {
        xmlDocument = new XmlDocument();
        xmlDocument.Load(path);
        StartCoroutine(getAndInitResource());

    }

    private IEnumerator getAndInitResource()
    {
        string prefabPath = string.Empty;

        if (0 == UnityNetwork.playShareData.GAME_LOAD_TYPE)
        {
            prefabPath = UnityNetwork.playShareData.IP_local + platForm + modleName + "/{0}.assetbundle";
        }
        else
        {
            prefabPath = UnityNetwork.playShareData.IP_web + platForm + modleName + "/{0}.assetbundle";
        }

        // The bundle is named after the model as well. Example: with modleName "login" and type 0,
        // the URL is IP_local + "windows/login/login.assetbundle".
        prefabPath =string.Format(prefabPath, modleName); 


        initAll = false;

        if (null != camera)
        {
            camera.SetActive(true);
        }


        // Reuses a cached bundle when GAME_LOAD_VERSION matches the cached version. wwwDown is
        // kept in a field so that Update and OnGUI can read its progress and error while this
        // coroutine yields.
        wwwDown = WWW.LoadFromCacheOrDownload(prefabPath, UnityNetwork.playShareData.GAME_LOAD_VERSION);

        yield return  wwwDown;

        if (wwwDown.isDone && wwwDown.error == null)
        {
            loadBundle = wwwDown.assetBundle;

            XmlNodeList xmlNodeList = xmlDocument.SelectNodes("//gameObject");
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                //动态加载,计算单一场景的变化
                string gameObjectName = xmlNode.Attributes["objectName"].Value;

                string prefabName = xmlNode.Attributes["objectAsset"].Value;

                // Each node's objectAsset attribute names a prefab inside the single bundle, and
                // each node gets its own instance.
                GameObject loadObj = loadBundle.Load(prefabName, typeof(GameObject)) as GameObject;

                //复制场景物体
                GameObject.Instantiate(loadObj);
                loadObj = null;
            }

            // Unload(false) releases the bundle data but keeps the loaded assets and the
            // instantiated objects alive.
            loadBundle.Unload(false);
        }
        else  //加载资源出错
        {
            Debug.LogError("收到错误消息" + wwwDown.error);
        }

        wwwDown = null;
        xmlDocument = null;

        // This is reached on failure too, so the overlay is still hidden when the only sign of the
        // error is the OnGUI label.
        initAll = true;
        yield return null;
    }

    void Update()
    {

        if (null != progress)//说明已经进行初始化了
        {

            if ((null != wwwDown) && (null !=progressSlider))//进行赋值
            {
                // Only the x scale tracks progress, running from 0 to 1.
                progressSlider.localScale = new Vector3(wwwDown.progress,1.0f,1.0f);
            }
            //赋值成功之后，说明加载完成
            if (initAll)
            {
                initAll = false;
                camera.SetActive(false);

                progressSlider.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                
            }

        }
        
    }
    void OnGUI()
    {
        if (null != wwwDown)
        {
            if (wwwDown.error != null)
            {
                GUI.Label(new Rect(100, 100, 500, 300), wwwDown.error);
            }
        }
    }
    
    void OnDisable()//当切换场景的时候会调用Disable
    {

        for (int i = 0; i < sceneObject.Count; ++i)//销毁所有的场景物体
        {

            GameObject temp = sceneObject[i];
            if (null != temp)
            {
                Debug.Log("OnDistroy删除资源" + temp);
                UnityEngine.Object.Destroy(temp);//销毁

                temp = null;
            }

        }

        if (null != loadBundle)
        {
            Resources.UnloadAsset(loadBundle);
            // Unload(true) also releases assets that were loaded from this bundle.
            loadBundle.Unload(true);
        }

        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
