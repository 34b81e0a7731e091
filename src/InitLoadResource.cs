/*
 * Makes sure the sound manager, the network object and the loading overlay each exist once. Each
 * is looked up by tag, and the Inspector prefab is instantiated only when the tag finds nothing.
 * Only the overlay is marked here to survive scene loads, and its Camera child is hidden until a
 * later scene shows it. Start then plays the login music through MusicMngr.GetSingleton, which
 * relies on the sound object that initSound provides.
 */
using UnityEngine;

/// <summary>
/// 加载游戏资源配置
/// </summary>
public class InitLoadResource : MonoBehaviour
{
    /// <summary>
    /// 声音
    /// </summary>
    public GameObject musicServer;
    private MusicMngr musicMngr;

    /// <summary>
    /// 网络
    /// </summary>
    public GameObject netServer;
    private ChatClient cclient;

    /// <summary>
    /// progress
    /// </summary>
    public GameObject loadProgress;
    private GameObject loadObj;

    public int loadVersion = 1;

   

    void Awake()
    {
        //加载声音
        initSound();

        //加载网络
        initNetwork();

        //加载进度条
        initLoadProgress();

        
    }

    /// <summary>
    /// 加载进度条
    /// </summary>
    private void initLoadProgress()
    {
        // The tag lookup stops an overlay that survived from an earlier scene from being
        // duplicated when this scene loads again.
        GameObject progress = GameObject.FindGameObjectWithTag("loadProgress");

        if (null == progress)
        {
            progress = Instantiate(loadProgress, this.transform.position, this.transform.rotation) as GameObject;
            DontDestroyOnLoad(progress);

            // Hiding the Camera child keeps the overlay invisible; InitLogin finds the overlay by
            // the same tag and toggles this child.
            loadObj = progress.transform.FindChild("Camera").gameObject;
            loadObj.SetActive(false);
            
        }
       
    }


    private void initSound()
    {
        GameObject server = GameObject.FindGameObjectWithTag("MusicMngr");

        if (null == server)
        {
            server = Instantiate(musicServer, this.transform.position, this.transform.rotation) as GameObject;
            Debug.Log("创建声音管理");
            musicMngr = server.GetComponent<MusicMngr>();
        }
        else
        {
            musicMngr = server.GetComponent<MusicMngr>();
        }
    }

    private void initNetwork()
    {

        GameObject server = GameObject.FindGameObjectWithTag("NetMessage");

        if (server == null)
        {
            server = Instantiate(netServer, this.transform.position, this.transform.rotation) as GameObject;
            Debug.Log("创建网络消息对象");
            cclient = server.GetComponent<ChatClient>();

        }
        else
        {
            cclient = server.GetComponent<ChatClient>();
        }
        
    }
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    void Start () {
        MusicMngr.GetSingleton().PlayGameBackMusic(MusicMngr.MUSIC_BG_MUSIC.GAME_BG_login);
    }

    void OnDestroy()
    {
        MusicMngr.GetSingleton().StopGameBackMusic();
    }

}
