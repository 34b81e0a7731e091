/*
 * Runs the table-selection hall for the game stored in shareData.play_currentGame. When
 * playShareData.DEBUG_GAME is false, Awake subscribes handlers to the chat manager's dispatch
 * events and OnDisable removes the same set. Start lays out the seat rows already in the scene,
 * requests table data, player count and score, and picks the game logo. Server replies resize the
 * row list (updateAllMessage, addCorssSet, redCorssSet) and mark taken seats (updateTableMessage).
 * A click on a free seat goes through buttonClick, then onclck, then sendTableMessage, which
 * records table and seat in shareData and loads the loading scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityNetwork;

public class fishHall : MonoBehaviour
{

	/// <summary>
	/// redCorssSet keeps this many leading entries of corssSetList and destroys every row after
	/// them.
	/// </summary>
	private const int INIT_SEAT = 3;
	/// <summary>
	/// Horizontal gap between the rows found at start. For example, corssSet2 is placed at x = 2 *
	/// 900 = 1800. Rows added later use index * 500 instead.
	/// </summary>
	private const int INIT_SPACING = 900;
	public UIAtlas hallAtlas;
	private ChatClient cclient;
	private playShareData shareData;
	public UILabel userID;
	public UILabel userScore;
	public UILabel userOnline;
	private AsyncOperation mAsync;
	/// <summary>
	/// Awake clears this flag and updateTableMessage sets it. buttonClick ignores every click until
	/// it is true, so no seat can be chosen before occupancy is known.
	/// </summary>
	public bool bGetTableMessage;//收到服务端推送的桌子信息

	/// <summary>
	/// onclck returns without acting while this is true. Start sets it to false.
	/// </summary>
	public bool bDealOnClickMessage;

	public int setAll; //上面的数字
	/// <summary>
	/// Next row number. Start sets it to the starting child count, each row added by addCorssSet
	/// increments it, and each row destroyed by redCorssSet decrements it. It also supplies the new
	/// row's name suffix and x position.
	/// </summary>
	public int index; //下面的序列 和 上面相等

	private GameObject corssSetFather;

	private UIWrapContent uiWrap;//当前对象
	private UIScrollView uiView;//scroll父对象


	public GameObject corssSetObj;
	public GameObject corssSetObj2;
	/// <summary>
	/// Rows in table order. updateTableMessage looks up table n at position n - 1, so this order
	/// must match the server's table numbering.
	/// </summary>
	private ArrayList corssSetList;

	private Vector3 corssScale = new Vector3(1.0f, 1.0f, 1.0f);
	/// <summary>
	/// Scratch reference to the updateSeat of the row most recently configured.
	/// </summary>
	private updateSeat seatRow;

	public UIButton currentSoundBt;
	/// <summary>
	/// Sprite names. Indices 0 and 1 are the sound button's off and on sprites, and indices 2 to 9
	/// are the logos Start picks per game. The array is filled only in Awake when TEST_GAME is
	/// false.
	/// </summary>
	[HideInInspector]
	public string[] soundAtlasString;

	public UISprite logoSprite;
	public UILabel warnMessage;

	public UIScrollBar playScrollBar;
	/// <summary>
	/// Scroll-bar step for one button press. A swipe multiplies it by precent.
	/// </summary>
	public float scrollBarTemp = 0.1f;

	/// <summary>
	/// Every handler added here must be removed in OnDisable. Otherwise the chat manager's events
	/// keep calling into a hall that is no longer active.
	/// </summary>
	void Awake()
	{
		Debug.Log("hall 大厅 调用 Awake 函数");
		if (!playShareData.DEBUG_GAME)
		{
			GameObject gameNet = GameObject.FindGameObjectWithTag("NetMessage");
			if (gameNet == null)
			{
				Debug.LogError("获得网络消息对象错误");
			}
			cclient = gameNet.GetComponent<ChatClient>();
			cclient._chatMgr.selectGameDispatch += updateAllMessage;
			cclient._chatMgr.tableDispatch += updateTableMessage;
			cclient._chatMgr.publicMessage += updatePublicMessage;
			cclient._chatMgr.fishInitMessage += getEnterFishInitMessage;
			cclient._chatMgr.getPlayCountMessage += getPlayCountMessage;
			cclient._chatMgr.playGetOneScoreMessage += playGetOneScoreMessage;
			cclient._chatMgr.playSystemWarningMessage += playSystemWarningMessage;
			// In network mode the shared data comes from the chat manager. Otherwise it comes from
			// the playShareData singleton.
			shareData = cclient._chatMgr.shareData;
		}
		else
		{
			shareData = playShareData.getInstance();
		}

		if (!playShareData.TEST_GAME)
		{
			shareData.play_currentTable = 0;
			bGetTableMessage = false;

			//声音按钮设置
			soundAtlasString = new string[10];
			soundAtlasString[0] = "喇叭关";
			soundAtlasString[1] = "喇叭开";
			soundAtlasString[2] = "金蟾捕鱼";
			soundAtlasString[3] = "渔乐圈";
			soundAtlasString[4] = "3D宝马";
			soundAtlasString[5] = "单挑";
			soundAtlasString[6] = "牛牛";
			soundAtlasString[7] = "摇钱树";
			soundAtlasString[8] = "xingyun";
			soundAtlasString[9] = "摇钱树地贴";
			// A MusicMngr prefab is instantiated when no singleton exists yet, before volumes is
			// read below.
			if (MusicMngr.GetSingleton() == null)
			{
				GameObject musicMngrObj = Resources.Load("MusicMngr") as GameObject;
				UnityEngine.Object.Instantiate(musicMngrObj, transform.position, transform.rotation);
			}
			// The button shows the "on" sprite (index 1) whenever the volume is above zero,
			// matching the toggle in onChangeSound.
			if (MusicMngr.GetSingleton().volumes > 0f)
			{
				currentSoundBt.normalSprite = soundAtlasString[1];
			}
			else
			{
				currentSoundBt.normalSprite = soundAtlasString[0];
			}
		}
	}

	/// <summary>
	/// Runs after Awake, so shareData is normally already set. The null check covers any path where
	/// it is not.
	/// </summary>
	void Start()
	{
		Debug.Log("hall 大厅 调用 OnEnable 函数");
		if (shareData == null)
		{
			shareData = playShareData.getInstance();
		}
		if (!playShareData.TEST_GAME)
		{
			corssSetList = new ArrayList();
			corssSetFather = GameObject.FindGameObjectWithTag("All_corssSet");
			if (corssSetFather == null)
			{
				Debug.Log("hall 大厅找不到装载座位的父节点 corssSetFather child count");
			}
			else
			{
				Debug.Log("corssSetFather child count" + corssSetFather.transform.childCount);
			}
			// Rows already in the scene count as the first indices, so rows added later continue
			// the numbering.
			index = corssSetFather.transform.childCount;

			uiWrap = corssSetFather.GetComponent<UIWrapContent>();

			uiView = corssSetFather.transform.parent.GetComponent<UIScrollView>();

			for (int i = 0; i < corssSetFather.transform.childCount; i++)
			{
				// Children must be named corssSet0 up to corssSet(n-1). A missing name makes
				// FindChild return null, and reading .gameObject then throws.
				GameObject corssSetGO = corssSetFather.transform.FindChild("corssSet" + i).gameObject;
				corssSetList.Add(corssSetGO);
				corssSetGO.transform.localPosition = new Vector3(i * INIT_SPACING, 0f, 0f);
				corssSetGO.SetActive(true);
				seatRow = corssSetGO.GetComponent<updateSeat>();
				// A game id equal to GAME_FISH_PERSON, or to that id plus 100, gets 8 seats per
				// row. Every other game gets 6. The same id / id+100 pairing is used for every
				// game check in this class.
				if (shareData.play_currentGame == playShareData.GAME_FISH_PERSON || shareData.play_currentGame == (playShareData.GAME_FISH_PERSON + 100))
				{
					seatRow.setIndex(this, i, shareData.play_currentGame, 8);
				}
				else
				{
					seatRow.setIndex(this, i, shareData.play_currentGame, 6);
				}
			}

			// Resets the scroll bar and the scroll view to the first screen before any rows are
			// added.
			playScrollBar.value = 0f;
			uiView.ResetPosition();

			MusicMngr.GetSingleton().PlayGameBackMusic(MusicMngr.MUSIC_BG_MUSIC.GAME_BG_hall);

			// These three only send requests. The answers arrive later through the handlers
			// subscribed in Awake.
			sendGetHallTableMessage();
			sendGetPlayCountMessage();
			sendMessageGetPlayScore();


			userOnline.text = shareData.play_onLine_count.ToString();
			userScore.text = shareData.play_score.ToString();

			bDealOnClickMessage = false;
			if (corssSetObj == null)
			{
				corssSetObj = Resources.Load("AllPrefab/hall/corssSet") as GameObject;
			}

			if (corssSetObj2 == null)
			{
				corssSetObj2 = Resources.Load("AllPrefab/hall/corssSet2") as GameObject;
			}
			userID.text = shareData.play_funs_name;
			userScore.text = shareData.play_score.ToString();
			userOnline.text = shareData.play_onLine_count.ToString();
		}


		// The logo sprite is chosen by game id. An id matching none of these branches leaves the
		// logo unchanged.
		if (shareData.play_currentGame == playShareData.GAME_FISH_JINCHAN || shareData.play_currentGame == (playShareData.GAME_FISH_JINCHAN + 100))
		{
			Debug.Log("进入金蟾捕鱼游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[2];
		}
		else if (shareData.play_currentGame == playShareData.GAME_FISH_YULEQUAN || shareData.play_currentGame == (playShareData.GAME_FISH_YULEQUAN + 100))
		{
			Debug.Log("进入娱乐圈游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[3];
		}
		else if (shareData.play_currentGame == playShareData.GAME_FISH_3dHORSE || shareData.play_currentGame == (playShareData.GAME_FISH_3dHORSE + 100))
		{
			Debug.Log("进入3D宝马游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[4];
		}
		else if (shareData.play_currentGame == playShareData.GAME_FISH_PERSON || shareData.play_currentGame == (playShareData.GAME_FISH_PERSON + 100))
		{
			Debug.Log("进入单挑游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[5];
		}
		else if (shareData.play_currentGame == playShareData.GAME_FISH_CATTLE || shareData.play_currentGame == (playShareData.GAME_FISH_CATTLE + 100))
		{
			Debug.Log("进入牛牛游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[6];
		}
		else if (shareData.play_currentGame == playShareData.GAME_FISH_MONEY_TREE || shareData.play_currentGame == (playShareData.GAME_FISH_MONEY_TREE + 100))
		{
			Debug.Log("进入摇钱树游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[7];
		}
		else if (shareData.play_currentGame == playShareData.GAME_FISH_LUCK_LION || shareData.play_currentGame == (playShareData.GAME_FISH_LUCK_LION + 100))
		{
			Debug.Log("进入幸运六狮游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[8];
		}
		else if (shareData.play_currentGame == playShareData.GAME_FISH_NMW || shareData.play_currentGame == (playShareData.GAME_FISH_NMW + 100))
		{
			Debug.Log("进入牛魔王游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[9];

		}


		// From here on shareData is always the singleton. Clearing play_seat means no seat counts
		// as taken until updateTableMessage fills the list again.
		shareData = playShareData.getInstance();
		shareData.play_seat.Clear();


		warnMessage.text = string.Empty;



	}

	/// <summary>
	/// Reads an int flag and then a string. Both are always read so the stream is consumed in
	/// order. A flag of 1 shows the text, and any other value clears it.
	/// </summary>
	private void playSystemWarningMessage(NetBitStream stream)
	{
		int isDealWithIt = 0;
		string warnMessages = string.Empty;

		stream.ReadInt(out isDealWithIt);
		stream.ReadString(out warnMessages);
		if (isDealWithIt == 1)
		{
			warnMessage.text = warnMessages;
		}
		else
		{
			warnMessage.text = string.Empty;
		}
	}

	/// <summary>
	/// Destroys every row. Remove shifts later entries left, so i-- makes the loop revisit the same
	/// index. Null entries are skipped and left in the list.
	/// </summary>
	void OnDisable()
	{
		for (int i = 0; i < corssSetList.Count; i++)
		{
			GameObject corssSetGO = corssSetList[i] as GameObject;
			if (corssSetGO != null)
			{
				UnityEngine.Object.Destroy(corssSetGO);
				corssSetList.Remove(corssSetGO);
				corssSetGO = null;
				i--;
			}
		}

		Debug.Log("hall 大厅 调用 OnDisable 函数");
		if (!playShareData.TEST_GAME)
		{
			MusicMngr.GetSingleton().StopGameBackMusic();
			// cclient is assigned only in Awake when DEBUG_GAME is false. The null check covers
			// the case where it was never set.
			if (cclient != null)
			{
				cclient._chatMgr.selectGameDispatch -= updateAllMessage;
				cclient._chatMgr.tableDispatch -= updateTableMessage;
				cclient._chatMgr.publicMessage -= updatePublicMessage;
				cclient._chatMgr.fishInitMessage -= getEnterFishInitMessage;
				cclient._chatMgr.getPlayCountMessage -= getPlayCountMessage;
				cclient._chatMgr.playGetOneScoreMessage -= playGetOneScoreMessage;
				cclient._chatMgr.playSystemWarningMessage -= playSystemWarningMessage;
			}
		}

		// Runs after the rows are destroyed so their assets can be released.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	void Update()
	{
		if (mAsync != null && mAsync.progress >= 0.9f)
		{
			mAsync.allowSceneActivation = true;
		}

		// Escape or Home leaves the hall through onExit, the same path as the exit button.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
		{
			onExit();
		}

		// Only a single-finger touch is handled. Its start position is recorded on Began and
		// compared on Ended.
		if (Input.touchCount == 1)
		{
			if (Input.touches[0].phase == TouchPhase.Began)
			{
				m_screenpos = Input.touches[0].position;
			}
			else if (Input.touches[0].phase == TouchPhase.Moved)
			{
			}
			// A swipe is only applied when the touch ends. A Moved phase does nothing here, nor does
			// a tap that ends where it began.
			if (Input.touches[0].phase == TouchPhase.Ended && Input.touches[0].phase != TouchPhase.Canceled && (Vector2)m_screenpos != Input.touches[0].position)
			{
				// Tells the next moveScrollBarLeft or moveScrollBarRight call to scale its step by
				// precent. That call then clears the flag.
				m_bTouchMove = true;
				Vector2 secondpos = Input.touches[0].position;
				// The longer axis of the swipe decides how precent is computed.
				if (Mathf.Abs(m_screenpos.x - secondpos.x) > Mathf.Abs(m_screenpos.y - secondpos.y))
				{
					// precent is the screen width divided by the drag length. For example, width
					// 1280 and a 320-pixel drag give 4, so the bar moves 0.1 * 4 = 0.4.
					precent = Screen.width / Mathf.Abs(m_screenpos.x - secondpos.x);
					// A swipe toward smaller x advances to the next screen.
					if (m_screenpos.x > secondpos.x)
					{
						//显示后一屏
						moveScrollBarRight();
					}
					else
					{
						//显示前一屏
						moveScrollBarLeft();
					}
				}
				else
				{
					// A vertical swipe also divides by Screen.width. A swipe toward smaller y
					// advances, like a leftward one.
					precent = Screen.width / Mathf.Abs(m_screenpos.y - secondpos.y);
					if (m_screenpos.y > secondpos.y)
					{
						//显示后一屏
						moveScrollBarRight();
					}
					else
					{
						//显示前一屏
						moveScrollBarLeft();
					}
				}

			}
		}
	}

	/// <summary>
	/// Receives a table count, turns it into a seat count, then back into rows to add. First it
	/// trims the list to INIT_SEAT rows. For example, in a 6-seat game with 10 tables and 3 rows
	/// left: seatCount = 60, corssChildCount = 18, and addCount = 7. With fewer tables than rows,
	/// nothing is added and no rows are removed below INIT_SEAT.
	/// </summary>
	private void addCorssSet(int seatCount)
	{
		if (shareData.play_currentGame == playShareData.GAME_FISH_PERSON || shareData.play_currentGame == (playShareData.GAME_FISH_PERSON + 100))
		{
			Debug.Log("hall 大厅 调用 addCorssSet 函数");
			Debug.Log(seatCount + "个桌子，需要的座位数量" + (seatCount * 8));
			seatCount *= 8;

			redCorssSet();
			// This relies on redCorssSet having already detached the removed rows. Destroy only
			// takes effect later in the frame, so detaching is what makes childCount drop right
			// away.
			int corssChildCount = corssSetFather.transform.childCount * 8;
			if (seatCount >= corssChildCount)
			{
				int addCount = (seatCount - corssChildCount) / 8;
				if (corssSetObj2 == null)
				{
					corssSetObj2 = Resources.Load("AllPrefab/hall/corssSett") as GameObject;
				}
				for (int i = 0; i < addCount; i++)
				{
					GameObject corssSetGO = Instantiate(corssSetObj2) as GameObject;
					if (corssSetGO != null)
					{
						corssSetGO.transform.parent = corssSetFather.transform;
						corssSetGO.transform.localScale = corssScale;
						// New rows are placed at x = index * 500, y = 400.
						// SortBasedOnScrollMovement below then re-lays out all rows.
						corssSetGO.transform.localPosition = new Vector3(index * 500, 400, 0f);
						corssSetGO.transform.name = "corssSett" + index;
						corssSetList.Add(corssSetGO);
						corssSetGO.SetActive(true);
						seatRow = corssSetGO.GetComponent<updateSeat>();
						// The row receives index as its number before index is incremented, so the
						// numbering continues from the rows already present.
						seatRow.setIndex(this, index, shareData.play_currentGame, 8);
						index++;
					}
				}
			}
		}
		else
		{
			Debug.Log("hall 大厅 调用 addCorssSet 函数");
			Debug.Log(seatCount + "个桌子，需要的座位数量" + (seatCount * 6));
			seatCount *= 6;

			redCorssSet();
			int corssChildCount = corssSetFather.transform.childCount * 6;
			if (seatCount >= corssChildCount)
			{
				int addCount = (seatCount - corssChildCount) / 6;
				if (corssSetObj == null)
				{
					corssSetObj = Resources.Load("AllPrefab/hall/corssSet") as GameObject;
				}

				for (int i = 0; i < addCount; i++)
				{
					GameObject corssSetGO = Instantiate(corssSetObj) as GameObject;
					if (corssSetGO != null)
					{
						corssSetGO.transform.parent = corssSetFather.transform;
						corssSetGO.transform.localScale = corssScale;
						corssSetGO.transform.localPosition = new Vector3(index * 500, 400, 0f);
						corssSetGO.transform.name = "corssSet" + index;
						corssSetList.Add(corssSetGO);
						corssSetGO.SetActive(true);
						seatRow = corssSetGO.GetComponent<updateSeat>();
						seatRow.setIndex(this, index, shareData.play_currentGame, 6);
						index++;
					}
				}
			}
		}
		// Re-sorts the wrap content and resets the view after the row set changes.
		uiWrap.SortBasedOnScrollMovement();
		uiView.ResetPosition();
	}

	/// <summary>
	/// Walks corssSetList from the end down to INIT_SEAT, so removal never shifts an entry still to
	/// be visited. For example, with 7 rows it removes indices 6, 5, 4 and 3, and index falls by 4.
	/// </summary>
	private void redCorssSet()
	{
		Debug.Log("hall 大厅 调用 redCorssSet 函数");
		int childCount = corssSetList.Count;
		if (childCount > INIT_SEAT)
		{
			for (int i = childCount - 1; i >= INIT_SEAT; i--)
			{
				GameObject corssSetGo = (GameObject)corssSetList[i];
				// Detaching before Destroy lowers the parent's childCount immediately, which
				// addCorssSet reads straight afterwards.
				corssSetGo.transform.parent = null;
				Destroy(corssSetGo);
				corssSetList.Remove(corssSetGo);
				index--;
			}
		}
		uiWrap.SortBasedOnScrollMovement();
	}

	/// <summary>
	/// In network mode, sends 23 followed by the current game id and then returns to the
	/// FISH_SELECT scene. It also resets the selected table to 0.
	/// </summary>
	public void onExit()
	{
		hallAtlas = null;
		Debug.Log("hall 大厅 调用 onExit 函数");
		shareData.play_currentTable = 0;
		if (!playShareData.DEBUG_GAME)
		{
			NetBitStream stream = new NetBitStream();
			stream.WriteInt(23);
			stream.WriteInt(shareData.play_currentGame);
			stream.EncodeHeader();
			if (cclient != null)
			{
				cclient._chatMgr.Send(stream);
			}
		}

		Debug.Log("退出鱼机游戏。进入选择游戏。。。。");
		// The scene is loaded only when it is not already the active one.
		if (Application.loadedLevelName != playShareData.FISH_SELECT)
		{
			Application.LoadLevel(playShareData.FISH_SELECT);
		}
		Resources.UnloadUnusedAssets();
	}

	//更新选中的桌子的关系
	private void updateTableMessage(NetBitStream stream)
	{
		Debug.Log("hall 大厅 调用 updateTableMessage 函数");
		Debug.Log("----------------------updateTableMessage-----------------------");
		Debug.Log("更新桌子的摆放位置");
		int roundScore = 0;
		int unusedValue = 0;
		int tableNumber = 0;
		if (!playShareData.DEBUG_GAME)
		{
			stream.ReadInt(out tableNumber);
			// This clears the seats recorded for table tableNumber and resets that table's
			// buttons before the new list is read. The same i-- step is used after Remove.
			for (int i = 0; i < shareData.play_seat.Count; i++)
			{//清空本桌位置
				PLAY_SET playSet = (PLAY_SET)shareData.play_seat[i];
				if (playSet.playset_nm == tableNumber)
				{//桌子编号
					// tableNumber must be between 1 and corssSetList.Count. Otherwise the cast
					// list access throws.
					GameObject corssSetGO = (GameObject)corssSetList[tableNumber - 1];
					updateSeat corssSetSeat = corssSetGO.GetComponent<updateSeat>();
					corssSetSeat.initButtonState();
					shareData.play_seat.Remove(playSet);
					i--;
				}
			}

			// The record count is stored in shareData and also bounds the read loop.
			stream.ReadInt(out shareData.play_playFishCount);
			for (int i = 0; i < shareData.play_playFishCount; i++)
			{
				PLAY_SET playSetMessage = new PLAY_SET();
				stream.ReadInt(out playSetMessage.playset_nm);
				stream.ReadInt(out playSetMessage.playset_pos);
				Debug.Log(playSetMessage.playset_id + "号玩家在" + playSetMessage.playset_nm + "号桌子的" + playSetMessage.playset_pos + "号位置");
				// This value and unusedValue are not stored, but they must still be read to keep the
				// stream aligned for the next record.
				stream.ReadInt(out roundScore);//一局掉分数

				stream.ReadString(out playSetMessage.niName);
				stream.ReadInt(out unusedValue);
				shareData.play_seat.Add(playSetMessage);
			}

			// Every row is reset and then re-marked from the whole play_seat list, so seats on
			// other tables are drawn again as well.
			for (int i = 0; i < corssSetList.Count; i++)
			{
				GameObject corssSetGO = (GameObject)corssSetList[i];
				updateSeat corssSetSeat = corssSetGO.GetComponent<updateSeat>();
				corssSetSeat.initButtonState();
				for (int j = 0; j < shareData.play_seat.Count; j++)
				{
					PLAY_SET playSet = (PLAY_SET)shareData.play_seat[j];
					if ((playSet.playset_nm - 1) == i)
					{//桌子编号
						Debug.Log("第" + playSet.playset_nm + "桌 第" + playSet.playset_pos + "号位置有人" + playSet.niName);
						corssSetSeat.setButtonState(playSet.playset_nm - 1, playSet.playset_pos, playSet.niName);
					}
				}
			}
			// Seat clicks are accepted from this point on.
			bGetTableMessage = true;
			userID.text = shareData.play_funs_name;
			userScore.text = shareData.play_score.ToString();
			userOnline.text = shareData.play_onLine_count.ToString();
		}
	}

	//更新所有的桌子数量
	private void updateAllMessage(NetBitStream stream)
	{
		int gameId = 0;
		Debug.Log("hall 大厅 调用 updateAllMessage 函数");
		Debug.Log("----------------------updateAllMessage-----------------------");
		Debug.Log("收到更新桌子桌子数量的消息");
		//接收到更新桌子标准消息
		if (!playShareData.DEBUG_GAME)
		{
			if (shareData == null)
			{
				shareData = playShareData.getInstance();
			}
			stream.ReadInt(out gameId);
			stream.ReadInt(out shareData.play_setCount);
			stream.ReadInt(out shareData.play_setPeople);
			stream.ReadInt(out shareData.play_onLine_count);
			Debug.Log("获得当前桌子数量" + shareData.play_setCount);
			//更新桌子
			addCorssSet(shareData.play_setCount);
			userID.text = shareData.play_funs_name;
			userScore.text = shareData.play_score.ToString();
			userOnline.text = shareData.play_onLine_count.ToString();
		}
		else
		{
			userID.text = "10000";
			userScore.text = "0";
			userOnline.text = "0";
		}
	}

	/// <summary>
	/// Reads an id/value pair into shareData. Only id 1 is acted on, as the online player count.
	/// Other ids are stored but change no label here.
	/// </summary>
	public void updatePublicMessage(NetBitStream stream)
	{
		Debug.Log("hall 大厅 调用 updatePublicMessage 函数");
		Debug.Log("----------------------updatePublicMessage-----------------------");
		if (!playShareData.DEBUG_GAME)
		{
			if (shareData == null)
			{
				shareData = playShareData.getInstance();
			}

			stream.ReadInt(out shareData.play_public_message_id);
			stream.ReadInt(out shareData.play_public_message);
			if (shareData.play_public_message_id == 1)
			{
				shareData.play_onLine_count = shareData.play_public_message;
				userOnline.text = shareData.play_onLine_count.ToString();
			}
		}
	}

	/// <summary>
	/// Reads the game id (discarded), then minimum, maximum and step bets and a countdown time into
	/// shareData. The current bet starts at the minimum.
	/// </summary>
	private void getEnterFishInitMessage(NetBitStream stream)
	{
		int gameId = 0;
		Debug.Log("hall 大厅 调用 getEnterFishInitMessage 函数");

		stream.ReadInt(out gameId);
		stream.ReadInt(out shareData.play_betMin);
		stream.ReadInt(out shareData.play_betMax);
		stream.ReadInt(out shareData.play_betPlus);
		stream.ReadInt(out shareData.play_outFishEndTime);
		shareData.play_bet = shareData.play_betMin;
		Debug.Log("大厅界面收到消息->最小押注" + shareData.play_betMin);
		Debug.Log("大厅界面收到消息->最大押注" + shareData.play_betMax);
		Debug.Log("大厅界面收到消息->押注增加比例" + shareData.play_betPlus);
		Debug.Log("大厅界面收到消息->出鱼倒计时 时间" + shareData.play_outFishEndTime);

	}

	/// <summary>
	/// Stores the table and seat first, then sets GAME_LOAD_GAME to a number from 1 to 8 by game id
	/// and loads the next scene. An unmatched game id keeps the stored table and seat but loads
	/// nothing.
	/// </summary>
	public void onclck(int tableId, int seatID)
	{
		Debug.Log("hall 大厅 调用 onclck 函数 桌子号" + tableId + "位置号" + seatID);
		if (bDealOnClickMessage)
		{
			return;
		}

		shareData.play_currentTable = tableId;
		shareData.play_currentSeat = seatID;
		if (shareData.play_currentGame == playShareData.GAME_FISH_JINCHAN || shareData.play_currentGame == (playShareData.GAME_FISH_JINCHAN + 100))
		{
			Debug.Log("进入金蟾捕鱼游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 1;
			sendTableMessage();
		}
		else if (shareData.play_currentGame == playShareData.GAME_FISH_YULEQUAN || shareData.play_currentGame == (playShareData.GAME_FISH_YULEQUAN + 100))
		{
			Debug.Log("进入娱乐圈游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 2;
			sendTableMessage();
		}
		else if (shareData.play_currentGame == playShareData.GAME_FISH_3dHORSE || shareData.play_currentGame == (playShareData.GAME_FISH_3dHORSE + 100))
		{
			Debug.Log("进入3D宝马游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 3;
			sendTableMessage();
		}
		else if (shareData.play_currentGame == playShareData.GAME_FISH_PERSON || shareData.play_currentGame == (playShareData.GAME_FISH_PERSON + 100))
		{
			Debug.Log("进入单挑游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 4;
			sendTableMessage();
		}
		else if (shareData.play_currentGame == playShareData.GAME_FISH_CATTLE || shareData.play_currentGame == (playShareData.GAME_FISH_CATTLE + 100))
		{
			Debug.Log("进入牛牛游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 5;
			sendTableMessage();
		}
		else if (shareData.play_currentGame == playShareData.GAME_FISH_MONEY_TREE || shareData.play_currentGame == (playShareData.GAME_FISH_MONEY_TREE + 100))
		{
			Debug.Log("进入摇钱树游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 6;
			sendTableMessage();
		}
		else if (shareData.play_currentGame == playShareData.GAME_FISH_LUCK_LION || shareData.play_currentGame == (playShareData.GAME_FISH_LUCK_LION + 100))
		{
			Debug.Log("进入六狮游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 7;
			sendTableMessage();
		}
		else if (shareData.play_currentGame == playShareData.GAME_FISH_NMW || shareData.play_currentGame == (playShareData.GAME_FISH_NMW + 100))
		{
			Debug.Log("进入牛魔王游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 8;
			sendTableMessage();
		}
	}

	/// <summary>
	/// Sends no network message. It logs the chosen table and seat and loads the loadProgress
	/// scene.
	/// </summary>
	private void sendTableMessage()
	{
		Debug.Log("hall 大厅 调用 sendTableMessage 函数 ");
		Debug.Log("当前玩家选择的桌子号" + shareData.play_currentTable + "座位号" + shareData.play_currentSeat);
		Application.LoadLevel("loadProgress");

	}

	/// <summary>
	/// Takes the table and seat numbers from the button's fishHallButton. A seat that matches a
	/// play_seat entry returns without effect. The comparison uses playset_nm directly, so
	/// seatIndex must follow the same table numbering as play_seat.
	/// </summary>
	public void buttonClick(GameObject button)
	{
		Debug.Log("hall 大厅 调用 buttonClick 函数 ");
		fishHallButton hallButton = button.GetComponent<fishHallButton>();
		Debug.Log("按下按键桌子->" + button.name + "桌子编号" + hallButton.seatIndex + "按键编号" + hallButton.btnsIndex);
		if (!bGetTableMessage)
		{
			return;
		}

		for (int i = 0; i < shareData.play_seat.Count; i++)
		{
			PLAY_SET playSet = (PLAY_SET)shareData.play_seat[i];
			if (playSet.playset_nm == hallButton.seatIndex && playSet.playset_pos == hallButton.btnsIndex)
			{
				return;
			}
		}
		onclck(hallButton.seatIndex, hallButton.btnsIndex);
	}


	/// <summary>
	/// In network mode, sends two requests in a fixed order, each carrying the game id: first 22,
	/// then NMSG_TableMessage. cclient is used without a null check here.
	/// </summary>
	public void sendGetHallTableMessage()
	{
		Debug.Log("hall 大厅 调用 sendGetHallTableMessage 函数 ");
		if (shareData == null)
		{
			shareData = playShareData.getInstance();
		}
		if (!playShareData.DEBUG_GAME)
		{
			NetBitStream stream = new NetBitStream();
			stream.WriteInt(22);//玩家对房间进行操作
			stream.WriteInt(shareData.play_currentGame);//游戏玩法
			stream.EncodeHeader();
			Debug.Log(shareData.play_ID + "号玩家进入选择的游戏。。。。。" + shareData.play_currentGame);
			cclient._chatMgr.Send(stream);
		}

		if (!playShareData.DEBUG_GAME)
		{
			NetBitStream stream = new NetBitStream();
			stream.WriteInt((int)NetMessageID.NMSG_TableMessage);
			stream.WriteInt(shareData.play_currentGame);//游戏玩法
			stream.EncodeHeader();
			cclient._chatMgr.Send(stream);
		}
	}

	/// <summary>
	/// The request carries only its message id and no game id.
	/// </summary>
	public void sendGetPlayCountMessage()
	{
		Debug.Log("hall 大厅 调用 sendGetPlayCountMessage 函数 ");
		if (shareData == null)
		{
			shareData = playShareData.getInstance();
		}
		if (!playShareData.DEBUG_GAME)
		{
			NetBitStream stream = new NetBitStream();
			stream.WriteInt((int)NetMessageID.PLAYER_GET_PLAYCOUNT_36);//更新玩家在线人数
			stream.EncodeHeader();
			cclient._chatMgr.Send(stream);
		}
	}

	/// <summary>
	/// Reads the online count, the player's score and game_show_score in that order. Only the first
	/// two are shown.
	/// </summary>
	private void getPlayCountMessage(NetBitStream stream)
	{
		Debug.Log("---------getPlayCountMessage-------------更新玩家在线人数-----------------------");
		stream.ReadInt(out shareData.play_onLine_count);
		stream.ReadInt(out shareData.play_score);
		stream.ReadInt(out shareData.game_show_score);
		userOnline.text = shareData.play_onLine_count.ToString();
		userScore.text = shareData.play_score.ToString();
	}

	/// <summary>
	/// The trailing string is read but not used. Only the score updates shareData and the label.
	/// </summary>
	private void playGetOneScoreMessage(NetBitStream stream)
	{
		Debug.Log("-----------playGetOneScoreMessage-----------playGetOneScoreMessage-----------------------");
		int score = 0;
		string message = string.Empty;
		stream.ReadInt(out score);
		stream.ReadString(out message);

		shareData.play_score = score;
		userScore.text = shareData.play_score.ToString();

	}

	/// <summary>
	/// Skipped in debug mode. The request is sent only when cclient is set.
	/// </summary>
	private void sendMessageGetPlayScore()
	{
		Debug.Log("-----------sendMessageGetPlayScore-----------------------");
		if (!playShareData.DEBUG_GAME)
		{
			NetBitStream stream = new NetBitStream();
			stream.WriteInt((int)NetMessageID.PLAYER_GET_PlAYER_SCORE_201);
			stream.EncodeHeader();
			if (cclient != null)
			{
				cclient._chatMgr.Send(stream);
			}
			Debug.Log("发送消息获得玩家分数。。。。。当前的游戏" + shareData.play_currentGame);
		}
	}

	/// <summary>
	/// Toggles the music volume between 0 and 1 and swaps the button sprite to match, using the
	/// same test as Awake.
	/// </summary>
	public void onChangeSound()
	{
		if (MusicMngr.GetSingleton().volumes > 0f)
		{
			MusicMngr.GetSingleton().SetGameMusicVolume(0f);
			currentSoundBt.normalSprite = soundAtlasString[0];
		}
		else
		{
			MusicMngr.GetSingleton().SetGameMusicVolume(1f);
			currentSoundBt.normalSprite = soundAtlasString[1];
		}
	}

	/// <summary>
	/// Set by a swipe in Update. Buttons that call the move methods directly leave it false, so
	/// they get the plain scrollBarTemp step.
	/// </summary>
	private bool m_bTouchMove;
	private float precent;
	/// <summary>
	/// Stored as a Vector3 but filled from a touch's Vector2 position. Update casts it back to
	/// compare it with the end point.
	/// </summary>
	private Vector3 m_screenpos;
	/// <summary>
	/// Lowers the scroll bar by one step. For example, a button press at 0.5 gives 0.4. At or below
	/// 0 it snaps to 0 instead. The click sound plays either way.
	/// </summary>
	public void moveScrollBarLeft()
	{
		if (playScrollBar == null)
		{
			return;
		}
		if (playScrollBar.value > 0)
		{
			if (m_bTouchMove)
			{
				m_bTouchMove = false;
				playScrollBar.value -= scrollBarTemp * precent;
			}
			else
			{
				playScrollBar.value -= scrollBarTemp;
			}
		}
		else
		{
			playScrollBar.value = 0;

		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.selectGame);
	}

	/// <summary>
	/// Mirror of moveScrollBarLeft: raises the value by one step, or snaps it to 1 once it is at or
	/// past 1.
	/// </summary>
	public void moveScrollBarRight()
	{
		if (playScrollBar == null)
		{
			return;
		}
		if (playScrollBar.value < 1)
		{
			if (m_bTouchMove)
			{//通过屏宽度判断缓动速度
				m_bTouchMove = false;
				playScrollBar.value += scrollBarTemp * precent;
			}
			else
			{
				playScrollBar.value += scrollBarTemp;
			}

		}
		else
		{
			playScrollBar.value = 1;
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.selectGame);
	}
}
