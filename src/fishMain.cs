/*
 * Ties the network layer to the fish scene. Awake finds the ChatClient on the object tagged
 * NetMessage and takes its shared data; OnEnable hooks one handler per server message on its
 * ChatManager, and OnDisable removes the same set. Start seats the players, hides every seat but
 * the own one and asks for the table setup (27) and the counts (36). Each handler then reads its
 * fields from the NetBitStream in order and updates seats, fish and scores. Each frame, Update
 * moves the fish unless the screen is locked, keeps locks aimed and turns input into shots paid
 * from the game score. The own score lives in shareData.game_show_score; the other seats' scores
 * live in seatScore.
 */
using UnityEngine;
using System.Collections;
using FISH;
using UnityNetwork;

/// <summary>
/// Controller of a fish-game scene, on the camera tagged MainCamera: seats the players of the
/// table, makes the fish the server sends out, turns the player's input into shots, shows the
/// server's kills and leaves for the hall through the loading screen.
/// </summary>
public class fishMain : MonoBehaviour
{
	/// <summary>
	/// Indexed by seat number minus one; seatAngle puts the first half of the array in the bottom
	/// row.
	/// </summary>
	public player[] tPlay;                 //每个座位的玩家
	public GameObject[] fishPrefabs;       //各种鱼的预设 (fishConfig.ID 为种类)
	public Transform fishParent;           //放出的鱼的父节点
	public CoinCylinderArrayCtrl coinCtrl; //金币柱
	public fishMainUI mainUI;
	/// <summary>
	/// Passed to getEngineFire whenever the normal cannon comes back, both after the own engine
	/// shots and on message 35.
	/// </summary>
	public int changeCannonScore1 = 100;   //到这个押注换三管炮
	public int engineShots = 30;           //离子炮能打的炮数
	public float lockRadius = 2.0f;        //双击锁定选鱼的范围
	public music waveMusic;                //过场的声音
	public SpriteRenderer background;      //背景
	public Sprite[] backgrounds;           //各个背景 (play_backgroundId)

	[HideInInspector]
	public int iCurrentPlay;               //自己的座位 (play_currentSeat - 1)
	[HideInInspector]
	public bool bAutoFire;
	[HideInInspector]
	public bool bAllFire;
	[HideInInspector]
	public bool bFastSlow = true;
	/// <summary>
	/// Read every frame by playLock: switching it on locks a fish as soon as one is found,
	/// switching it off unlocks and stops fire.
	/// </summary>
	[HideInInspector]
	public bool bAcanAllFire;              //锁定模式
	[HideInInspector]
	public Camera mainCamera;

	private ChatClient cclient;
	private playShareData shareData;
	private fishManager fManager;
	private int[] seatScore;               //其他座位的游戏分
	/// <summary>
	/// Win of a laser that has not fired yet, paid by fireJiGuang or by the next laser award; 0
	/// means nothing is waiting.
	/// </summary>
	private int[] laserScore;              //激光炮打出时加的分
	/// <summary>
	/// Set by message 48; while true, Update skips fManager.render so the fish stand still.
	/// </summary>
	private bool bLockScreen;              //定屏: 鱼不动

	void Awake()
	{
		GameObject netObj = GameObject.FindGameObjectWithTag("NetMessage");
		if (netObj == null)
		{
			Debug.LogError("获得网络消息对象错误");
		}
		cclient = netObj.GetComponent<ChatClient>();
		shareData = cclient._chatMgr.shareData;

		mainCamera = gameObject.camera;
		// play_currentSeat is 1-based, so seat 3 gives index 2.
		iCurrentPlay = shareData.play_currentSeat - 1;
		seatScore = new int[tPlay.Length];
		laserScore = new int[tPlay.Length];
		// Built in Awake so it exists before Start hands it to every seat through seatPlayer.
		fManager = new fishManager(fishPrefabs, fishParent);
	}

