/*
 * Drives the client side of a single-player card betting table on top of NGUI labels and a shared
 * playShareData object. Awake hooks the game's network events and sends the enter message, Start
 * fills the UI and sprite-name tables, and server messages then push the round through its phases.
 * gameStartMessages opens betting and resets stakes, stopBetMessages closes it, gameResultMessages
 * starts the card flip, and changeCard shows the drawn card and the win. Bet buttons change
 * play_3d_betPoint_curr and send the whole stake list each time. Several handlers show the free
 * score as game_show_score minus the placed stakes, or minus this round's win while bDealShowEnd
 * is false.
 */
using UnityEngine;
using System.Collections;

public class onePersong : MonoBehaviour
{
	/// <summary>
	/// Number of bet points. It sizes every per-point array, and each loop over points runs this
	/// many times.
	/// </summary>
	public const int MAX_BET_POINT = 5;		//压住点
	public const int MAX_HISTORY = 100;		//历史记录
    /// <summary>
    /// Cards per suit. getHistoryMessages subtracts it to turn a hearts result (14..26) into a rank
    /// of 1..13.
    /// </summary>
    public const int MAX_HUASE = 13;		//花色
	public const int MAX_PLAY = 8;			//玩家

    /// <summary>
    /// Network client found by tag in Awake. It stays null when DEBUG_GAME is set, so the send
    /// methods either check it or are only reached with a server.
    /// </summary>
    private ChatClient cclient;//聊天客户端

    /// <summary>
    /// Shared game state. Scores, timers and bet limits are read from and written to it by the
    /// network handlers and the bet logic.
    /// </summary>
    private UnityNetwork.playShareData shareData;
	
	public UIAtlas onePersonAtlas;//地图集
	public UILabel playId;			//玩家ID
	public UILabel userScore;		//玩家分数
	public UILabel userOnline;		//玩家在线
	public UILabel endTime;			//结束时间
	public UILabel endTimeText;		//结束时间标签
	public UILabel changci;			//场次
	public UILabel jushu;			//局数
	
	public UILabel[] multiLabel;	//倍数标签
    public UILabel[] scoreLabel;
    public UILabel[] totalLabel;
	
	[HideInInspector]
	public int[] play_3d_betPoint_curr = new int[MAX_BET_POINT];//当前下注分数

	
	private int girlsIndex;			//卡牌类型
	private int betIndex;			//压住类型
	
	[HideInInspector]
	public int [] play_3d_betPoint_temp= new int[MAX_BET_POINT];//点击中间动画按钮保存的临时下注分数
	[HideInInspector]
    public int [] totalBetScore = new int[MAX_BET_POINT];
	public string[] historyColor ;		//历史颜色
	public string[] historyCards ;		//历史牌
	public string[] historyGirls ;		//历史图标

	public GameObject ft_historyColor;	//历史颜色父容器
	public GameObject ft_historyCards;	//历史牌父容器

	public GameObject showCard;			//扑克牌显示
	public UISprite showCarSprite;		//显示的牌图片
	public TweenRotation showCardRotate;//在点击发牌时执行上下翻转动画
	public UIAtlas cardAtlas;
	
	[HideInInspector]
	public string[] cardAtlasString;
	public TweenPosition showResultTween;//结果显示动画
	
	public UISprite showResultSprite;//显示图标
	public UILabel showResultScore;//显示分数
	public UIAtlas resultAtlas;
	
	[HideInInspector]
	public string[] resultAtlasString;
	
	/// <summary>
	/// Raw result values of past rounds in arrival order, with at most MAX_HISTORY kept.
	/// </summary>
	private int[] historyResult = new int[MAX_HISTORY];				//历史牌值
	/// <summary>
	/// Time each held bet button last fired. Update repeats a held button only after deltaTime has
	/// passed since then.
	/// </summary>
	private float[] currentTime = new float[MAX_BET_POINT];		//压注点
	/// <summary>
	/// Held state per bet point, set by pressBetButton and cleared by releaseBetButton.
	/// </summary>
	private bool[] tempBetPress = new bool[MAX_BET_POINT];			//压注点
	/// <summary>
	/// Repeat interval in seconds for a held bet button. 0.05 gives at most about 20 bets per
	/// second per point.
	/// </summary>
	private float deltaTime = 0.05f;				//按钮长触发间隔
	/// <summary>
	/// True between gameStartMessages and stopBetMessages. While false, bet changes are neither
	/// applied nor sent.
	/// </summary>
	private bool canSendPlayBetMsg = false;			//允许发送下注消息
	/// <summary>
	/// Set by gameStartMessages. Until the first game start, gameResultMessages ignores results.
	/// </summary>
	private bool canOpenResultMsg = false;			//允许开牌
	
	private bool autoButtonEnable = false;			//自动续压按钮
	public GameObject autoButtonChild;				//续压显示
	
	/// <summary>
	/// Chip amount added per click. It starts at 5 and is changed by the betIndex_ methods.
	/// </summary>
	private int betIndexValue = 1;					//当前压住值
	/// <summary>
	/// Chip buttons. The selected one is disabled so it shows as chosen, and betIndex points at it.
	/// </summary>
	public UIButton[] betIndexObj = new UIButton[7];//压住的按钮
	
	public GameObject go_getScore;
	/// <summary>
	/// Highlight per bet point. It is hidden on each new game and shown by changeCard for the
	/// winning suit.
	/// </summary>
	public GameObject[] winPlaneSprite = new GameObject[MAX_BET_POINT];		
	private UILabel value_coin;
	private UILabel value_score;
	public button_chat button_chats;
	public UILabel systemmessage;
	
	/// <summary>
	/// One history label per past round. Start fills it from the grid under ft_historyColor.
	/// </summary>
	private UILabel[] sp_historyCards = new UILabel[MAX_HISTORY];
	
    private int betId;
	/// <summary>
	/// False from a winning result until changeCard runs. While false, score displays subtract
	/// play_win so the new total does not show before the card turns.
	/// </summary>
	private bool bDealShowEnd = true;
	/// <summary>
	/// With a server, every handler is added to the chat manager's events here. OnDisable removes
	/// the same set, so a handler added here must also be removed there or it outlives the scene.
	/// Without a server the shared singleton is used and no events are hooked.
	/// </summary>
	void Awake()	
	{
		if(!UnityNetwork.playShareData.DEBUG_GAME)//如果是有服务器运行状态
		{
			GameObject netObj = GameObject.FindGameObjectWithTag("NetMessage");
			if(netObj == null)
			{
				Debug.LogError("获得网络消息对象错误");
			}
			cclient = netObj.GetComponent<ChatClient>();

			cclient._chatMgr.selectGameDispatch += updateInitMessage;
			cclient._chatMgr.gameStartMessage += gameStartMessages;
			cclient._chatMgr.stopBetMessage += stopBetMessages;
			cclient._chatMgr.gameResultMessage += gameResultMessages;
			cclient._chatMgr.playGetOneScoreMessage += playGetOneScoreMessage;
			cclient._chatMgr.gameHistoryMessage += getHistoryMessages;
			cclient._chatMgr.totalBetMessage += totalBetMessage;
			cclient._chatMgr.publicMessage += updatePublicMessage;
			cclient._chatMgr.getPlayCountMessage += getPlayCountMessage;
			cclient._chatMgr.faildBetMessage += faildBetMessage;
			cclient._chatMgr.tableDispatch += updateTableMessage;
			cclient._chatMgr.playGetgetWarehouseMessage += playGetgetWarehouseMessage;
			cclient._chatMgr.playGetSaveWarehouseMessage += playGetSaveWarehouseMessage;
			cclient._chatMgr.chatMessage+=chatMessage;
			cclient._chatMgr.playSystemWarningMessage += playSystemWarningMessage;
			shareData=cclient._chatMgr.shareData;
		}
		else
		{
			shareData = UnityNetwork.playShareData.getInstance();
		}
		
		// Runs right after the hooks are in place, so replies to the enter message reach this
		// object. The one-second countdown also starts here.
		sendEnterGameMessage();
		InvokeRepeating("endTimeMessage",1,1);
	}
	
