/*
 * Builds a download list of asset bundles for the game selected by
 * UnityNetwork.playShareData.GAME_LOAD_GAME, then switches to that game's scene once the loader
 * reports completion. Awake creates the XmlDocument and runs loadGameResource. That method maps
 * the game number to a folder name, reads that game's XML from StreamingAssets and turns each
 * gameObject node into a bundle URL. It then hands the list to WwwLoaderManager, with
 * onLoaderProgress and onLoaderComplete as callbacks. GetXML is a coroutine variant that reads the
 * same XML over WWW and appends to the same pathList, which nothing here clears.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class InitLoadGame : MonoBehaviour
{
    private UIRoot root;
    public UISlider progressBar;
    public UILabel lblStatus;

    /// <summary>
    /// Version number attached to every queued bundle path; it is set in the Inspector.
    /// </summary>
    public int loadVersion = 1;
    private string xmlPath = string.Empty;
    private string bundlePath = string.Empty;
    /// <summary>
    /// Composite-format URL with a {0} slot for each node's objectName attribute; loadGameResource
    /// sets it, and GetXML needs it set before it formats paths.
    /// </summary>
    private string scenePath;
    private string prefabPath;
    

    private string gamePath = string.Empty;
    private string platForm = string.Empty;

    /// <summary>
    /// Gets one entry per gameObject node; entries from repeated loads stack up because nothing
    /// here removes them.
    /// </summary>
    private IList<WwwLoaderPath> pathList = new List<WwwLoaderPath>();

    private XmlDocument xmlDocument;

    void Awake()
    {
        xmlDocument = new XmlDocument();
        // This runs in Awake, so lblStatus and progressBar must already be wired when the loader
        // starts.
        loadGameResource();
    }

    public IEnumerator GetXML()
    {
        WWW www = new WWW(xmlPath);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("Getting GetXML" + www.text);
            System.IO.StringReader reader = new System.IO.StringReader(www.text);
            // Consumes the first character before ReadToEnd, so the text given to LoadXml starts
            // at the second character.
            reader.Read();
            System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(reader);
            xmlDocument.LoadXml(reader.ReadToEnd());

            XmlNodeList xmlNodeList = xmlDocument.SelectNodes("//gameObject");
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                //动态加载,计算单一场景的变化
                string gameObjectName = xmlNode.Attributes["objectName"].Value;

                string prefabName = xmlNode.Attributes["objectAsset"].Value;

                // Example: with prefabPath ending in "windows/game_horse/{0}.assetbundle" and
                // objectName "boat", the result ends in "windows/game_horse/boat.assetbundle".
                bundlePath = string.Format(prefabPath, gameObjectName);

                pathList.Add(new WwwLoaderPath(bundlePath, loadVersion, WwwLoaderTypeEnum.ASSET_BUNDLE));

            }

            lblStatus.text = "场景加载中，请稍候。。。";
            WwwLoaderManager.instance.Loader(pathList, onLoaderProgress, onLoaderComplete, "login");
        }
        www = null;
    }

    private void loadGameResource()
    {
        platForm = "windows/";

        // Values 1 to 5 select a folder. Any other value logs an error and returns before anything
        // is queued, so neither loader callback fires and no scene is loaded.
        if (1 == UnityNetwork.playShareData.GAME_LOAD_GAME)
        {
            gamePath = "game_fishfrog";
        }
        else if (2 == UnityNetwork.playShareData.GAME_LOAD_GAME)
        {
            gamePath = "game_fishHappy";
        }
        else if (3 == UnityNetwork.playShareData.GAME_LOAD_GAME)
        {
            gamePath = "game_horse";
        }
        else if (4 == UnityNetwork.playShareData.GAME_LOAD_GAME)
        {
            gamePath = "game_onePerson";
        }
        else if (5 == UnityNetwork.playShareData.GAME_LOAD_GAME)
        {
            gamePath = "game_cattles";
        }
        else
        {
            Debug.LogError("加载的游戏不存在！");
            return;
        }


        Debug.Log("当前加载的游戏是"+ gamePath);

        // Type 0 takes the IP_local base and any other value takes IP_web; both get the same
        // platform and game suffix.
        if (0 == UnityNetwork.playShareData.GAME_LOAD_TYPE)//idc云
        {
            prefabPath =  UnityNetwork.playShareData.IP_local + platForm + gamePath + "/{0}.assetbundle";
        }
        else  //回源站OOS
        {
            prefabPath = UnityNetwork.playShareData.IP_web + platForm + gamePath + "/{0}.assetbundle";
        }

        xmlPath = "file://" + Application.streamingAssetsPath + "/AllXml/" + gamePath + ".xml";

        // The file URL is loaded synchronously, so the node list below is complete before the
        // loader is started.
        xmlDocument.Load(xmlPath);

        XmlNodeList xmlNodeList = xmlDocument.SelectNodes("//gameObject");
        foreach (XmlNode xmlNode in xmlNodeList)
        {
            //动态加载,计算单一场景的变化
            string gameObjectName = xmlNode.Attributes["objectName"].Value;

            string prefabName = xmlNode.Attributes["objectAsset"].Value;


            bundlePath = string.Format(prefabPath, gameObjectName);
            pathList.Add(new WwwLoaderPath(bundlePath, loadVersion, WwwLoaderTypeEnum.ASSET_BUNDLE));

        }

        lblStatus.text = "场景加载中，请稍候。。。";
        WwwLoaderManager.instance.Loader(pathList,  onLoaderProgress, onLoaderComplete, "login");

    }

    void onLoaderProgress(string path, float currentValue, float totalValue)
    {
        // Writes currentValue straight to the slider without scaling it by totalValue, so the bar
        // shows whatever range the loader reports.
        progressBar.value = currentValue;
    }

    private void onLoaderComplete()
    {
        lblStatus.text = "场景正在初始化，请等待。。。";


        // Scene names match the folder names chosen in loadGameResource. 0 returns to login, and
        // an unmatched number leaves the current scene in place.
        if(0==UnityNetwork.playShareData.GAME_LOAD_GAME)
        {
            Application.LoadLevel("login");
        }
        else if(1==UnityNetwork.playShareData.GAME_LOAD_GAME)
        {
            Application.LoadLevel("game_fishfrog");
        }
        else if (2 == UnityNetwork.playShareData.GAME_LOAD_GAME)
        {
            Application.LoadLevel("game_fishHappy");
        }
        else if (3 == UnityNetwork.playShareData.GAME_LOAD_GAME)
        {
            Application.LoadLevel("game_horse");
        }
        else if (4 == UnityNetwork.playShareData.GAME_LOAD_GAME)
        {
            Application.LoadLevel("game_onePerson");
        }
        else if (5 == UnityNetwork.playShareData.GAME_LOAD_GAME)
        {
            Application.LoadLevel("game_cattles");
        }       
    }

    void Start ()
    {
        // Starts the login background track; OnDestroy stops it, so leaving this scene silences
        // it.
        MusicMngr.GetSingleton().PlayGameBackMusic(MusicMngr.MUSIC_BG_MUSIC.GAME_BG_login);
    }

    void OnDestroy()
    {
        MusicMngr.GetSingleton().StopGameBackMusic();
    }
 }