	void OnEnable()
	{
		ChatManager mgr = cclient._chatMgr;
		// The numbers are the message ids each handler answers. Every handler added here has a
		// matching removal in OnDisable; one left registered would keep being called by
		// ChatManager after the scene is gone.
		mgr.tableDispatch += getTableMessage;                    //21
		mgr.outFishDispatch += getOutFishMessage;                //24
		mgr.hitFishDispatch += getHitFishMessage;                //26
		mgr.fishInitMessage += getEnterFishInitMessage;          //27
		mgr.waveStartMessage += getWaveStartMessage;             //30
		mgr.waveEndMessage += getWaveEndMessage;                 //31
		mgr.playFireMessage += getPlayFireMessage;               //32
		mgr.otherPlayBetMessage += getOtherPlayBetMessage;       //34
		mgr.engineFireMessage += getEngineFireMessage;           //35
		mgr.getPlayCountMessage += getPlayCountMessage;          //36
		mgr.playLockFishMessage += getPlayLockFishMessage;       //38
		mgr.fastOutFishMessage += getFastOutFishMessage;         //44
		mgr.lockScreenMessage += getLockScreenMessage;           //48
		// Replies 204 and 206 carry the same body, so one handler serves both.
		mgr.playGetgetWarehouseMessage += getWarehouseMessage204;    //204
		mgr.playGetSaveWarehouseMessage += getWarehouseMessage204;   //206
		mgr.playSystemWarningMessage += mainUI.playSystemWarningMessage; //47
		mgr.chatMessage += getChatMessage;                       //11
	}

	void OnDisable()
	{
		ChatManager mgr = cclient._chatMgr;
		mgr.tableDispatch -= getTableMessage;
		mgr.outFishDispatch -= getOutFishMessage;
		mgr.hitFishDispatch -= getHitFishMessage;
		mgr.fishInitMessage -= getEnterFishInitMessage;
		mgr.waveStartMessage -= getWaveStartMessage;
		mgr.waveEndMessage -= getWaveEndMessage;
		mgr.playFireMessage -= getPlayFireMessage;
		mgr.otherPlayBetMessage -= getOtherPlayBetMessage;
		mgr.engineFireMessage -= getEngineFireMessage;
		mgr.getPlayCountMessage -= getPlayCountMessage;
		mgr.playLockFishMessage -= getPlayLockFishMessage;
		mgr.fastOutFishMessage -= getFastOutFishMessage;
		mgr.lockScreenMessage -= getLockScreenMessage;
		mgr.playGetgetWarehouseMessage -= getWarehouseMessage204;
		mgr.playGetSaveWarehouseMessage -= getWarehouseMessage204;
		mgr.playSystemWarningMessage -= mainUI.playSystemWarningMessage;
		mgr.chatMessage -= getChatMessage;
	}

	void Start()
	{
		Transform[] seats = new Transform[tPlay.Length];
		for (int i = 0; i < tPlay.Length; i++)
		{
			// Every seat is initialised, hidden ones too, so the coin cylinders get a transform
			// for each seat.
			seatPlayer(i);
			seats[i] = tPlay[i].transform;
		}
		coinCtrl.Delay2CreateCylinderArray(tPlay.Length, seats);

		// Only the own seat shows until the server names the others at the table (21).
		for (int i = 0; i < tPlay.Length; i++)
		{
			if (i != iCurrentPlay)
			{
				tPlay[i].gameObject.SetActive(false);
			}
		}
		// Only the own name is known before the table list (21) arrives.
		tPlay[iCurrentPlay].setName(shareData.play_funs_name);

		MusicMngr.GetSingleton().playFishBackMusic();
		// The enter request comes first; its reply (27) sets the bet range, and the reply to 36
		// sets the scores.
		sendEnterFish();
		sendGetPlayCount();
	}

	void Update()
	{
		if (!bLockScreen)
		{
			fManager.render();
		}
		// The lock runs before the input, so a fish locked this frame has already set bAllFire
		// when playInput decides whether to fire.
		playLock(tPlay[iCurrentPlay]);
		for (int i = 0; i < tPlay.Length; i++)
		{
			// Locks of other seats are started and ended by message 38; this only keeps them
			// tracking.
			if (i != iCurrentPlay && tPlay[i].m_bPlayNetLock)
			{
				tPlay[i].loopLockFish(tPlay[i].m_bPlayNetLockId);
			}
		}
		playInput();
	}