	/// <summary>
	/// Asks the server for the table layout, which answers through updateTableMessage. Outside
	/// TEST_GAME it then resets stakes and labels, builds the sprite-name tables and history label
	/// cache, and starts the background music. The seat display is cleared and the score and name
	/// labels are filled from shareData in every mode.
	/// </summary>
	void Start()
	{
		if(!UnityNetwork.playShareData.DEBUG_GAME)//有服务器
		{
		    UnityNetwork.NetBitStream stream = new UnityNetwork.NetBitStream();
	        stream.WriteInt((int)NetMessageID.NMSG_TableMessage);
	        stream.WriteInt(shareData.play_currentGame);
	        stream.EncodeHeader();
	        cclient._chatMgr.Send(stream);
		}
		
		if(!UnityNetwork.playShareData.TEST_GAME)
		{
		    for (int i = 0; i < MAX_BET_POINT; i++)
		    {
		        play_3d_betPoint_curr[i] = 0;
		        play_3d_betPoint_temp[i] = 0;
		    }
	        for (int i = 0; i < historyResult.Length; i++)
	        {
	            historyResult[i] = 0;
	        }
			
	        // Random.Range with ints excludes the upper bound, so the first card-back image is one
	        // of 0..19, matching historyGirls.
	        girlsIndex = Random.Range(0, 20);
	        betIndex = 0;
	        // Matches betIndex_5, so the first chip button starts selected with a value of 5.
	        betIndexValue = 5;
	        betIndexObj[betIndex].isEnabled = false;
			
	        // value_coin and value_score are only looked up here, so handlers that write to them
	        // rely on Start having run in this mode.
	        value_coin = go_getScore.transform.FindChild("value_coin").GetComponent<UILabel>();
	        value_score = go_getScore.transform.FindChild("value_score").GetComponent<UILabel>();
	        value_coin.text = shareData.play_score.ToString();
	        value_score.text = string.Empty;
	        go_getScore.SetActive(true);
			
			cardAtlasString = new string[55];
			cardAtlasString[0] = "牌_00";
			cardAtlasString[1] = "牌_1";
			cardAtlasString[2] = "牌_2";
			cardAtlasString[3] = "牌_3";
			cardAtlasString[4] = "牌_4";
			cardAtlasString[5] = "牌_5";
			cardAtlasString[6] = "牌_6";
			cardAtlasString[7] = "牌_7";
			cardAtlasString[8] = "牌_8";
			cardAtlasString[9] = "牌_9";
			cardAtlasString[10] = "牌_10";
			cardAtlasString[11] = "牌_11";
			cardAtlasString[12] = "牌_12";
			cardAtlasString[13] = "牌_13";
			cardAtlasString[14] = "牌_15";
			cardAtlasString[15] = "牌_16";
			cardAtlasString[16] = "牌_17";
			cardAtlasString[17] = "牌_18";
			cardAtlasString[18] = "牌_19";
			cardAtlasString[19] = "牌_20";
			
			cardAtlasString[20] = "牌_21";
			cardAtlasString[21] = "牌_22";
			cardAtlasString[22] = "牌_23";
			cardAtlasString[23] = "牌_24";
			cardAtlasString[24] = "牌_25";
			cardAtlasString[25] = "牌_26";
			cardAtlasString[26] = "牌_27";
			cardAtlasString[27] = "牌_29";
			cardAtlasString[28] = "牌_30";
			cardAtlasString[29] = "牌_31";
			
			cardAtlasString[30] = "牌_32";
			cardAtlasString[31] = "牌_33";
			cardAtlasString[32] = "牌_34";
			cardAtlasString[33] = "牌_35";
			cardAtlasString[34] = "牌_36";
			cardAtlasString[35] = "牌_37";
			cardAtlasString[36] = "牌_38";
			cardAtlasString[37] = "牌_39";
			cardAtlasString[38] = "牌_40";
			cardAtlasString[39] = "牌_41";
			
			cardAtlasString[40] = "牌_42";
			cardAtlasString[41] = "牌_43";
			cardAtlasString[42] = "牌_44";
			cardAtlasString[43] = "牌_45";
			cardAtlasString[44] = "牌_46";
			cardAtlasString[45] = "牌_47";
			cardAtlasString[46] = "牌_48";
			cardAtlasString[47] = "牌_49";
			cardAtlasString[48] = "牌_50";
			cardAtlasString[49] = "牌_51";
			
			cardAtlasString[50] = "牌_52";
			cardAtlasString[51] = "牌_53";
			cardAtlasString[52] = "牌_54";
			
			cardAtlasString[53] = "牌_28";
			cardAtlasString[54] = "牌_14";
			
			showCarSprite.spriteName = cardAtlasString[0];
			
			resultAtlasString = new string[5];
			resultAtlasString[0] = "黑桃";
			resultAtlasString[1] = "红心";
			resultAtlasString[2] = "梅花";
			resultAtlasString[3] = "方块";
			resultAtlasString[4] = "鬼";
			
			// Card-back image names. gameStartMessages cycles girlsIndex through these 20 entries.
			historyGirls = new string[20];
			historyGirls[0] = "01";
			historyGirls[1] = "02";
			historyGirls[2] = "03";
			historyGirls[3] = "04";
			historyGirls[4] = "05";
			
			historyGirls[5] = "06";
			historyGirls[6] = "07";
			historyGirls[7] = "08";
			historyGirls[8] = "09";
			historyGirls[9] = "10";
			
			historyGirls[10] = "11";
			historyGirls[11] = "12";
			historyGirls[12] = "13";
			historyGirls[13] = "14";
			historyGirls[14] = "15";
			
			historyGirls[15] = "16";
			historyGirls[16] = "17";
			historyGirls[17] = "18";
			historyGirls[18] = "19";
			historyGirls[19] = "20";
			string arrayName;
			string cellName;
			
			int count = 0;
			// Collects labels row by row, huase0..huase5 in each of array0..array16, which gives
			// 102 slots; count stops at MAX_HISTORY. History entry 7, for example, lands in
			// array1/huase1.
			for(int i = 0;i<17;i++)
			{
				arrayName = "array"+i;
				GameObject obj = ft_historyColor.transform.FindChild(arrayName).gameObject;
				for(int j = 0;j<6;j++)
				{
					cellName = "huase"+j;
					if(count < MAX_HISTORY)
					{
						Transform cell = obj.transform.FindChild(cellName).transform;
						if(cell != null)
						{
							sp_historyCards[count] = cell.GetComponent<UILabel>();
							count++;
						}
					}
				}
			}
			canSendPlayBetMsg = false;
			canOpenResultMsg = false;

			playId.text = "0";
			userScore.text = "0";
			userOnline.text = "0";
			endTime.text = "0";
			endTimeText.text = string.Empty;
			changci.text = "0";
			jushu.text = "0";
			
			//显示下注分数
			for(int i = 0;i<MAX_BET_POINT;i++)
			{
				multiLabel[i].text = "0";
				scoreLabel[i].text = "0";
				totalLabel[i].text = "0";
				
				winPlaneSprite[i].SetActive(false);
			}
			
			for(int i = 0; i < MAX_BET_POINT; i++)
			{
				tempBetPress[i] = false;
			}
			
			showCardRotate.enabled = false;
			showCardRotate.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			
			showResultTween.ResetToBeginning();
			showResultTween.enabled = false;
			
			
			autoButtonEnable = false;
			autoButtonChild.SetActive(false);
			
			// Loads the music manager prefab if none exists yet. Every later
			// MusicMngr.GetSingleton() call depends on one being present.
			if(MusicMngr.GetSingleton() == null)
			{
				GameObject obj = Resources.Load("MusicMngr") as GameObject;
				Instantiate(obj,this.transform.position,this.transform.rotation);
			}
			MusicMngr.GetSingleton().stopWinSound();
			MusicMngr.GetSingleton().playHorseBackMusic();
			
			// Reply arrives in getPlayCountMessage, which refreshes the online count and both
			// scores.
			sendGetPlayCountMessage();
			
			//更新数量
			userOnline.text = shareData.play_onLine_count.ToString();
			userScore.text = shareData.game_show_score.ToString();	
		}
		
		for(int i = 0;i<MAX_PLAY;i++)
		{
			playHead[i].gameObject.transform.gameObject.SetActive(false);
			playName[i].text =string.Empty;
		}
		userScore.text = shareData.game_show_score.ToString();	
		userOnline.text = shareData.play_onLine_count.ToString();
        playId.text = shareData.play_funs_name;
        systemmessage.text = string.Empty;
	}
	/// <summary>
	/// Removes every handler added in Awake and stops the countdown, then asks Unity to free unused
	/// assets and run a collection.
	/// </summary>
	void OnDisable()
    {
		if(!UnityNetwork.playShareData.TEST_GAME)
		{
			if(cclient != null)
			{
				cclient._chatMgr.selectGameDispatch -= updateInitMessage;
				cclient._chatMgr.gameStartMessage -= gameStartMessages;
				cclient._chatMgr.stopBetMessage -= stopBetMessages;
				cclient._chatMgr.gameResultMessage -= gameResultMessages;
				cclient._chatMgr.playGetOneScoreMessage -= playGetOneScoreMessage;
				cclient._chatMgr.gameHistoryMessage -= getHistoryMessages;
				cclient._chatMgr.totalBetMessage -= totalBetMessage;
				cclient._chatMgr.publicMessage -= updatePublicMessage;
				cclient._chatMgr.getPlayCountMessage -= getPlayCountMessage;
				cclient._chatMgr.faildBetMessage -= faildBetMessage;
				cclient._chatMgr.tableDispatch -= updateTableMessage;
				cclient._chatMgr.playGetgetWarehouseMessage -= playGetgetWarehouseMessage;
				cclient._chatMgr.playGetSaveWarehouseMessage -= playGetSaveWarehouseMessage;
				cclient._chatMgr.chatMessage-=chatMessage;
				cclient._chatMgr.playSystemWarningMessage -= playSystemWarningMessage;
			}
			CancelInvoke("endTimeMessage");
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
    }
    /// <summary>
    /// True when NGUI's UICamera hits a collider under the pointer. Update uses it so that only
    /// clicks or touches outside the UI close the score panel.
    /// </summary>
    public static bool IsMouseOverUI 
    {
		get 
        {
			
			GameObject hit= UICamera.Raycast(Input.mousePosition)?UICamera.lastHit.collider.gameObject : null;
			if(hit!=null)
			{
				return true;
			}
			return false;
		}
	}
	
    /// <summary>
    /// Escape or Home leaves the game. Each held bet button then fires again once deltaTime has
    /// passed, which turns a long press into repeated bets.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            onExit();
        }
		
