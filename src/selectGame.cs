/*
 * Drives a game-selection screen: it shows the player's name, score and online count, lets the
 * player pick a game from a scrolled, centered list and then loads another scene. Outside debug
 * mode, Awake attaches four handlers to the chat client's message manager, and OnDisable removes
 * them. Those handlers read replies from network streams into shared playShareData fields and
 * labels. Requests for those replies go out from Awake and Start. The chosen game or function id
 * travels to the next scene through shareData.play_currentGame. Each frame Update reads touch and
 * key input and the centered child to move the scroll bar and enlarge the centered game's sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;
using UnityEngine.UI;

public class selectGame : MonoBehaviour
{
    private ChatClient cclient;
	private playShareData shareData;
    AsyncOperation mAsync;
    public UIAtlas selectGameAtlas;
	public UIAtlas publicAtlas;
	public UIScrollBar playScrollBar;
    
	private Vector3 m_screenpos;
	private bool m_bTouchMove;
	/// <summary>
	/// Step multiplier for touch drags, set in Update from the drag length and read once by the
	/// next scroll-bar move.
	/// </summary>
	private float precent = 0.0f;

    public UILabel userID;
    public UILabel userScore;
    public UILabel userOnline;
    
    /// <summary>
    /// Fixed scroll-bar step for each button-driven move, and the base of the scaled step for touch
    /// drags.
    /// </summary>
    public float scrollBarTemp = 0.03f;
    //选中的仓位
    public UICenterOnChild centChild;
    [HideInInspector]
    public Transform currentCenterObj;
    defineId currentCenterId;
    UIButton currentCenterBt;
    /// <summary>
    /// Starts at -1, which no button id matches, so the first centered object always triggers the
    /// highlight.
    /// </summary>
    private int lastCenterId = -1;

    //游戏按钮
    public UISprite[] selectGameSp;
    /// <summary>
    /// Set once a game scene load starts so that further clicks are ignored; OnEnable and onExit
    /// clear it.
    /// </summary>
    private bool getPressButton = false;

    public UIButton currentSoundBt;//声音按钮
    [HideInInspector]
    public string[] soundAtlasString;//声音添加背景

    public UILabel warnMessage;//系统警告消息

	public GameObject shareObj;
	public UILabel labelText;

    void Awake()
    {
        if (playShareData.DEBUG_GAME == false)
        {
            GameObject netChatObj = GameObject.FindGameObjectWithTag("NetMessage");
            if (netChatObj == null)
            {
                Debug.LogError("获得网络消息对象错误");
            }
            // The handlers attached here are removed in OnDisable, so each subscription has a
            // matching removal.
            cclient = netChatObj.GetComponent<ChatClient>();

            cclient._chatMgr.publicMessage += updatePublicMessage;
            cclient._chatMgr.getPlayCountMessage += getPlayCountMessage;
            cclient._chatMgr.playGetOneScoreMessage += playGetOneScoreMessage;
            cclient._chatMgr.playSystemWarningMessage += playSystemWarningMessage;
            // In both branches shareData is set before sendGetPlayCountMessage reads it below.
            shareData = cclient._chatMgr.shareData;
        }
        else
        {
            shareData = playShareData.getInstance();
        }
		
		// In non-debug mode this sends through cclient, so it has to follow the lookup above.
		sendGetPlayCountMessage();
		shareObj.SetActive (false);
        //有声音播放
        if (playShareData.DEBUG_GAME == false)
        {
            soundAtlasString = new string[2];
            soundAtlasString[0] = "喇叭关";
            soundAtlasString[1] = "喇叭开";

            // Loads and instantiates the MusicMngr prefab when no instance exists yet, so the
            // volume check below has an instance.
            if (MusicMngr.GetSingleton() == null)
            {
                GameObject MusicMngrObj = Resources.Load("MusicMngr") as GameObject;
                Instantiate(MusicMngrObj, transform.position, transform.rotation);
            }
            // The speaker sprite follows the current volume: any volume above zero shows the "on"
            // sprite, otherwise the "off" sprite.
            if (MusicMngr.GetSingleton().volumes > 0)
            {
                currentSoundBt.normalSprite = soundAtlasString[1];
            }
            else
            {
                currentSoundBt.normalSprite = soundAtlasString[0];
            }
        }
    }

    void OnEnable()
    {
        // Frees assets left over from the previous scene each time this screen becomes active.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // Re-enables the game buttons after a return to this screen.
        getPressButton = false;
        if (playShareData.DEBUG_GAME == false)
        {
            if (MusicMngr.GetSingleton() == null)
            {
                GameObject MusicMngrObj = Resources.Load("MusicMngr") as GameObject;
                Instantiate(MusicMngrObj, transform.position, transform.rotation);
            }
        }

        warnMessage.text = string.Empty;
    }

    void Start()
    {
        if (playShareData.DEBUG_GAME == false)
        {
            // These labels show cached values at once; the score request sent just below refreshes
            // the score through playGetOneScoreMessage.
            userOnline.text = shareData.play_onLine_count.ToString();
            userScore.text = shareData.play_score.ToString();

            MusicMngr.GetSingleton().PlayGameBackMusic(MusicMngr.MUSIC_BG_MUSIC.GAME_BG_selectgame);

            //获得玩家当前分数的条件 分数为负数
            if (shareData.play_score < 0)
            {
                Debug.LogError("玩家分数错误");
            }

            sendMessageGetPlayScore();

            updateValue();
        }
        // Every start of the screen puts the scroll bar at its left end.
        playScrollBar.value = 0.0f;
    }
    //更新玩家数据
	void updateValue()
	{
		// Labels are filled only when a chat client was found in Awake.
		if(cclient != null)
		{
            if (playShareData.DEBUG_GAME == false)
            {
                userID.text = shareData.play_funs_name;
                userScore.text = shareData.play_score.ToString();
                userOnline.text = shareData.play_onLine_count.ToString();

                //获得玩家当前分数的条件 分数为负数
                if (shareData.play_score < 0)
                {
                    Debug.LogError("玩家分数错误");
                }
            }
            else
            {
                userID.text = "10000";
                userScore.text = "0";
                userOnline.text = "0";
            }
		}
	}

    void OnDisable()
    {
        //退出当前界面音乐停止播放
        if (playShareData.DEBUG_GAME == false)
        {
            // Stops the selection screen's background music and detaches the network handlers
            // while the screen is inactive.
            MusicMngr.GetSingleton().StopGameBackMusic();
            
            if (cclient != null)
            {
                cclient._chatMgr.publicMessage -= updatePublicMessage;
                cclient._chatMgr.getPlayCountMessage -= getPlayCountMessage;
                cclient._chatMgr.playGetOneScoreMessage -= playGetOneScoreMessage;
                cclient._chatMgr.playSystemWarningMessage -= playSystemWarningMessage;
            }
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    void Update()
    {
        updateTouchMessage();
        if (mAsync != null)
        {
            // A scene loaded with activation held back stops reporting progress at 0.9, so
            // reaching 0.9 means it is ready and may be activated.
            if (mAsync.progress >= 0.9f)
            {
                mAsync.allowSceneActivation = true;
            }
        }

		//滑动滚动条
		if (Input.touchCount == 1)
		{
			if( Input.touches[0].phase == TouchPhase.Began)
			{
				// The drag distance is measured from this start point, not from the previous
				// frame's position.
				m_screenpos = Input.touches[0].position;
			}
			else if(Input.touches[0].phase == TouchPhase.Stationary)
			{

			}

			// The axis with the larger drag decides the direction. A drag toward smaller x or
			// smaller y moves the bar right; a finger back on its starting point moves nothing.
			if( Input.touches[0].phase == TouchPhase.Moved && Input.touches[0].phase != TouchPhase.Canceled && (Vector2)m_screenpos != Input.touches[0].position )
			{
				m_bTouchMove = true;
				Vector2 screenPos = Input.touches[0].position;
				if(Mathf.Abs(m_screenpos.x-screenPos.x) > Mathf.Abs( m_screenpos.y-screenPos.y))
				{
					// A shorter drag gives a larger multiplier: on a 1080-pixel-wide screen a
					// 270-pixel drag gives 4 and a scroll step of 0.03 * 4 = 0.12, while a
					// 540-pixel drag gives 2 and a step of 0.06.
					precent =  Screen.width /Mathf.Abs(m_screenpos.x - screenPos.x);
					if(m_screenpos.x > screenPos.x)
					{
						moveScrollBarRight();
					}
					else
					{
						moveScrollBarLeft();
					}
				}
				else
				{
					// The vertical axis is also divided into Screen.width, not Screen.height.
					precent =  Screen.width /Mathf.Abs( m_screenpos.y - screenPos.y);
					if(m_screenpos.y >  screenPos.y)
					{
						moveScrollBarRight();
					}
					else
					{
						moveScrollBarLeft();
					}
				}
			}
		}
    }

    /// <summary>
    /// buttonId picks the game: 0 to 5 and 7 each set one game id, 6 does nothing and any other
    /// value leaves play_currentGame unchanged.
    /// </summary>
    public void onclck(int buttonId)
    {
        if (shareData == null)
        {
            shareData = playShareData.getInstance();
        }

        // In test mode the repeat-click guard, the score reset and the click sound are skipped.
        if (playShareData.TEST_GAME)
        {
            
        }
        else
        {
            if (getPressButton == true)
            {
                return;
            }

            shareData.game_show_score = 0;
            MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton);
        }

        switch (buttonId)
        {
            case 0:
                // A tourist login uses the game id plus 100, for example a game id of 3 becomes
                // 103; the same rule holds for every game case below.
                if (playShareData.TOURIST_LOGIN == true)
                {
                    shareData.play_currentGame = playShareData.GAME_FISH_JINCHAN + 100;
                }
                else
                {
                    shareData.play_currentGame = playShareData.GAME_FISH_JINCHAN;
                }
                onClickGame();
                break;
            case 1:
                if (playShareData.TOURIST_LOGIN == true)
                {
                    shareData.play_currentGame = playShareData.GAME_FISH_YULEQUAN + 100;
                }
                else
                {
                    shareData.play_currentGame = playShareData.GAME_FISH_YULEQUAN;
                }
                onClickGame();
                break;
            case 2:
                
                if (playShareData.TOURIST_LOGIN == true)
                {
                    shareData.play_currentGame = playShareData.GAME_FISH_3dHORSE + 100;
                }
                else
                {
                    shareData.play_currentGame = playShareData.GAME_FISH_3dHORSE;
                }

                onClickGame();
                break;
            case 3:
                if (playShareData.TOURIST_LOGIN == true)
                {
                    shareData.play_currentGame = playShareData.GAME_FISH_PERSON + 100;
                }
                else
                {
                    shareData.play_currentGame = playShareData.GAME_FISH_PERSON;
                }
                onClickGame();
                break;
            case 4:
                if (playShareData.TOURIST_LOGIN == true)
                {
                    shareData.play_currentGame = playShareData.GAME_FISH_CATTLE + 100;
                }
                else
                {
                    shareData.play_currentGame = playShareData.GAME_FISH_CATTLE;
                }
                onClickGame();
                break;
            case 5:
                if (playShareData.TOURIST_LOGIN == true)
                {
                    shareData.play_currentGame = playShareData.GAME_FISH_MONEY_TREE + 100;
                }
                else
                {
                    shareData.play_currentGame = playShareData.GAME_FISH_MONEY_TREE;
                }
                onClickGame();
                break;
            case 6:

                break;
            case 7:
                if (playShareData.TOURIST_LOGIN == true)
                {
                    shareData.play_currentGame = playShareData.GAME_FISH_NMW + 100;
                }
                else
                {
                    shareData.play_currentGame = playShareData.GAME_FISH_NMW;
                }
                onClickGame();
                break;
        }
    }

    void onClickGame()
    {
        // Every game button loads the same scene. Only shareData.play_currentGame differs between
        // them.
        Application.LoadLevel(playShareData.FISH_HALL_FROG);
        // Set after the load call so that clicks on later frames return early in onclck.
        getPressButton = true;
    }

    //退出游戏
    public void onExit()
    {
        // Drops the atlas references so that UnloadUnusedAssets can free them.
        selectGameAtlas = null;
        publicAtlas = null;
        Resources.UnloadUnusedAssets();
        if (playShareData.DEBUG_GAME == false)
        {
            MusicMngr.GetSingleton().StopGameBackMusic();
            /////////////////////////////////////////////
            NetBitStream message = new NetBitStream();
            // The message body holds only this one int; EncodeHeader runs after the body is
            // written, as in the other senders here.
            message.WriteInt(9);
            message.EncodeHeader();
            Debug.Log("退出选择游戏界面。进入登录游戏界面。。。。");

            cclient._chatMgr.Send(message);
        }
        getPressButton = false;
        //玩家正常退出.且退出的界面不在登录界面, 加载登录界面
        if (Application.loadedLevelName != playShareData.FISH_LOGIN)
        {
            Application.LoadLevel(playShareData.FISH_LOGIN);
        }
    }

    //按键声音开关
    public void onChangeSound()
    {
        // Toggles between volume 0 and 1; the sprite array set in Awake must exist, which holds
        // only outside debug mode.
        if (MusicMngr.GetSingleton().volumes > 0.0f)
        {
            MusicMngr.GetSingleton().SetGameMusicVolume(0.0f);
            currentSoundBt.normalSprite = soundAtlasString[0];
        }
        else
        {
            MusicMngr.GetSingleton().SetGameMusicVolume(1.0f);
            currentSoundBt.normalSprite = soundAtlasString[1];
        }
    }

    void updateTouchMessage()
    {
        // Escape or the Android menu key acts like the exit button.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
        {
            onExit();
        }

        //中心点改变
        currentCenterObj = centChild.centeredObject != null ? centChild.centeredObject.transform : null;
        if (currentCenterObj != null)
        {
            currentCenterId = currentCenterObj.gameObject.GetComponent<defineId>();
            // lastCenterId holds the last centered button, so the sound and resize run only when the
            // centered game changes.
            if (currentCenterId.buttonId != lastCenterId)
            {
                if (playShareData.DEBUG_GAME == false)
                {
                    MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.selectGame);
                }
                // selectGameSp needs at least GAME_MAX_GAME entries, and each centered object's
                // buttonId must be a valid index into it.
                for (int i = 0; i < playShareData.GAME_MAX_GAME; i++)
                {
                    // All game sprites drop to width 160, then the centered one is set to 200, so
                    // exactly one sprite appears enlarged.
                    selectGameSp[i].width = 160;
                }
                selectGameSp[currentCenterId.buttonId].width = 200;
                lastCenterId = currentCenterId.buttonId;
            }
        }
    }

    #region View method and Select

    //登录游戏聊天大厅用
    public void updatePublicMessage(NetBitStream stream)
    {
        Debug.Log("----------------------updatePublicMessage-----------------------");
        
        if (playShareData.DEBUG_GAME == false)
        {
            if (shareData == null)
            {
                shareData = playShareData.getInstance();
            }

            // The two ints are read in the order the server writes them; message id 1 carries the
            // online player count in the second int.
            stream.ReadInt(out shareData.play_public_message_id);
            stream.ReadInt(out shareData.play_public_message);
            if (shareData.play_public_message_id == 1)
            {
                shareData.play_onLine_count = shareData.play_public_message;
                userOnline.text = shareData.play_onLine_count.ToString();
            }
        }
	}

    IEnumerator LoadHorseGame(string scene)
    {
        // allowSceneActivation is false, so the scene loads but doesn't switch until Update sees
        // progress reach 0.9 and allows it.
        mAsync = Application.LoadLevelAsync(scene);
        mAsync.allowSceneActivation = false;
        yield return mAsync;
        if (mAsync.isDone)
        {
            print("加载3D宝马界面完成");
        }
    }
    #endregion

    //发送数据更新在线人数
    public void sendGetPlayCountMessage()
    {
        if (shareData == null)
        {
            shareData = playShareData.getInstance();
        }

		if(playShareData.DEBUG_GAME == false)
		{
			NetBitStream message = new NetBitStream();
			message.WriteInt((int)NetMessageID.PLAYER_GET_PLAYCOUNT_36);
			message.EncodeHeader();
			// The reply arrives through getPlayCountMessage, which was attached in Awake before
			// this call.
			cclient._chatMgr.Send(message);
		}
    }

    //更新在线人数
    void getPlayCountMessage(NetBitStream stream)
    {
        Debug.Log("----------------------更新玩家在线人数-----------------------");
        // Reads three ints in order: online count, score and game_show_score; a different field
        // order from the server would put values in the wrong fields.
        stream.ReadInt(out shareData.play_onLine_count);
        stream.ReadInt(out shareData.play_score);
        stream.ReadInt(out shareData.game_show_score);
        userOnline.text = shareData.play_onLine_count.ToString();
        userScore.text = shareData.play_score.ToString();

        //获得玩家当前分数的条件 分数为负数
        if (shareData.play_score < 0)
        {
            Debug.LogError("玩家分数错误");
        }
    }

    //添加密码设置
    public void password()
    {
        // Each of these function buttons stores its mode in play_currentGame and loads the same
        // register scene, which reads the mode from shareData; nothing happens if that scene is
        // already loaded.
        if (Application.loadedLevelName != playShareData.FISH_GAME_REGISTER)
        {
            if (shareData == null)
            {
                shareData = playShareData.getInstance();
            }

            shareData.play_currentGame = playShareData.GAME_FISH_password;
            Application.LoadLevel(playShareData.FISH_GAME_REGISTER);
        }
    }

    //赠送分数
    public void giveScore()
    {
        if (Application.loadedLevelName != playShareData.FISH_GAME_REGISTER)
        {
            if (shareData == null)
            {
                shareData = playShareData.getInstance();
            }

            shareData.play_currentGame = playShareData.GAME_FISH_giveScore;
            Application.LoadLevel(playShareData.FISH_GAME_REGISTER);
        }
    }

    //兑换玩家信用分数
    public void payScore()
    {
        if (Application.loadedLevelName != playShareData.FISH_GAME_REGISTER)
        {
            if (shareData == null)
            {
                shareData = playShareData.getInstance();
            }

            shareData.play_currentGame = playShareData.GAME_FISH_pointScore;
            Application.LoadLevel(playShareData.FISH_GAME_REGISTER);
        }
    }

    //玩家上分
    public void playUpScore()
    {
        if (Application.loadedLevelName != playShareData.FISH_GAME_REGISTER)
        {
            if (shareData == null)
            {
                shareData = playShareData.getInstance();
            }

            shareData.play_currentGame = playShareData.GAME_FISH_playUpScore;
            Application.LoadLevel(playShareData.FISH_GAME_REGISTER);
        }
    }

    //玩家下分
    public void playDownScore()
    {
        if (Application.loadedLevelName != playShareData.FISH_GAME_REGISTER)
        {
            if (shareData == null)
            {
                shareData = playShareData.getInstance();
            }

            shareData.play_currentGame = playShareData.GAME_FISH_PlayDownScore;
            Application.LoadLevel(playShareData.FISH_GAME_REGISTER);
        }
    }

    private void sendMessageGetPlayScore()
    {
        //从服务器获得玩家真实分
        if (playShareData.DEBUG_GAME == false)
        {
            NetBitStream message = new NetBitStream();
            message.WriteInt((int)NetMessageID.PLAYER_GET_PlAYER_SCORE_201);
            message.EncodeHeader();
            // Without a chat client the request is built but not sent.
            if (cclient != null)
            {
                cclient._chatMgr.Send(message);
            }

            Debug.Log("发送消息获得玩家分数。。。。。");
        }
    }

    //获得玩家真实分数
    private void playGetOneScoreMessage(NetBitStream stream)
    {
        Debug.Log("----------------------获得玩家真实分数-----------------------");
        int score = 0;
        string message = string.Empty;
        // The int score comes first and then a string; the string is read to keep the stream order
        // but isn't used.
        stream.ReadInt(out score);
        stream.ReadString(out message);
        
        //更新玩家分数
        shareData.play_score = score;
        userScore.text = shareData.play_score.ToString();
    }

    void playSystemWarningMessage(NetBitStream stream)
    {
        int message_id = 0;
        string message = string.Empty;
        stream.ReadInt(out message_id);
        stream.ReadString(out message);

        // A message id of 1 shows the text; any other id clears the warning label.
        if (message_id == 1)
        {
            warnMessage.text = message;
        }
        else
        {
            warnMessage.text = string.Empty;
        }
    }	

	//向左移动
	public void moveScrollBarLeft()
	{
		if(playScrollBar == null)
		{
			return;
		}

		// At or below 0 the value is pinned to 0; a move that starts above 0 may take it below 0
		// by up to one step before the next call pins it.
		if(playScrollBar.value > 0.0f)
		{
			// m_bTouchMove is consumed here: a touch drag uses the scaled step once, while a
			// button press uses the fixed scrollBarTemp step.
			if(m_bTouchMove == true)
			{
				m_bTouchMove = false;
				playScrollBar.value -= scrollBarTemp*precent;
			}
			else
			{
				playScrollBar.value -= scrollBarTemp;
			}
		}
		else
		{
			playScrollBar.value = 0.0f;
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.selectGame);
	}
	//向右移动
	public void moveScrollBarRight()
	{
		if(playScrollBar == null)
		{
			return;
		}

		// Mirrors moveScrollBarLeft with the upper bound 1 in place of 0.
		if(playScrollBar.value < 1f)
		{
			if(m_bTouchMove == true)
			{
				m_bTouchMove = false;
				playScrollBar.value += scrollBarTemp*precent;
			}
			else
			{
				playScrollBar.value += scrollBarTemp;
			}
		}
		else
		{
			playScrollBar.value = 1f;
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.selectGame);
	}
	
	/// <summary>
	/// Each call flips the share panel between shown and hidden; Awake hides it at start.
	/// </summary>
	public void shareGame()
	{
		if(shareObj.activeSelf)
		{
			shareObj.SetActive(false);
		}
		else
		{
			shareObj.SetActive(true);
		}
	}
	
	public void copyUrl()
	{
		// Copies the label text to the system clipboard through a temporary TextEditor, using its
		// Copy method.
		TextEditor textEditor = new TextEditor ();
		textEditor.content = new GUIContent (labelText.text);
		textEditor.OnFocus ();
		textEditor.Copy ();
	}
	
}