	//座位的炮台朝向: 下面一排朝上, 上面一排朝下
	private float seatAngle(int id)
	{
		// With 6 seats, ids 0..2 face 0 degrees and ids 3..5 face 180; with 5 seats, 5 / 2 = 2, so
		// only ids 0 and 1 face up.
		return id < tPlay.Length / 2 ? 0.0f : 180.0f;
	}

	private void seatPlayer(int id)
	{
		tPlay[id].init(shareData, fManager, id, seatAngle(id), cclient);
		tPlay[id].initName(tPlay[id].transform);
		tPlay[id].setGoldBarContrl(coinCtrl, shareData.play_betMax);
		if (id != iCurrentPlay)
		{
			// Re-seating a seat shown again restores the last score kept for it.
			tPlay[id].updatePower(seatScore[id]);
		}
	}

	private void addSeatScore(int id, int score)
	{
		if (id == iCurrentPlay)
		{
			// The own seat's score lives in shared data, so playFire's check and the warehouse
			// replies see the same value.
			shareData.game_show_score += score;
			tPlay[id].updatePower(shareData.game_show_score);
		}
		else
		{
			seatScore[id] += score;
			tPlay[id].updatePower(seatScore[id]);
		}
	}

	//=================================== 玩家操作
	private void playInput()
	{
		player play = tPlay[iCurrentPlay];
		if (Input.GetKey(KeyCode.LeftArrow))
		{
			play.onKeyLeftRight(0, 0, 1);
		}
		if (Input.GetKey(KeyCode.RightArrow))
		{
			play.onKeyLeftRight(0, 0, 0);
		}

		// A click or touch that lands on no UI widget turns the cannon toward it and fires.
		bool press = false;
		Vector3 point = Vector3.zero;
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			// A touch that has ended or been cancelled does not fire; a held touch fires on every
			// frame it is held.
			press = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
			point = touch.position;
		}
		else if (Input.GetMouseButton(0))
		{
			press = true;
			point = Input.mousePosition;
		}