		if(UnityNetwork.playShareData.TEST_GAME == true)//如果是测试模式
		{
			return;
		}
		
		for (int i = 0; i < MAX_BET_POINT; i++)
		{
			if (tempBetPress[i] && (Time.time - currentTime[i]) > deltaTime)
			{
                currentTime[i] = Time.time;
                // The point equal to betPointStatus.HUIWANG uses the king limit play_op_maxKingBet
                // instead of play_3d_maxBet.
                if (i == (int)betPointStatus.HUIWANG)
                {
                    deal_betButtonWang(i);
                }
                else
                {
                    deal_betButton(i);
                }
			}
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			if(!IsMouseOverUI)
			{
				if(go_getScore.activeSelf)
				{
					go_getScore.SetActive(false);
				}
			}
		}
		
		// A single finger ending its touch outside the UI closes the score panel, matching the
		// mouse check above for touch screens.
		if(Input.touchCount == 1)
		{
			if(Input.touches[0].phase == TouchPhase.Ended)
			{
				if(!IsMouseOverUI)
				{
					if(go_getScore.activeSelf)
					{
						go_getScore.SetActive(false);
					}
				}
			}
		}
    }
	
    /// <summary>
    /// 切换到玩家游戏界面
    /// </summary>
    public void onExit()
    {
        onePersonAtlas = null;
        cardAtlas = null;
		
		MusicMngr.GetSingleton().stopHorseBackMusic();
        MusicMngr.GetSingleton().stopWinSound();
		
		sendExitGameMessage();
		
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 结束倒计时显示
    /// </summary>
    private void endTimeMessage()
    {
        if (UnityNetwork.playShareData.DEBUG_GAME == false)//有服务器
        {
            if (shareData.play_3d_endTime > 0)
            {
                shareData.play_3d_endTime = shareData.play_3d_endTime - 1;
                endTimeText.text = "同步";
                endTime.text = shareData.play_3d_endTime.ToString();
            }
			
			if (shareData.play_3d_openTime > 0)
			{
                shareData.play_3d_openTime = shareData.play_3d_openTime - 1;
                endTimeText.text = "倒计时";
                endTime.text = shareData.play_3d_openTime.ToString();
                if (shareData.play_3d_openTime == 0)
                {
                    MusicMngr.GetSingleton().playStopYZ();
                    endTimeText.text = string.Empty;
                    endTime.text = string.Empty;
                }
				
                if (shareData.play_3d_openTime < 5)
                {
                    MusicMngr.GetSingleton().playEndTime();
                }
			}
        }
    }

    #region NetMessageDoing

    //选择游戏后初始化
    private void updateInitMessage(UnityNetwork.NetBitStream stream)
    {
        Debug.Log("----------------------updateInitMessage-----------------------");
        if (UnityNetwork.playShareData.DEBUG_GAME == false)//有服务器
        {
            if (shareData == null)
            {
                shareData = UnityNetwork.playShareData.getInstance();
            }
            int gameId = 0;
            stream.ReadInt(out gameId);

            int tableCount = 0;
            stream.ReadInt(out tableCount);

            if (shareData.play_currentGame == gameId)
            {
                stream.ReadInt(out shareData.play_onLine_count);
                stream.ReadInt(out shareData.play_3d_endTime);
            }
            else
            {
                Debug.LogError("选择的游戏不对 updateInitMessage函数" + shareData.play_currentGame);
            }
            Debug.Log("收到更新桌子桌子数量的消息 倒计时" + shareData.play_3d_endTime);
            // Records the score at entry in play_scoreTemp before the labels are set from
            // game_show_score.
            shareData.play_scoreTemp = shareData.game_show_score;
            userScore.text = shareData.game_show_score.ToString();
            value_score.text = shareData.game_show_score.ToString();
            userOnline.text = shareData.play_onLine_count.ToString();
            playId.text = shareData.play_funs_name;
        }
    }
	
	//下注失败
    private void faildBetMessage(UnityNetwork.NetBitStream stream)
    {
        int reason = 0;
        int pointCount = 0;

        stream.ReadInt(out reason);
        if (reason == (int)betMsgReason.ABNORMAL)
        {
        }
        else if (reason == (int)betMsgReason.OUTOFTIME || reason == (int)betMsgReason.OUTOFSCORE)
        {
            UnityEngine.Debug.LogError("1押注时间已过,2分数不够押注");
            int stakeTotal = 0;
            stream.ReadInt(out pointCount);
            for (int i = 0; i < pointCount; i++)
            {
                if (i >= MAX_BET_POINT)
                {
                    int skipped = 0;
                    stream.ReadInt(out skipped);
                    continue;
                }
                stream.ReadInt(out play_3d_betPoint_curr[i]);
                stakeTotal = stakeTotal + play_3d_betPoint_curr[i];
				scoreLabel[i].text = (play_3d_betPoint_curr[i]).ToString();		
                play_3d_betPoint_temp[i] = play_3d_betPoint_curr[i];
                UnityEngine.Debug.Log(i + "号押注点 压住+++++押注失败+++++++++" + play_3d_betPoint_temp[i]);
            }

            int score = 0;
            stream.ReadInt(out score);
            // score should cover the accepted stakes. If it does not, the error is only logged
            // and the display is left as it was.
            if (score >= stakeTotal)
            {
                // Shown free score is game_show_score minus the accepted stakes, clamped so a
                // negative result displays "0".
                if (shareData.game_show_score - stakeTotal >= 0)
                {
                    userScore.text = (shareData.game_show_score - stakeTotal).ToString();
                    value_score.text = (shareData.game_show_score - stakeTotal).ToString();
                }
                else
                {
                    userScore.text = "0";
                    value_score.text = "0";
                    Debug.LogError("玩家分数小于零");
                }
            }
            else
            {
                UnityEngine.Debug.LogError("返回的分数出错");
            }
        }
    }
	
	
    //同步压注消息
    private void totalBetMessage(UnityNetwork.NetBitStream stream)
    {
        int reason = 0;
        int pointCount = 0;
        stream.ReadInt(out reason);

        if (reason == (int)betMsgReason.ABNORMAL)
        {
            stream.ReadInt(out pointCount);
            for (int i = 0; i < pointCount; i++)
            {
                if (i >= MAX_BET_POINT)
                {
                    int skipped = 0;
                    stream.ReadInt(out skipped);
                    continue;
                }
                stream.ReadInt(out totalBetScore[i]);
                if (totalBetScore[i] >= 100000)
                {
                    totalBetScore[i] = 100000;
                }
                totalLabel[i].text = totalBetScore[i].ToString();
            }
        }
        else if (reason == (int)betMsgReason.OUTOFSCORE || reason == (int)betMsgReason.OUTOFTIME)
        {
            UnityEngine.Debug.LogError("1押注时间已过,2分数不够押注");
        }
    }
	//游戏开始
    private void gameStartMessages(UnityNetwork.NetBitStream stream)
    {
		sendMessageGetPlayScore();//向服务器获得玩家当前分数
		
        UnityEngine.Debug.Log("----------------------游戏开始消息-----------------------");
        MusicMngr.GetSingleton().playStartYZ();	//播放押注动画
        MusicMngr.GetSingleton().stopWinSound();
		
        MusicMngr.GetSingleton().stopWinSound();
        MusicMngr.GetSingleton().playHorseBackMusic();
        canSendPlayBetMsg = true;		//允许发送压住点
        canOpenResultMsg = true;		//允许开牌
		
        stream.ReadInt(out shareData.play_3d_openTime);
        stream.ReadInt(out shareData.play_3d_minBet);
        stream.ReadInt(out shareData.play_3d_maxBet);
        stream.ReadInt(out shareData.play_op_maxKingBet);
        stream.ReadInt(out shareData.play_3d_betPoints);
        stream.ReadInt(out shareData.game_show_score);

        UnityEngine.Debug.Log("开奖时间" + shareData.play_3d_openTime + "最小压住" + shareData.play_3d_minBet + "最大压住" + shareData.play_3d_maxBet + "压住点" + shareData.play_3d_betPoints + "个");
        UnityEngine.Debug.Log("玩家分数" + shareData.game_show_score);
        userScore.text = (shareData.game_show_score).ToString();
        playId.text = shareData.play_funs_name;
		
		shareData.play_op_win = 0;
		
        for (int i = 0; i < MAX_BET_POINT; i++)
        {
            play_3d_betPoint_curr[i] = 0;
            scoreLabel[i].text = (play_3d_betPoint_curr[i]).ToString();
            totalBetScore[i] = 0;
            totalLabel[i].text = totalBetScore[i].ToString();
			
			winPlaneSprite[i].SetActive(false);
        }
        // Cycles the card-back image. Example: 19 becomes 20, which wraps to 0.
        girlsIndex = girlsIndex + 1;
        if (girlsIndex > 19)
        {
            girlsIndex = 0;
        }
        showCardRotate.transform.gameObject.SetActive(true);
        showCardRotate.ResetToBeginning();
        showCarSprite.spriteName = historyGirls[girlsIndex];

        showResultTween.enabled = true;
        showResultTween.PlayReverse();
		
        if (autoButtonEnable)
        {
            int t_continueScore = 0;
            for (int i = 0; i < MAX_BET_POINT; i++)
            {
                t_continueScore += play_3d_betPoint_temp[i];
            }
			
            // Stakes are copied only when their sum fits the new score. Otherwise the cleared
            // stakes stay at zero and zeros are sent.
            if (t_continueScore <= shareData.game_show_score)
            {
				for(int i = 0;i<MAX_BET_POINT;i++)
				{
					play_3d_betPoint_curr[i] = play_3d_betPoint_temp[i];
					scoreLabel[i].text = (play_3d_betPoint_curr[i]).ToString();
				}
				
				if(shareData.game_show_score - t_continueScore >= 0)
				{
					userScore.text = (shareData.game_show_score - t_continueScore).ToString();
				    value_score.text = (shareData.game_show_score - t_continueScore).ToString();
   					}
				else
				{
					userScore.text = "0";
					value_score.text = "0";
					Debug.LogError("玩家分数小于零");
				}
            }
            sendPlayBetMsg();
        }
    }
	
	
	
    /// <summary>
    /// Compares only the first MAX_BET_POINT entries, so both arrays need at least that many.
    /// </summary>
    public bool compareTwoArray(int[] arrayA, int[] arrayB)
    {
        for (int i = 0; i < MAX_BET_POINT; i++)
        {
            if (arrayA[i] != arrayB[i])
            {
                return false;
            }
        }
        return true;
    }
	
    //停止压注
    private void stopBetMessages(UnityNetwork.NetBitStream stream)
    {
        canSendPlayBetMsg = false;		
        MusicMngr.GetSingleton().stopHorseBackMusic();
    }
    //游戏结果
    private void gameResultMessages(UnityNetwork.NetBitStream stream)
    {
        if (canOpenResultMsg == false)	//已经过了开牌时间
        {
            return;
        }

        stream.ReadInt(out shareData.play_op_result);
        stream.ReadInt(out shareData.play_op_win);
        shareData.play_win = shareData.play_op_win;
        stream.ReadInt(out shareData.game_show_score);
        UnityEngine.Debug.Log("游戏结果" + shareData.play_op_result + "当局得分" + shareData.play_op_win + "玩家分数" + shareData.game_show_score);

        for(int i =0;i<MAX_BET_POINT;i++)
        {
            play_3d_betPoint_temp[i] = play_3d_betPoint_curr[i];
        }
		
        if (shareData.play_op_win > 0)
        {
			bDealShowEnd = false;
        }
		
		showCardRotate.enabled = true;
		showCardRotate.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		showCardRotate.PlayForward();
		
        MusicMngr.GetSingleton().playOpenCard();
    }
	
    //玩家头像获得积分的消息
    private void playGetOneScoreMessage(UnityNetwork.NetBitStream stream)
    {
        int score = 0;
        string text = string.Empty;
        stream.ReadInt(out score);
        stream.ReadString(out text);

		shareData.play_score = score;
        value_coin.text = shareData.play_score.ToString();
        UnityEngine.Debug.Log("----------------------获得玩家真实分数-----------------------" + score);
    }
	
	
    //游戏历史记录
    private void getHistoryMessages(UnityNetwork.NetBitStream stream)
    {
        for (int i = 0; i < MAX_HISTORY; i++)
        {
            sp_historyCards[i].text = string.Empty;
        }

        UnityEngine.Debug.Log("---------------------------------获得历史记录消息----------------------------------------------");
        int historyCount = 0;
        int htyPoint = 0;
        int hty_huase = 0;
        int[] mulType = new int[MAX_BET_POINT];//倍数
        int mulHty = 0;
        int hisCards = 0;

        stream.ReadInt(out mulHty);
        stream.ReadInt(out hisCards);

        int gameChance = 0;
        int gameOrder = 0;

        stream.ReadInt(out gameChance);
        stream.ReadInt(out gameOrder);

        UnityEngine.Debug.Log("第" + gameChance + "场 游戏 第" + gameOrder + "局数");
        for (int i = 0; i < MAX_BET_POINT; i++)
        {
            stream.ReadInt(out mulType[i]);
            multiLabel[i].text = mulType[i].ToString();
        }
        changci.text = gameChance.ToString();
        jushu.text = gameOrder.ToString();
        stream.ReadInt(out historyCount);
        for (int i = 0; i < historyCount; i++)
        {
            stream.ReadInt(out htyPoint);
            if (htyPoint <= 0)
            {
                UnityEngine.Debug.LogError("获得游戏结果错误" + htyPoint);
            }
            if (i >= MAX_HISTORY)
            {
                continue;
            }
            historyResult[i] = htyPoint;
			
            //根据历史获得花色点数
            if (historyResult[i] < 14)
            {
				sp_historyCards[i].gradientTop = new Color(0.0f,0.0f,0.0f,1.0f);
	            sp_historyCards[i].gradientBottom = new Color(0.0f,0.0f,0.0f,1.0f);
             
                hty_huase = htyPoint;
                if (hty_huase == 1)
                {
                    sp_historyCards[i].text = "黑桃  A";
				}
				else if (hty_huase == 11)
                {
                    sp_historyCards[i].text = "黑桃  J";
				}
                else if (hty_huase == 12)
                {
                    sp_historyCards[i].text = "黑桃  Q";
                }
                else if (hty_huase == 13)
                {
                    sp_historyCards[i].text = "黑桃  K";
                }
                else
                {
                    sp_historyCards[i].text = "黑桃  " + hty_huase;
				}
            }
            else if (historyResult[i] < 27)
            {
				sp_historyCards[i].gradientTop = new Color(1.0f,0.0f,0.0f,1.0f);
	            sp_historyCards[i].gradientBottom = new Color(1.0f,0.0f,0.0f,1.0f);
				
                hty_huase = htyPoint - MAX_HUASE;
                if (hty_huase == 1)
                {
                    sp_historyCards[i].text = "红桃  A";
                }
                else if (hty_huase == 11)
                {
                   sp_historyCards[i].text = "红桃  J";
                }
                else if (hty_huase == 12)
                {
                    sp_historyCards[i].text = "红桃  Q";
                }
                else if (hty_huase == 13)
                {
                    sp_historyCards[i].text = "红桃  K";
                }
                else
                {
                    sp_historyCards[i].text = "红桃  " + hty_huase;
                }
            }
            else if (historyResult[i] < 40)
            {
				sp_historyCards[i].gradientTop = new Color(0.0f,0.0f,0.0f,1.0f);
	            sp_historyCards[i].gradientBottom = new Color(0.0f,0.0f,0.0f,1.0f);
                hty_huase = htyPoint - 26;
                if (hty_huase == 1)
                {
                    sp_historyCards[i].text = "梅花  A";
                }
				else if (hty_huase == 11)
                {
                    sp_historyCards[i].text = "梅花  J";
                }
                else if (hty_huase == 12)
                {
                    sp_historyCards[i].text = "梅花  Q";
                }
                else if (hty_huase == 13)
                {
                    sp_historyCards[i].text = "梅花  K";
                }
                else
                {
                    sp_historyCards[i].text = "梅花  " + hty_huase;
                }
            }
            else if (historyResult[i] < 53)
            {
				sp_historyCards[i].gradientTop = new Color(1.0f,0.0f,0.0f,1.0f);
                sp_historyCards[i].gradientBottom = new Color(1.0f,0.0f,0.0f,1.0f);
                hty_huase = htyPoint - 39;
                if (hty_huase == 1)
                {
                    sp_historyCards[i].text = "方块  A";
                }
                else if (hty_huase == 11)
                {
                    sp_historyCards[i].text = "方块  J";
                }
				else if (hty_huase == 12)
				{
                    sp_historyCards[i].text = "方块  Q";
				}
				else if (hty_huase == 13)
				{
                    sp_historyCards[i].text = "方块  K";
				}
				else
				{
                    sp_historyCards[i].text = "方块  " + hty_huase;
				}
            }
			else if(historyResult[i] == 53)
			{
				sp_historyCards[i].gradientTop     = new Color(1.0f,0.1f,0.5f,1.0f);
                sp_historyCards[i].gradientBottom = new Color(1.0f,0.1f,0.5f,1.0f);
                sp_historyCards[i].text = "大王";
			}
			else if(historyResult[i] == 54)
			{
				sp_historyCards[i].gradientTop     = new Color(1.0f,0.1f,0.5f,1.0f);
                sp_historyCards[i].gradientBottom = new Color(1.0f,0.1f,0.5f,1.0f);
                sp_historyCards[i].text = "大王";
			}
        }
    }
	
    //在线人数刷新
    public void updatePublicMessage(UnityNetwork.NetBitStream stream)
    {
        UnityEngine.Debug.Log("----------------------updatePublicMessage-----------------------");
        if (UnityNetwork.playShareData.DEBUG_GAME == false)//有服务器
        {
            if (shareData == null)
            {
                shareData = UnityNetwork.playShareData.getInstance();
            }
            stream.ReadInt(out shareData.play_public_message_id);
            stream.ReadInt(out shareData.play_public_message);
            shareData.play_onLine_count = shareData.play_public_message;
			
            userOnline.text = shareData.play_onLine_count.ToString();
        }
    }
	
	

	//进入游戏
    public void sendEnterGameMessage()
    {
        if (UnityNetwork.playShareData.DEBUG_GAME == false)//有服务器
        {
            UnityNetwork.NetBitStream stream = new UnityNetwork.NetBitStream();
            stream.WriteInt((int)NetMessageID.NMSG_SETNetLobbyEnter);
            stream.WriteInt(shareData.play_currentGame);
            stream.WriteInt(shareData.play_currentTable);
            stream.WriteInt(shareData.play_currentSeat);
            stream.EncodeHeader();
        	if(cclient!=null)
			{
            	cclient._chatMgr.Send(stream);
			}
        }
    }
	//退出游戏
    public void sendExitGameMessage()
    {
        if (UnityNetwork.playShareData.DEBUG_GAME == false)//有服务器
        {
            UnityNetwork.NetBitStream stream = new UnityNetwork.NetBitStream();
            stream.WriteInt((int)NetMessageID.NMSG_SETNetLobbyExit);
            stream.WriteInt(shareData.play_currentGame);
            stream.WriteInt(shareData.play_currentTable);
            stream.EncodeHeader();
            cclient._chatMgr.Send(stream);

        }
		if( Application.loadedLevelName != UnityNetwork.playShareData.FISH_HALL_FROG )
        {
			Application.LoadLevel(UnityNetwork.playShareData.FISH_HALL_FROG);
		}
    }

    //发送下注点异常消息
    private void sendPlayBetMsg()	//发送下注消息点
    {
        if (canSendPlayBetMsg == false)
        {
            return;
        }
        sendPlayBetMessage();
    }
    //发送下注消息
    public void sendPlayBetMessage()
    {
        if (UnityNetwork.playShareData.DEBUG_GAME == false)//有服务器
        {
			int sendBetCount = Mathf.Min(shareData.play_3d_betPoints, MAX_BET_POINT);
            UnityNetwork.NetBitStream stream = new UnityNetwork.NetBitStream();
            stream.WriteInt((int)NetMessageID.sendBet101);
            stream.WriteInt(shareData.play_currentGame);
            stream.WriteInt(shareData.play_currentTable);
            stream.WriteInt(shareData.play_currentSeat);
            stream.WriteInt(sendBetCount);
            UnityEngine.Debug.Log("---------------------------发送押注消息到服务器---------------------------");
            for (int i = 0; i < sendBetCount; i++)
            {
                stream.WriteInt(i);
                stream.WriteInt(play_3d_betPoint_curr[i]);
                UnityEngine.Debug.Log("-----------------------------------------------------" + play_3d_betPoint_curr[i]);
            }

            stream.EncodeHeader();
            if (cclient != null)
            {
                cclient._chatMgr.Send(stream);
            }
        }
		
    }
	
	//开牌
    public void changeCard()
	{
		if (shareData.play_op_result >= 0 && shareData.play_op_result < cardAtlasString.Length)
		{
			showCarSprite.spriteName = cardAtlasString[shareData.play_op_result];
		}
		showCardRotate.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		showCardRotate.enabled = false;
		
		if(shareData.play_op_result < 14)//黑桃
		{
			showResultSprite.spriteName = resultAtlasString[0];
			MusicMngr.GetSingleton().playOnePersonWinColor(0);
			winPlaneSprite[0].SetActive(true);
		}
		else if(shareData.play_op_result < 27)
		{
			showResultSprite.spriteName = resultAtlasString[1];
			MusicMngr.GetSingleton().playOnePersonWinColor(1);
			winPlaneSprite[1].SetActive(true);
		}
		else if(shareData.play_op_result < 40)
		{
			showResultSprite.spriteName = resultAtlasString[2];
			MusicMngr.GetSingleton().playOnePersonWinColor(2);
			winPlaneSprite[2].SetActive(true);
		}
		else if(shareData.play_op_result < 53)
		{
			showResultSprite.spriteName = resultAtlasString[3];
			MusicMngr.GetSingleton().playOnePersonWinColor(3);
			winPlaneSprite[3].SetActive(true);
		}
		else if(shareData.play_op_result == 53)
		{
			showResultSprite.spriteName = resultAtlasString[4];
			MusicMngr.GetSingleton().playOnePersonWinColor(4);
			winPlaneSprite[4].SetActive(true);
		}
		else if(shareData.play_op_result == 54)
		{
			showResultSprite.spriteName = resultAtlasString[4];
			MusicMngr.GetSingleton().playOnePersonWinColor(4);
			winPlaneSprite[4].SetActive(true);
		}
		
		showResultScore.text = shareData.play_op_win.ToString();
		
		showResultTween.enabled = true;
		showResultTween.PlayForward();
		MusicMngr.GetSingleton().playWinSound(Random.Range(0,4));
        bDealShowEnd = true;
    }

    #endregion

    #region betButton
    public void betIndex_1()
    {

    }

    /// <summary>
    /// Each chip method re-enables the previous button, moves betIndex and sets the chip value,
    /// then disables the new button to mark it selected.
    /// </summary>
    public void betIndex_5()
    {
        MusicMngr.GetSingleton().playChange();
        betIndexObj[betIndex].isEnabled = true;
        betIndex = 0;
		betIndexValue = 5;
        betIndexObj[betIndex].isEnabled = false; 
    }
    public void betIndex_10()
    {
        MusicMngr.GetSingleton().playChange();

        betIndexObj[betIndex].isEnabled = true;
        betIndex = 1;
        betIndexValue = 10;
        betIndexObj[betIndex].isEnabled = false;
    }
    public void betIndex_100()
    {
        MusicMngr.GetSingleton().playChange();

        betIndexObj[betIndex].isEnabled = true;
        betIndex =2;
        betIndexValue = 100;
        betIndexObj[betIndex].isEnabled = false;
    }
    public void betIndex_1000()
    {
        MusicMngr.GetSingleton().playChange();
        betIndexObj[betIndex].isEnabled = true;
        betIndex =3;
        betIndexValue = 1000;
        betIndexObj[betIndex].isEnabled = false;
    }
    /// <summary>
    /// 操作的续压
    /// </summary>
    public void operator_continue()
    {
        int t_continueScore = 0;
		
        if (canSendPlayBetMsg == false)
        {
            return;
        }

		for(int i=0;i<MAX_BET_POINT;i++)
		{
			t_continueScore += play_3d_betPoint_temp[i];
		}
		
		// Example: score 1000 with saved [100,200,0,0,50] copies all of it and shows 650 free.
		if(shareData.game_show_score >= t_continueScore)
        {
			for(int i = 0;i<MAX_BET_POINT;i++)
			{
				play_3d_betPoint_curr[i] = play_3d_betPoint_temp[i];
				scoreLabel[i].text = (play_3d_betPoint_curr[i]).ToString();
			}
			if(shareData.game_show_score - t_continueScore >= 0)
			{
				userScore.text = (shareData.game_show_score - t_continueScore).ToString();
   				value_score.text = (shareData.game_show_score - t_continueScore).ToString();
			}
			else
			{
				userScore.text = "0";
				value_score.text = "0";
				Debug.LogError("玩家分数小于零");
			}
        }
        else if (shareData.game_show_score > 0)
        {
            // Not enough points for the full re-stake: points are filled in order, and each saved
            // stake is copied only if it fits on top of the other points' current stakes (those
            // copied before it and any placed by hand).
            // Example: free 300, saved [200,200,50,0,0] gives [200,0,50,0,0]. When a saved stake
            // does not fit, the current value is kept rather than cleared.
            for (int i = 0; i < MAX_BET_POINT; i++)
            {
                int num = 0;
                for (int j = 0; j < MAX_BET_POINT; j++)
                {
                    if (j != i)
                        num = num + play_3d_betPoint_curr[j];
                }
                if ((num + play_3d_betPoint_temp[i]) <= (shareData.game_show_score))
                {
                    play_3d_betPoint_curr[i] = play_3d_betPoint_temp[i];
                    scoreLabel[i].text = (play_3d_betPoint_curr[i]).ToString();
                }
            }
			
			t_continueScore = 0;
			for(int i = 0;i<MAX_BET_POINT;i++)
			{
				t_continueScore = t_continueScore + play_3d_betPoint_curr[i];
			}
			
			
			if(shareData.game_show_score - t_continueScore >= 0)
			{
				userScore.text = (shareData.game_show_score - t_continueScore).ToString();
   				value_score.text = (shareData.game_show_score - t_continueScore).ToString();
			}
			else
			{
				userScore.text = "0";
				value_score.text = "0";
				Debug.LogError("玩家分数小于零");
			}
        }
		else
        {
            UnityEngine.Debug.Log("分数不够续压 请取分");
        }
        sendPlayBetMsg();
        MusicMngr.GetSingleton().playChange();
    }
	
	//取消压注
    public void operator_cancel()
    {
        if (canSendPlayBetMsg == false)
        {
            return;
        }

        for (int i = 0; i < MAX_BET_POINT; i++)
        {
            play_3d_betPoint_curr[i] = 0;
            scoreLabel[i].text = (play_3d_betPoint_curr[i]).ToString();
        }
        userScore.text = shareData.game_show_score.ToString();
        value_score.text = shareData.game_show_score.ToString();
        MusicMngr.GetSingleton().playChange();
        sendPlayBetMsg();
    }

	/// <summary>
	/// 切换续压的标识
	/// </summary>
    public void operator_person()
    {
        MusicMngr.GetSingleton().playChange();
        if (autoButtonEnable)
        {
            autoButtonEnable = false;
            autoButtonChild.SetActive(false);
        }
        else
        {
            autoButtonEnable = true;
            autoButtonChild.SetActive(true);
        }
    }
	
	//进行下注逻辑
    private void deal_betButton(int ID)
    {
    	if(ID > MAX_BET_POINT)
		{
			Debug.LogError("按钮ID错误"+ID);
		}
			
        if (canSendPlayBetMsg == false)
        {
        	return;
        }

        int stakeTotal = 0;//当前总压住
        for (int i = 0; i < MAX_BET_POINT; i++)
        {
            stakeTotal += play_3d_betPoint_curr[i];
        }

        // Example: maxBet 1000, score 500, stakes total 460 and chip 100. The chip fits the point
        // limit but only 40 is free, so 40 is added.
        if ((play_3d_betPoint_curr[ID] + betIndexValue) <= shareData.play_3d_maxBet)		//小于最大压住
        {
            if (betIndexValue <= (shareData.game_show_score - stakeTotal))				//分数够
            {
                play_3d_betPoint_curr[ID] += betIndexValue;
                scoreLabel[ID].text = (play_3d_betPoint_curr[ID]).ToString();
            }
            else if ((shareData.game_show_score - stakeTotal) > 0)					//分数不够压注
            {
                play_3d_betPoint_curr[ID] += (shareData.game_show_score - stakeTotal);
                scoreLabel[ID].text = (play_3d_betPoint_curr[ID]).ToString();
            }
        }
        else if (play_3d_betPoint_curr[ID] <= shareData.play_3d_maxBet)				//超过最大压注
        {
            if ((shareData.game_show_score - stakeTotal) >= (shareData.play_3d_maxBet - play_3d_betPoint_curr[ID]))
            {
                play_3d_betPoint_curr[ID] = shareData.play_3d_maxBet;
                scoreLabel[ID].text = (play_3d_betPoint_curr[ID]).ToString();
            }
        }
        sendPlayBetMsg();
		
        stakeTotal = 0;//当前总压住
        for (int i = 0; i < MAX_BET_POINT; i++)
        {
            stakeTotal += play_3d_betPoint_curr[i];
        }
		
		if(shareData.game_show_score - stakeTotal >= 0)
		{
			userScore.text = (shareData.game_show_score - stakeTotal).ToString();
   			value_score.text = (shareData.game_show_score - stakeTotal).ToString();
		}
		else
		{
			userScore.text = "0";
			value_score.text = "0";
			Debug.LogError("玩家分数小于零");
		}
		
		
        MusicMngr.GetSingleton().playChange(); 
    }

    //进行下注逻辑
    private void deal_betButtonWang(int ID)
    {
		if(ID > MAX_BET_POINT)
		{
			Debug.LogError("按钮ID错误"+ID);
		}
        if (canSendPlayBetMsg == false)
        {
            return;
        }

        int stakeTotal = 0;//当前总压住
        for (int i = 0; i < MAX_BET_POINT; i++)
        {
            stakeTotal += play_3d_betPoint_curr[i];
        }

        if ((play_3d_betPoint_curr[ID] + betIndexValue) <= shareData.play_op_maxKingBet)		//小于最大压住
        {
            if (betIndexValue <= (shareData.game_show_score - stakeTotal))				//分数够
            {
                play_3d_betPoint_curr[ID] += betIndexValue;
                scoreLabel[ID].text = (play_3d_betPoint_curr[ID]).ToString();
            }
            else if ((shareData.game_show_score - stakeTotal) > 0)					//分数不够压注
            {
                play_3d_betPoint_curr[ID] += (shareData.game_show_score - stakeTotal);
                scoreLabel[ID].text = (play_3d_betPoint_curr[ID]).ToString();
            }
        }
        else if (play_3d_betPoint_curr[ID] <= shareData.play_op_maxKingBet)				//超过最大压注
        {
            if ((shareData.game_show_score - stakeTotal) >= (shareData.play_op_maxKingBet - play_3d_betPoint_curr[ID]))
            {
                play_3d_betPoint_curr[ID] = shareData.play_op_maxKingBet;
                scoreLabel[ID].text = (play_3d_betPoint_curr[ID]).ToString();
            }
        }
        sendPlayBetMsg();
		
        stakeTotal = 0;//当前总压住
        for (int i = 0; i < MAX_BET_POINT; i++)
        {
            stakeTotal += play_3d_betPoint_curr[i];
        }
		
		if(shareData.game_show_score - stakeTotal >= 0)
		{
			userScore.text = (shareData.game_show_score - stakeTotal).ToString();
   			value_score.text = (shareData.game_show_score - stakeTotal).ToString();
		}
		else
		{
			userScore.text = "0";
			value_score.text = "0";
			Debug.LogError("玩家分数小于零");
		}
		
		
        MusicMngr.GetSingleton().playChange(); 
    }
	
	
	//中间的区域压住
    public void betButton_0()
	{
		betId = 0;
        deal_betButton(betId);
	}
    public void betButton_1()
	{
		betId = 1;
        deal_betButton(betId);
	}
    public void betButton_2()
	{
		
		betId = 2;
        deal_betButton(betId);
	}
    public void betButton_3()
	{
		betId = 3;
        deal_betButton(betId);
	}
    /// <summary>
    /// Point 4 goes through the king-limit path.
    /// </summary>
    public void betButton_4()
    {
		betId = 4;
        deal_betButtonWang(betId);
    }
    #endregion

    //压下按钮
    public void pressBetButton(int index)
    {
        currentTime[index] = Time.time;
        tempBetPress[index] = true;
    }
	//松开按钮
    public void releaseBetButton(int index)
    {
        tempBetPress[index] = false;
    }
    //向服务器获得当前的玩家在线人数
    public void sendGetPlayCountMessage()
    {
        if (shareData == null)
        {
            shareData = UnityNetwork.playShareData.getInstance();
        }
		
        if (UnityNetwork.playShareData.DEBUG_GAME == false)//有服务器
        {
            UnityNetwork.NetBitStream stream = new UnityNetwork.NetBitStream();
            stream.WriteInt((int)NetMessageID.PLAYER_GET_PLAYCOUNT_36);
            stream.EncodeHeader();
            cclient._chatMgr.Send(stream);
        }
    }
    //获得在线人数
    private void getPlayCountMessage(UnityNetwork.NetBitStream stream)
    {
        UnityEngine.Debug.Log("----------------------更新玩家在线人数-----------------------");
        stream.ReadInt(out shareData.play_onLine_count);//更新当前在线人数
        stream.ReadInt(out shareData.play_score);//更新玩家分数
        stream.ReadInt(out shareData.game_show_score);//更新玩家游戏中分数

        userOnline.text = shareData.play_onLine_count.ToString();//显示在线人数
        int stakeTotal = 0;
        for (int i = 0; i < MAX_BET_POINT; i++)
        {
            stakeTotal += play_3d_betPoint_curr[i];
        }

        value_coin.text = shareData.play_score.ToString();//仓库分数
		if(bDealShowEnd)
		{
	        if ((shareData.game_show_score - stakeTotal) >= 0)
	        {
	            userScore.text = (shareData.game_show_score - stakeTotal).ToString();//游戏中分数
	            value_score.text = (shareData.game_show_score - stakeTotal).ToString();//游戏中分数
	        }
	        else
	        {
	            userScore.text = "0";
	            value_score.text = "0";
	            Debug.LogError("玩家分数小于零");
	        }
		}
		else
		{
			if((shareData.game_show_score - shareData.play_win) >= 0)
			{
	            userScore.text = (shareData.game_show_score - shareData.play_win).ToString();//游戏中分数
	            value_score.text = (shareData.game_show_score - shareData.play_win).ToString();//游戏中分数
			}
			else
			{
	            userScore.text = "0";
	            value_score.text = "0";
	            Debug.LogError("玩家分数小于零");
			}
		}
    }

    /// <summary>
    /// 发送发送玩家的分数
    /// </summary>
    private void sendMessageGetPlayScore()
    {
        if (UnityNetwork.playShareData.DEBUG_GAME == false)//有服务器
        {
            UnityNetwork.NetBitStream stream = new UnityNetwork.NetBitStream();
            stream.WriteInt((int)NetMessageID.PLAYER_GET_PlAYER_SCORE_201);
            stream.EncodeHeader();
            if (cclient != null)
            {
                cclient._chatMgr.Send(stream);
            }

            Debug.Log("发送消息获得玩家分数。。。。。");
        }
    }





    #region  get and save
    //游戏中的分数显示
    public void button_getScore()
    {
        MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton);
        sendGetWareScore205();
    }
    public void button_saveScore()
    {
        MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton);
        sendGetWareScore207();
    }

	
	//显示面板
    public void button_ShowScorePlane()
    {
		
        if (go_getScore.activeSelf)
        {
			go_getScore.SetActive(false);
        }
        else
        {
			go_getScore.SetActive(true);
	        value_coin.text = shareData.play_score.ToString();
	        int stakeTotal = 0;
	        for (int i = 0; i < MAX_BET_POINT; i++)
	        {
	            stakeTotal += play_3d_betPoint_curr[i];
	        }
			if(bDealShowEnd)
			{
		        if ((shareData.game_show_score - stakeTotal) >= 0)
		        {
		            userScore.text = (shareData.game_show_score - stakeTotal).ToString();//游戏中分数
		            value_score.text = (shareData.game_show_score - stakeTotal).ToString();//游戏中分数
		        }
		        else
		        {
		            userScore.text = "0";
		            value_score.text = "0";
		            Debug.LogError("玩家分数小于零");
		        }
			}
			else
			{
				if((shareData.game_show_score - shareData.play_win) >= 0)
				{
		            userScore.text = (shareData.game_show_score - shareData.play_win).ToString();//游戏中分数
		            value_score.text = (shareData.game_show_score - shareData.play_win).ToString();//游戏中分数
				}
				else
				{
		            userScore.text = "0";
		            value_score.text = "0";
		            Debug.LogError("玩家分数小于零");
				}
			}
        }
    }
    //获得仓库的分到游戏中
    private void sendGetWareScore205()
    {
        if (UnityNetwork.playShareData.DEBUG_GAME == false)//有服务器
        {
            UnityNetwork.NetBitStream stream = new UnityNetwork.NetBitStream();
            stream.WriteInt((int)NetMessageID.PLAYER_GET_SCORE_205);
            stream.WriteInt(shareData.play_currentGame);
            stream.WriteInt(shareData.play_score);
            stream.EncodeHeader();
            if(cclient!=null)
            {
            	cclient._chatMgr.Send(stream);
            }
            Debug.Log("sendGetWareScore205。。。。。");
        }
		
    }
	//游戏中的分数保存到仓库
    private void sendGetWareScore207()
    {
        int stakeTotal = 0;
        for (int i = 0; i < MAX_BET_POINT; i++)
        {
            stakeTotal += play_3d_betPoint_curr[i];
        }
        if (UnityNetwork.playShareData.DEBUG_GAME == false)//有服务器
        {
            if (stakeTotal > 0)
                return;
            UnityNetwork.NetBitStream stream = new UnityNetwork.NetBitStream();
            stream.WriteInt((int)NetMessageID.PLAYER_SAVE_SCORE_207);
            stream.WriteInt(shareData.play_currentGame);
            stream.WriteInt(shareData.game_show_score);
            stream.EncodeHeader();
            if(cclient!=null)
            {
            	cclient._chatMgr.Send(stream);
            }
            Debug.Log("sendGetWareScore207。。。。。");
        }
    }

    //获得仓库的分数
    public void playGetgetWarehouseMessage(UnityNetwork.NetBitStream stream)
    {
        int result = 0;

        stream.ReadInt(out result);
        if (result == 1)
        {
            int gameScore = 0;
            stream.ReadInt(out gameScore);

            int warehouseScore = 0;
            stream.ReadInt(out warehouseScore);

            value_score.text = gameScore.ToString();
            value_coin.text = warehouseScore.ToString();

            shareData.game_show_score = gameScore;
            shareData.play_score = warehouseScore;
			
	        int stakeTotal = 0;
	        for (int i = 0; i < MAX_BET_POINT; i++)
	        {
	            stakeTotal += play_3d_betPoint_curr[i];
	        }
			
			if(bDealShowEnd)
			{
		        if ((shareData.game_show_score - stakeTotal) >= 0)
		        {
		            userScore.text = (shareData.game_show_score - stakeTotal).ToString();//游戏中分数
		            value_score.text = (shareData.game_show_score - stakeTotal).ToString();//游戏中分数
		        }
		        else
		        {
		            userScore.text = "0";
		            value_score.text = "0";
		            Debug.LogError("玩家分数小于零");
		        }
			}
			else
			{
				if((shareData.game_show_score - shareData.play_win) >= 0)
				{
		            userScore.text = (shareData.game_show_score - shareData.play_win).ToString();//游戏中分数
		            value_score.text = (shareData.game_show_score - shareData.play_win).ToString();//游戏中分数
				}
				else
				{
		            userScore.text = "0";
		            value_score.text = "0";
		            Debug.LogError("玩家分数小于零");
				}
			}			
			
			
            UnityEngine.Debug.Log("204 返回游戏分数" + shareData.game_show_score + "仓库分数" + shareData.play_score);
        }
    }

    /// <summary>
    /// Hides the score panel after the given delay. Started by name one second after a successful
    /// save.
    /// </summary>
    private IEnumerator delayDispareGetScorePlane(float times)
    {
        yield return new WaitForSeconds(times);
        if (go_getScore.activeSelf)
        {
            go_getScore.SetActive(false);
        }
    }
    //分数存储
    public void playGetSaveWarehouseMessage(UnityNetwork.NetBitStream stream)
    {
        int result = 0;
        stream.ReadInt(out result);
        if (result == 1)
        {
            int gameScore = 0;
            stream.ReadInt(out gameScore);

            int warehouseScore = 0;
            stream.ReadInt(out warehouseScore);

            value_score.text = gameScore.ToString();
            value_coin.text = warehouseScore.ToString();

            shareData.game_show_score = gameScore;
            shareData.play_score = warehouseScore;
			
	        int stakeTotal = 0;
	        for (int i = 0; i < MAX_BET_POINT; i++)
	        {
	            stakeTotal += play_3d_betPoint_curr[i];
	        }
			
			if(bDealShowEnd)
			{
		        if ((shareData.game_show_score - stakeTotal) >= 0)
		        {
		            userScore.text = (shareData.game_show_score - stakeTotal).ToString();//游戏中分数
		            value_score.text = (shareData.game_show_score - stakeTotal).ToString();//游戏中分数
		        }
		        else
		        {
		            userScore.text = "0";
		            value_score.text = "0";
		            Debug.LogError("玩家分数小于零");
		        }
			}
			else
			{
				if((shareData.game_show_score - shareData.play_win) >= 0)
				{
		            userScore.text = (shareData.game_show_score - shareData.play_win).ToString();//游戏中分数
		            value_score.text = (shareData.game_show_score - shareData.play_win).ToString();//游戏中分数
				}
				else
				{
		            userScore.text = "0";
		            value_score.text = "0";
		            Debug.LogError("玩家分数小于零");
				}
			}
			
            UnityEngine.Debug.Log("206 返回游戏分数" + shareData.game_show_score + "仓库分数" + shareData.play_score);
            StartCoroutine("delayDispareGetScorePlane", 1.0f);
        }

    }
    #endregion
    /// <summary>
    /// Reads the table id and broadcast flag only to reach the text, which is passed on to the chat
    /// button if one is assigned.
    /// </summary>
    public void chatMessage(UnityNetwork.NetBitStream stream)
    {
        int t_SystemBroadcast = 0;
        string t_SystemMessage = string.Empty;

        int tableId = 0;//站立的桌子id

        stream.ReadInt(out tableId);

        stream.ReadInt(out t_SystemBroadcast);
        stream.ReadString(out t_SystemMessage);
        if (button_chats != null)
        {
            button_chats.receiveChatMessage(t_SystemMessage);
        }
    }
	
	/// <summary>
	/// A flag of 1 shows the warning text. Any other flag clears it, but the text is still read.
	/// </summary>
	public void playSystemWarningMessage(UnityNetwork.NetBitStream stream)
    {
        int flag = 0;
        string warning = string.Empty;
        stream.ReadInt(out flag);
        stream.ReadString(out warning);

        if (flag == 1)
        {
            systemmessage.text = warning;
        }
        else
        {
            systemmessage.text = string.Empty;
        }
    }
	
    /// <summary>
    /// Seat name labels and head sprites, indexed by seat minus 1.
    /// </summary>
    public UILabel[] playName = new UILabel[MAX_PLAY];
    public UISprite[] playHead = new UISprite[MAX_PLAY];

    #region TableMessage
    /// <summary>
    /// Hides every seat, then with a server reads the table id, the player count and per player
    /// table, seat, an int, a nickname and another int. Seats are 1-based, so seat 3 fills index 2.
    /// A seat outside 1..MAX_PLAY is read but not shown, which keeps the stream aligned.
    /// </summary>
    private void updateTableMessage(UnityNetwork.NetBitStream stream)
    {
        UnityEngine.Debug.Log("----------------------updateTableMessage-----------------------");
        UnityEngine.Debug.Log("更新桌子的摆放位置");
        int table = 0, seat = 0;
        string nick = string.Empty;
        int t_int3 = 0, t_int4 = 0;

        for (int i = 0; i < MAX_PLAY; i++)
        {
            playHead[i].gameObject.transform.gameObject.SetActive(false);
            playName[i].text = string.Empty;
        }
        if (UnityNetwork.playShareData.DEBUG_GAME == false)//有服务器
        {
            int tableId = 0;//站立的桌子id

            stream.ReadInt(out tableId);
            stream.ReadInt(out shareData.play_playFishCount);
            for (int i = 0; i < shareData.play_playFishCount; i++)
            {
                stream.ReadInt(out table);

                stream.ReadInt(out seat);

                stream.ReadInt(out t_int3);

                stream.ReadString(out nick);

                stream.ReadInt(out t_int4);

                if (seat >= 1 && seat <= MAX_PLAY)
                {
                    playHead[seat - 1].gameObject.SetActive(true);
                    playName[seat - 1].text = nick;
                }
            }
        }
    }
    #endregion
}