		if (press && !UICamera.Raycast(point))
		{
			aimCannon(play, point);
			playFire(play);
		}
		else if (bAutoFire || bAllFire)
		{
			playFire(play);
		}
	}

	//锁定模式: 没有锁住的鱼就锁一条大鱼, 锁住以后一直朝它发炮; 关掉就解锁
	private void playLock(player play)
	{
		// Tried every frame while lock mode is on and nothing is locked; if no fish is found,
		// nothing changes and it tries again next frame.
		if (bAcanAllFire && !play.m_bPlayLock)
		{
			play.m_fishLocked = play.getRaycastFish();
			if (play.m_fishLocked != null)
			{
				play.lockFish();
				bAllFire = true;
			}
		}
		else if (!bAcanAllFire && play.m_bPlayLock)
		{
			play.unLockFish();
			bAllFire = false;
		}
	}

	private void aimCannon(player play, Vector3 screenPos)
	{
		Vector3 world = mainCamera.ScreenToWorldPoint(screenPos);
		Vector3 from = play.mc_cannon.transform.position;
		// Atan2 measures from the +x axis, and subtracting 90 makes 0 point straight up: a point
		// straight above gives 90 - 90 = 0, a point to the right gives 0 - 90 = -90.
		float angle = Mathf.Atan2(world.y - from.y, world.x - from.x) * Mathf.Rad2Deg - 90.0f;
		// Kept within half a turn either side of the seat's direction, as onKeyLeftRight counts.
		float tower = seatAngle(iCurrentPlay);
		while (angle < tower - 180.0f) angle += 360.0f;
		while (angle >= tower + 180.0f) angle -= 360.0f;
		play.m_cannonAangle = angle;
		// The bottom row keeps angles in [-180, 180), the top row in [0, 360): a top seat aiming
		// straight down gets -90 - 90 = -180, which the loop lifts to 180.
		play.mc_cannon.transform.eulerAngles = new Vector3(0, 0, angle);
	}

	/// <summary>
	/// One shot of the current bet: refused while the seat may not fire or the game score is
	/// below the bet; a bullet that leaves is paid from the game score and told to the server.
	/// </summary>
	private void playFire(player play)
	{
		int bet = play.m_iBet;
		if (play.playGirlFishCannotFire)
		{
			return;
		}
		if (shareData.game_show_score < bet)
		{
			return;
		}
		// Score is paid and the server told only when fire reports that a bullet actually left.
		if (play.fire(Time.time, bet, false))
		{
			addSeatScore(iCurrentPlay, -bet);
			sendPlayFire(bet, play.m_cannonAangle);
			// The engine cannon lasts engineShots shots; then the normal cannon comes back and the others are told (35).
			if (play.m_engineFlag && ++play.fireTimes >= engineShots)
			{
				play.getEngineFire(1, changeCannonScore1);
				play.sendEngineFire();
			}
		}
	}

	//双击锁定: 选这个位置的大鱼
	public void autoLockFishPos(Vector3 worldPos)
	{
		player play = tPlay[iCurrentPlay];
		// getCircleBigFish gives a net id, which is looked up in the pool; with no fish found, no
		// lock is made.
		fish fs = fManager.m_fishPool.getFishWithNetId(play.getCircleBigFish(worldPos, lockRadius));
		if (fs != null)
		{
			play.m_fishLocked = fs;
			play.lockFish();
			bAllFire = true;
		}
	}

	//激光炮: 飞到炮台, 倒数完了打出去, 打死炮管上的鱼再加分
	private IEnumerator fireJiGuang(int id)
	{
		player play = tPlay[id];
		// Waits while a laser is pending but not yet shown, then runs the 10 s countdown.
		while (play.bJiGuangFire && !play.bPlayJiGuang)
		{
			yield return null;
		}
		yield return new WaitForSeconds(10.0f);
		// Pays only if the laser is still on and a win is waiting; zeroing laserScore keeps the
		// same win from being paid twice.
		if (play.bJiGuangFire && play.bPlayJiGuang && laserScore[id] > 0)
		{
			play.killRaycastFish();
			play.addJiGuangScoreToPlay(id, laserScore[id]);
			addSeatScore(id, laserScore[id]);
			laserScore[id] = 0;
		}
	}

	/// <summary>
	/// Used for the delayed win (award 3); if this object is destroyed first, Unity stops the
	/// coroutine and the score is never added.
	/// </summary>
	private IEnumerator addSeatScoreLater(int id, int score, float times)
	{
		yield return new WaitForSeconds(times);
		addSeatScore(id, score);
	}

	private bool otherSeat(int id)
	{
		// Only shown seats other than the own one; the own seat's shots and bets are handled
		// locally before they are sent.
		return id >= 0 && id < tPlay.Length && id != iCurrentPlay && tPlay[id].gameObject.activeSelf;
	}

	//=================================== 发送
	private void sendEnterFish()
	{
		NetBitStream stream = new NetBitStream();
		// The id is the first int of the body, and EncodeHeader runs last so the length covers
		// every field; the body is [27, game, table, seat].
		stream.WriteInt(27);
		stream.WriteInt(shareData.play_currentGame);
		stream.WriteInt(shareData.play_currentTable);
		stream.WriteInt(shareData.play_currentSeat);
		stream.EncodeHeader();
		cclient._chatMgr.Send(stream);
	}

	private void sendGetPlayCount()
	{
		NetBitStream stream = new NetBitStream();
		stream.WriteInt(36);
		stream.EncodeHeader();
		cclient._chatMgr.Send(stream);
	}

	private void sendPlayFire(int bet, float angle)
	{
		NetBitStream stream = new NetBitStream();
		stream.WriteInt(32);
		stream.WriteInt(shareData.play_currentGame);
		stream.WriteInt(shareData.play_currentTable);
		stream.WriteInt(shareData.play_currentSeat);
		stream.WriteInt(bet);
		// Sent in hundredths of a degree, rounded: -37.456 becomes -3746, and the receiver divides
		// by 100.
		stream.WriteInt(Mathf.RoundToInt(angle * 100));
		stream.EncodeHeader();
		cclient._chatMgr.Send(stream);
	}

	public void sendPlayChangeBet(int bet)
	{
		NetBitStream stream = new NetBitStream();
		stream.WriteInt(34);
		stream.WriteInt(shareData.play_currentGame);
		stream.WriteInt(shareData.play_currentTable);
		stream.WriteInt(shareData.play_currentSeat);
		stream.WriteInt(bet);
		stream.EncodeHeader();
		cclient._chatMgr.Send(stream);
	}

	public void sendGetWareScore205()
	{
		NetBitStream stream = new NetBitStream();
		stream.WriteInt(205);
		stream.WriteInt(shareData.play_currentGame);
		// 205 carries the bank score and 207 the game score; the replies come back as 204 and 206.
		stream.WriteInt(shareData.play_score);
		stream.EncodeHeader();
		cclient._chatMgr.Send(stream);
	}

	public void sendGetWareScore207()
	{
		NetBitStream stream = new NetBitStream();
		stream.WriteInt(207);
		stream.WriteInt(shareData.play_currentGame);
		stream.WriteInt(shareData.game_show_score);
		stream.EncodeHeader();
		cclient._chatMgr.Send(stream);
	}

	/// <summary>Leaves the seat (28) and goes back to the hall through the loading screen.</summary>
	public void exitLogint()
	{
		NetBitStream stream = new NetBitStream();
		stream.WriteInt(28);
		stream.WriteInt(shareData.play_currentGame);
		stream.WriteInt(shareData.play_currentTable);
		stream.EncodeHeader();
		cclient._chatMgr.Send(stream);

		bAutoFire = false;
		MusicMngr.GetSingleton().stopFishBackMusic();
		// A static flag, so it outlives this scene while the loading screen runs.
		playShareData.OUT_GAME = true;
		Application.LoadLevel(playShareData.FISH_GAME_PROGRESS);
	}

	//=================================== 接收
	//21 桌子上的玩家: 桌号, 人数, 每人 (桌号, 座位, 游戏分, 昵称, 0)
	private void getTableMessage(NetBitStream stream)
	{
		int table = 0;
		int count = 0;
		stream.ReadInt(out table);
		stream.ReadInt(out count);
		// Marks every seat named in this list; other seats that are shown but not named are hidden
		// after the loop, never the own seat.
		bool[] seated = new bool[tPlay.Length];
		for (int i = 0; i < count; i++)
		{
			int tableId = 0, seat = 0, score = 0, flag = 0;
			string nick = string.Empty;
			stream.ReadInt(out tableId);
			stream.ReadInt(out seat);
			stream.ReadInt(out score);
			stream.ReadString(out nick);
			stream.ReadInt(out flag);
			// An out-of-range seat is skipped only after all five fields are read, so the cursor
			// stays on the next entry.
			if (seat < 1 || seat > tPlay.Length)
			{
				continue;
			}
			int id = seat - 1;
			seated[id] = true;
			if (id != iCurrentPlay)
			{
				// A seat that was hidden is re-initialised when shown, taking the current bet
				// maximum.
				if (!tPlay[id].gameObject.activeSelf)
				{
					tPlay[id].gameObject.SetActive(true);
					seatPlayer(id);
				}
				seatScore[id] = score;
				tPlay[id].updatePower(score);
			}
			// Also names the own seat when it is in the list.
			tPlay[id].setName(nick);
		}
		for (int i = 0; i < tPlay.Length; i++)
		{
			if (!seated[i] && i != iCurrentPlay && tPlay[i].gameObject.activeSelf)
			{
				tPlay[i].setName(string.Empty);
				tPlay[i].gameObject.SetActive(false);
			}
		}
	}

	//27 桌子的押注范围: 游戏, 最小押注, 最大押注, 步长, 结束打鱼时间
	private void getEnterFishInitMessage(NetBitStream stream)
	{
		int game = 0;
		stream.ReadInt(out game);
		stream.ReadInt(out shareData.play_betMin);
		stream.ReadInt(out shareData.play_betMax);
		stream.ReadInt(out shareData.play_betPlus);
		stream.ReadInt(out shareData.play_outFishEndTime);
		// The own bet starts again at the table's minimum, and every seat's bullet is shown at
		// that value.
		shareData.play_bet = shareData.play_betMin;
		for (int i = 0; i < tPlay.Length; i++)
		{
			tPlay[i].updateBullet(shareData.play_betMin);
			tPlay[i].setGoldBarContrl(coinCtrl, shareData.play_betMax);
		}
	}

	//36 在线人数, 银行分, 游戏分
	private void getPlayCountMessage(NetBitStream stream)
	{
		stream.ReadInt(out shareData.play_onLine);
		stream.ReadInt(out shareData.play_score);
		stream.ReadInt(out shareData.game_show_score);
		// Only the own seat shows the game score just received.
		tPlay[iCurrentPlay].updatePower(shareData.game_show_score);
	}

	/// <summary>
	/// 24 放鱼: 种类, 条数, 第一条的网络id, x, y (百分之一), 角度, 速度 (百分之一), 步数, 每步
	/// (帧数, 每帧转角 百分之一度, 每帧加速 百分之一). More than one makes a group on one path,
	/// with net ids counting up from the first.
	/// </summary>
	private void getOutFishMessage(NetBitStream stream)
	{
		int kind = 0, count = 0, netId = 0, x = 0, y = 0, angle = 0, speed = 0, steps = 0;
		stream.ReadInt(out kind);
		stream.ReadInt(out count);
		stream.ReadInt(out netId);
		stream.ReadInt(out x);
		stream.ReadInt(out y);
		stream.ReadInt(out angle);
		stream.ReadInt(out speed);
		stream.ReadInt(out steps);
		fishPath path = new fishPath();
		for (int i = 0; i < steps; i++)
		{
			int frames = 0, turn = 0, accel = 0;
			stream.ReadInt(out frames);
			stream.ReadInt(out turn);
			stream.ReadInt(out accel);
			fishState state = new fishState();
			state.m_use = 1;
			state.m_runFrame = frames;
			// Per-frame values arrive in hundredths: a turn of 150 becomes 1.5 degrees per frame.
			state.m_angleChange = turn / 100.0f;
			state.m_speedChange = accel / 100.0f;
			state.m_startSpeed = -1;
			path.pushFishState(state);
		}
		// With no steps no fish is made; steps are read first, but nothing is read after them.
		if (steps < 1)
		{
			return;
		}

		// A count of 0 or less still makes one single fish.
		if (count <= 1)
		{
			fish fs = fManager.newFish(kind, false);
			if (fs == null)
			{
				// When newFish gives no fish, the message is dropped.
				return;
			}
			fs.m_fishConfig.netId = netId;
			fManager.m_fishPool.addFish(fs, false);
			fs.setFishPath(path, x / 100.0f, y / 100.0f, speed / 100.0f, angle);
		}
		else
		{
			fishGroup group = fManager.m_fishPool.newFishGroup();
			group.init(fManager, kind, count);
			// Ids run over the group's actual members: with first id 500 and three members, they
			// get 500, 501 and 502.
			for (int i = 0; i < group.m_groupList.Count; i++)
			{
				((fish)group.m_groupList[i]).m_fishConfig.netId = netId + i;
			}
			group.setFishPath(path, x / 100.0f, y / 100.0f, speed / 100.0f, angle);
		}
	}

	/// <summary>
	/// 26 打死鱼: 座位, 鱼的网络id, 种类, 赢分, 子弹分, 奖励 (0 无, 1 闪电, 2 激光炮, 3 延时大奖).
	/// Lightning catches the fish around this one; the laser's and the delayed win's score come
	/// when the laser fires or after 15 s.
	/// </summary>
	private void getHitFishMessage(NetBitStream stream)
	{
		int seat = 0, netId = 0, kind = 0, win = 0, power = 0, award = 0;
		stream.ReadInt(out seat);
		stream.ReadInt(out netId);
		stream.ReadInt(out kind);
		stream.ReadInt(out win);
		stream.ReadInt(out power);
		stream.ReadInt(out award);
		int id = seat - 1;
		// An out-of-range seat is dropped after all its fields are read.
		if (id < 0 || id >= tPlay.Length)
		{
			return;
		}
		player play = tPlay[id];
		fish fs = getLiveFish(netId);
		// The fish may already be gone; then effects start at the seat and only the score and
		// awards apply.
		Vector3 pos = fs != null ? fs.m_pos : play.m_playPos;
		if (award == 1 && fs != null)
		{
			play.showLightFlash(fs, power, win);
		}
		else if (fs != null)
		{
			fs.m_fishConfig.playKillFish(play, win, power);
		}

		if (award == 2)
		{
			// A laser still waiting for this seat is paid now, before laserScore is overwritten
			// with the new win.
			if (play.bJiGuangFire)
			{
				addSeatScore(id, laserScore[id]);  //getJiGuangPao pays the laser still waiting
			}
			laserScore[id] = win;
			play.getJiGuangPao(id, pos, win);
			StartCoroutine(fireJiGuang(id));
		}
		else if (award == 3)
		{
			play.playKillFishDelayWin(id, win);
			StartCoroutine(addSeatScoreLater(id, win, 15.0f));
		}
		else
		{
			// Plain kills, and lightning kills, are paid at once.
			addSeatScore(id, win);
		}
	}

	//还活着的鱼 (单条和鱼群里的)
	private fish getLiveFish(int netId)
	{
		for (int i = 0; i < fManager.m_fishPool.m_fishPoolList.Count; i++)
		{
			fish fs = (fish)fManager.m_fishPool.m_fishPoolList[i];
			// A fish counts as live only while in use with its collider on; single fish are
			// searched before groups, and the first match wins.
			if (fs.m_fishConfig.netId == netId && fs.m_fishConfig.m_use && fs.m_fishConfig.box2d.enabled)
			{
				return fs;
			}
		}
		for (int i = 0; i < fManager.m_fishPool.m_fishGroupList.Count; i++)
		{
			fishGroup group = (fishGroup)fManager.m_fishPool.m_fishGroupList[i];
			for (int k = 0; k < group.m_groupList.Count; k++)
			{
				fish fs = (fish)group.m_groupList[k];
				if (fs.m_fishConfig.netId == netId && fs.m_fishConfig.m_use && fs.m_fishConfig.box2d.enabled)
				{
					return fs;
				}
			}
		}
		return null;
	}

	//32 其他玩家开炮: 座位, 子弹分, 炮的角度 (百分之一度)
	private void getPlayFireMessage(NetBitStream stream)
	{
		int seat = 0, bet = 0, angle = 0;
		stream.ReadInt(out seat);
		stream.ReadInt(out bet);
		stream.ReadInt(out angle);
		int id = seat - 1;
		if (!otherSeat(id))
		{
			return;
		}
		// Converts hundredths back to degrees, e.g. 4500 gives 45.
		tPlay[id].mc_cannon.transform.eulerAngles = new Vector3(0, 0, angle / 100.0f);
		tPlay[id].fire(Time.time, bet, true);
		// The other seat's score is charged locally, just as playFire charges the own seat.
		addSeatScore(id, -bet);
	}

	//30 过场开始 (波次和背景已经由 ChatManager 读出): 换背景, 放海浪声, 清掉没锁住没死的鱼
	private void getWaveStartMessage(NetBitStream stream)
	{
		if (backgrounds != null && backgrounds.Length > 0)
		{
			// The modulo wraps the id: id 5 with 3 backgrounds picks index 2.
			background.sprite = backgrounds[shareData.play_backgroundId % backgrounds.Length];
		}
		waveMusic.playWaveStart();
		// Runs when the wave changes, before the new wave's fish arrive.
		fManager.m_fishPool.clearAllFish2();
	}

	//31 过场结束: 鱼又放出来
	private void getWaveEndMessage(NetBitStream stream)
	{
		Debug.Log("第" + shareData.play_wave_id + "波过场结束");
	}

	//34 其他玩家换押注: 座位, 押注
	private void getOtherPlayBetMessage(NetBitStream stream)
	{
		int seat = 0, bet = 0;
		stream.ReadInt(out seat);
		stream.ReadInt(out bet);
		// The seat is checked 1-based-minus-one here, the same way as in the other handlers.
		if (otherSeat(seat - 1))
		{
			mainUI.getPlayChangeBetMessage(seat - 1, bet);
		}
	}

	//35 离子炮: 座位, 炮 (2, 3 离子炮; 0, 1 普通炮)
	private void getEngineFireMessage(NetBitStream stream)
	{
		int seat = 0, cannon = 0;
		stream.ReadInt(out seat);
		stream.ReadInt(out cannon);
		int id = seat - 1;
		// Unlike the other seat handlers this one applies to the own seat too, whenever it is
		// shown; cannons 2 and 3 map to getEngineFire(0), and 0 and 1 map to getEngineFire(1).
		if (id >= 0 && id < tPlay.Length && tPlay[id].gameObject.activeSelf)
		{
			tPlay[id].getEngineFire(cannon >= 2 ? 0 : 1, changeCannonScore1);
		}
	}

	//38 锁鱼: 座位, 鱼的网络id, 1 锁 / 0 解锁
	private void getPlayLockFishMessage(NetBitStream stream)
	{
		int seat = 0, netId = 0, flag = 0;
		stream.ReadInt(out seat);
		stream.ReadInt(out netId);
		stream.ReadInt(out flag);
		if (!otherSeat(seat - 1))
		{
			return;
		}
		// Any flag other than 1 unlocks.
		if (flag == 1)
		{
			tPlay[seat - 1].getLockFish(netId);
		}
		else
		{
			tPlay[seat - 1].unLockFish();
		}
	}

	//44 快速出鱼: 速度倍数 (百分之一), 游着的鱼都加快
	private void getFastOutFishMessage(NetBitStream stream)
	{
		int rate = 0;
		stream.ReadInt(out rate);
		// A rate of 150 makes swimming fish 1.5 times faster and 100 leaves them as they are; the
		// factor multiplies, so two messages of 200 make them 4 times faster.
		for (int i = 0; i < fManager.m_fishPool.m_fishPoolList.Count; i++)
		{
			((fish)fManager.m_fishPool.m_fishPoolList[i]).m_speed *= rate / 100.0f;
		}
		for (int i = 0; i < fManager.m_fishPool.m_fishGroupList.Count; i++)
		{
			fishGroup group = (fishGroup)fManager.m_fishPool.m_fishGroupList[i];
			for (int k = 0; k < group.m_groupList.Count; k++)
			{
				((fish)group.m_groupList[k]).m_speed *= rate / 100.0f;
			}
		}
	}

	//48 定屏: 1 鱼停住, 0 接着游
	private void getLockScreenMessage(NetBitStream stream)
	{
		int flag = 0;
		stream.ReadInt(out flag);
		// Any value other than 1 lets the fish swim again.
		bLockScreen = flag == 1;
	}

	//204 取分, 206 存分: 成功, 游戏分, 银行分
	private void getWarehouseMessage204(NetBitStream stream)
	{
		int ok = 0;
		stream.ReadInt(out ok);
		// On failure nothing more is read, and both scores stay as they were.
		if (ok != 1)
		{
			return;
		}
		// Read straight into shared data, so later checks and sends use the new balances.
		stream.ReadInt(out shareData.game_show_score);
		stream.ReadInt(out shareData.play_score);
		tPlay[iCurrentPlay].updatePower(shareData.game_show_score);
		mainUI.value_score.text = shareData.game_show_score.ToString();
		mainUI.value_coin.text = shareData.play_score.ToString();
	}

	//11 聊天: 桌号, 广播, 一行
	private void getChatMessage(NetBitStream stream)
	{
		int table = 0, broadcast = 0;
		string line = string.Empty;
		// Table and broadcast are read only to move the cursor to the line.
		stream.ReadInt(out table);
		stream.ReadInt(out broadcast);
		stream.ReadString(out line);
		mainUI.button_chats.receiveChatMessage(line);
	}
}
