/*
 * Drives the in-game overlay of a fish-shooting game. It finds its labels and panels under the
 * object tagged UIROOT, reads scores and bet limits from a playShareData instance, and passes
 * button presses to the fishMain component on the object tagged MainCamera. Each handler looks up
 * fMain lazily the first time it is needed. A bet change updates the current player's cannon and
 * bullet locally, then sends the new bet with sendPlayChangeBet, and a held +/- button repeats
 * through Update. Toggle buttons flip flags on fishMain and swap sprite names taken from
 * spriteAtlasString, which OnEnable fills before any handler can use it.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Xml.Serialization;
using UnityNetwork;
/// <summary>
/// 游戏界面UI主要控制UI
/// </summary>
public class fishMainUI : MonoBehaviour {
	public const int MAX_BET_POINT = 2; // 最多两倍积分
	private GameObject UIRoot_obj = null; //UIRoot根对象
	private fishMain fMain = null; // 游戏主控制程序
	/// <summary>
	/// Supplies play_score, game_show_score and the bet limits (play_betMin, play_betMax,
	/// play_betPlus) that the handlers below read.
	/// </summary>
	private playShareData shareData = null; //游戏共享数据
	/// <summary>
	/// Assigned only in Start when DEBUG_GAME is off; nothing else in this class reads it.
	/// </summary>
	private ChatClient cclient = null; //聊天管理器对象

	//============================================================
	//以下变量控制游戏积分倍作系统
	public UIAtlas spriteAtlas = null;
	[HideInInspector]
	public string[] spriteAtlasString = null;
	public UISprite buttonLock = null;
	public UISprite buttonAuto = null;
	public UIButton spriteLock = null;
	public UIButton spriteAuto = null;
	public UISprite buttonFastSlow = null;
	public UIButton spriteFastSlow = null;

	/// <summary>
	/// OnEnable overwrites any inspector value with the UIROOT child named getScore.
	/// </summary>
	public GameObject go_getScore = null; //游戏玩家分数取分信息

	//============================================================
	public UILabel value_coin = null; //玩家可取分数
	public UILabel value_score = null; //玩家游戏积分
	//============================================================
	[HideInInspector]
	public button_chat button_chats = null; //游戏菜单按钮
	/// <summary>
	/// False means the menu is shown: tween_button_a is visible and tween_button_b is hidden, which
	/// matches the state Start sets.
	/// </summary>
	private bool hiddenGuiButton = false; //隐藏菜单按钮
	public GameObject[] ui_button = null; //界面菜单按钮存贮数组

	//============================================================
	public UILabel showNetMessage = null; //网络相应时间

	//界面播放系统消息
	public UILabel systemmessage = null; //界面公告显示

	/// <summary>
	/// Panel toggled by showMulti and hidden in Start.
	/// </summary>
	public GameObject showMultis;
	public TweenPosition tween_button_back;
	public GameObject tween_button_a;
	public GameObject tween_button_b;

	void Awake(){
		
	}

	// Use this for initialization
	void Start () {
		// Outside debug mode, shareData is taken from the ChatClient's chat manager on the object
		// tagged NetMessage, replacing the singleton that OnEnable may already have stored.
		if(!playShareData.DEBUG_GAME){
			GameObject netObj = GameObject.FindGameObjectWithTag("NetMessage");
			if(netObj == null){
				Debug.LogError("获得网络消息对象错误");
			}
			cclient = netObj.GetComponent<ChatClient>();
			shareData = cclient._chatMgr.shareData;
		}

		// In debug mode no ChatClient is looked up, so the singleton stays in use.
		if(shareData == null){
			shareData = playShareData.getInstance();
		}
		showMultis.SetActive(false);
		tween_button_a.SetActive(true);
		tween_button_b.SetActive(false);
	}
	/// <summary>
	/// OnEnable runs before Start, so shareData may be set here from the singleton before Start can
	/// replace it with the chat manager's copy.
	/// </summary>
	void OnEnable(){
		if(shareData == null){
			shareData = playShareData.getInstance();
		}
		// Every later lookup in OnEnable (getScore, chatPlane/netMessage) is a path under this
		// root, so the object tagged UIROOT must already exist.
		UIRoot_obj = GameObject.FindGameObjectWithTag("UIROOT");
		UIRoot_obj.transform.eulerAngles = new Vector3(0,0,0);
		go_getScore = UIRoot_obj.transform.FindChild("getScore").gameObject;
		showNetMessage = UIRoot_obj.transform.FindChild("chatPlane").transform.FindChild("netMessage").GetComponent<UILabel>();
		spriteAtlasString= new string[6];
		spriteAtlasString[0]="锁定";
		spriteAtlasString[1]="解锁";
		spriteAtlasString[2]="手动发炮";
		spriteAtlasString[3]="自动发炮";
		spriteAtlasString[4]="快炮";
		spriteAtlasString[5]="慢1";
		//初始化界面菜单按钮和精灵
		buttonLock.spriteName = spriteAtlasString[1];
		buttonAuto.spriteName = spriteAtlasString[2];
		spriteLock.normalSprite = spriteAtlasString[1];
		spriteAuto.normalSprite = spriteAtlasString[2];
		buttonFastSlow.spriteName= spriteAtlasString[4];
		spriteFastSlow.normalSprite  = spriteAtlasString[4];
		
		buttonLock.spriteName = spriteAtlasString[0];
		spriteLock.normalSprite = spriteAtlasString[0];
		// The coin label starts with the current play_score, while the score label stays blank
		// until button_ShowScorePlane opens the panel.
		value_coin = go_getScore.transform.FindChild("value_coin").GetComponent<UILabel>();
		value_score = go_getScore.transform.FindChild("value_score").GetComponent<UILabel>();
		value_coin.text = shareData.play_score.ToString();
		value_score.text = string.Empty;
		go_getScore.SetActive(false);
		systemmessage.text = string.Empty;
	}

	//取游戏积分
	public void button_getScore(){
		if(fMain == null){
			fMain =GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton); //播放音效
		// A play_score of zero or below sends no request, but the click sound still plays.
		if(shareData.play_score > 0){
			//发送取分请求
			fMain.sendGetWareScore205();
		}
	}
	//存游戏积分
	public void button_saveScore(){
		if(fMain == null){
			fMain =GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton); //播放音效
		// The save request goes out only while game_show_score is positive.
		if(shareData.game_show_score > 0){
			//发送存分请求
			fMain.sendGetWareScore207();
		}
	}
	//打开得分界面
	public void button_ShowScorePlane(){
		if(fMain == null){
			fMain =GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		// The labels are refreshed only when the panel opens. Automatic fire below is switched off
		// on both open and close.
		if(go_getScore.activeSelf){
			go_getScore.SetActive(false);

		}else{
			go_getScore.SetActive(true);
			value_coin.text = shareData.play_score.ToString();
			value_score.text = shareData.game_show_score.ToString();
		}
		//停止自动发炮按钮
		fMain.bAutoFire = false;
		buttonAuto.spriteName = spriteAtlasString[2];
		spriteAuto.normalSprite = spriteAtlasString[2];
	}
	//界面显示隐藏按钮
	public void button_hiddenGuiButton(){
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton); //播放音效
		
		int count = this.ui_button.Length;
		// Showing plays the back tween forward, and hiding plays it in reverse. The a/b objects
		// swap to match.
		if(hiddenGuiButton){//显示
			hiddenGuiButton = false;
			tween_button_back.PlayForward();
			tween_button_a.SetActive(true);
			tween_button_b.SetActive(false);
		}else{
			hiddenGuiButton = true;
			tween_button_back.PlayReverse();
			tween_button_a.SetActive(false);
			tween_button_b.SetActive(true);
		}
	}
	
	
	/// <summary>
	/// OnGUI can run several times per frame. It reads ping_time from the singleton rather than
	/// from shareData, and it leaves the label unchanged while ping_time is zero or less.
	/// </summary>
	void OnGUI(){
		if(playShareData.getInstance().ping_time > 0){
			if(showNetMessage == null){
				showNetMessage = UIRoot_obj.transform.FindChild("chatPlane").transform.FindChild("netMessage").GetComponent<UILabel>();
			}
			showNetMessage.text = "网络延迟:"+playShareData.getInstance().ping_time.ToString()+"(毫秒)";
		}
	}
	//当某个玩家下注。
	public void getPlayChangeBetMessage(int playId,int betValue){
		if(fMain == null){
			fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		
		// Applies another player's bet without sending anything back. A bet at or above
		// changeCannonScore1 picks cannon 1, or cannon 3 when m_engineFlag is set. A lower bet
		// picks cannon 0 or 2 in the same way.
		if(betValue >= fMain.changeCannonScore1){
			if(!fMain.tPlay[playId].m_engineFlag){
				fMain.tPlay[playId].changeCannon(1);//高分加炮
			}else{
				fMain.tPlay[playId].changeCannon(3);//高分加特加激光炮
			}
			
		}else{
			if(!fMain.tPlay[playId].m_engineFlag){
				fMain.tPlay[playId].changeCannon(0);//低分加炮
			}else{
				fMain.tPlay[playId].changeCannon(2);//低分加特加激光炮
			}
			
			
		}
		
		fMain.tPlay[playId].updateBullet(betValue);
	}
	//===========================
	//增加炮弹倍数
	public void currentPlay_addPower(){
		if(fMain == null){
			fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton); //播放音效
		//如果处在激光炮状态直接返回
		if(fMain.tPlay[fMain.iCurrentPlay].m_engineFlag){
			return;
		}
		// Going past the maximum by less than one step clamps the bet to the maximum, and going
		// past by a full step or more wraps it to the minimum. Example with min 10, max 100, step
		// 20: 90 becomes 110, which clamps to 100; then 100 becomes 120, which is not below 120,
		// so it wraps to 10.
		fMain.tPlay[fMain.iCurrentPlay].m_iBet += shareData.play_betPlus;
		if(fMain.tPlay[fMain.iCurrentPlay].m_iBet > shareData.play_betMax&&
			(fMain.tPlay[fMain.iCurrentPlay].m_iBet < shareData.play_betMax+shareData.play_betPlus)){
			fMain.tPlay[fMain.iCurrentPlay].m_iBet = shareData.play_betMax;
		}
		if(fMain.tPlay[fMain.iCurrentPlay].m_iBet > shareData.play_betMax){
			fMain.tPlay[fMain.iCurrentPlay].m_iBet = shareData.play_betMin;
		}
		fMain.tPlay[fMain.iCurrentPlay].updateBullet(fMain.tPlay[fMain.iCurrentPlay].m_iBet);
		//如果改变了炮台炮弹
		if(fMain.tPlay[fMain.iCurrentPlay].m_iBet >= fMain.changeCannonScore1){
			if(!fMain.tPlay[fMain.iCurrentPlay].m_engineFlag){
				fMain.tPlay[fMain.iCurrentPlay].changeCannon(1);//高分加炮
			}else{
				fMain.tPlay[fMain.iCurrentPlay].changeCannon(3);//高分加特加激光炮
			}
		}else{
			if(!fMain.tPlay[fMain.iCurrentPlay].m_engineFlag){
				fMain.tPlay[fMain.iCurrentPlay].changeCannon(0);//低分加炮
			}else{
				fMain.tPlay[fMain.iCurrentPlay].changeCannon(2);//低分加特加激光炮
			}
		}
		// The server receives the bet only after the local bullet and cannon have been updated.
		fMain.sendPlayChangeBet(fMain.tPlay[fMain.iCurrentPlay].m_iBet);
	}
	//退出当前游戏
	public void currentPlay_exit(){
		if(fMain == null){
			fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		fMain.exitLogint();
		// Clearing this reference lets Resources.UnloadUnusedAssets free the atlas when nothing
		// else refers to it.
		spriteAtlas = null;
		Resources.UnloadUnusedAssets();
	}
	
	//===========================
	//减少炮弹倍数
	public void currentPlay_decPower(){
		if(fMain == null){
			fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton); //播放音效
		//如果处在激光炮状态直接返回
		if(fMain.tPlay[fMain.iCurrentPlay].m_engineFlag){
			return;
		}
		// Lowering the bet below play_betMin by a full step or more wraps it to play_betMax; a
		// smaller undershoot is clamped to play_betMin. Example: min 10, step 10: 10 becomes 0 and
		// wraps to the maximum, while min 15 with 20 gives 5, which becomes 15.
		fMain.tPlay[fMain.iCurrentPlay].m_iBet -= shareData.play_betPlus;
		if(fMain.tPlay[fMain.iCurrentPlay].m_iBet < shareData.play_betMin&&
			(fMain.tPlay[fMain.iCurrentPlay].m_iBet <= shareData.play_betMin-shareData.play_betPlus)){
			fMain.tPlay[fMain.iCurrentPlay].m_iBet = shareData.play_betMax;
		}
		// After these two guards the bet lies between play_betMin and play_betMax, as long as min
		// is not above max.
		if(fMain.tPlay[fMain.iCurrentPlay].m_iBet < shareData.play_betMin){
			fMain.tPlay[fMain.iCurrentPlay].m_iBet = shareData.play_betMin;
		}
		if(fMain.tPlay[fMain.iCurrentPlay].m_iBet > shareData.play_betMax){
			fMain.tPlay[fMain.iCurrentPlay].m_iBet = shareData.play_betMin;
		}
		fMain.tPlay[fMain.iCurrentPlay].updateBullet(fMain.tPlay[fMain.iCurrentPlay].m_iBet);
		//如果改变了炮台炮弹
		if(fMain.tPlay[fMain.iCurrentPlay].m_iBet >= fMain.changeCannonScore1){
			if(!fMain.tPlay[fMain.iCurrentPlay].m_engineFlag){
				fMain.tPlay[fMain.iCurrentPlay].changeCannon(1);//高分加炮
			}else{
				fMain.tPlay[fMain.iCurrentPlay].changeCannon(3);//高分加特加激光炮
			}
		}else{
			if(!fMain.tPlay[fMain.iCurrentPlay].m_engineFlag){
				fMain.tPlay[fMain.iCurrentPlay].changeCannon(0);//低分加炮
			}else{
				fMain.tPlay[fMain.iCurrentPlay].changeCannon(2);//低分加特加激光炮
			}
		}
		fMain.sendPlayChangeBet(fMain.tPlay[fMain.iCurrentPlay].m_iBet);
	}
	//切换炮弹快慢炮
	public void currentPlay_fastSlowButton(){
		if(fMain == null){
			fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton); //播放音效
		// The fishMain flag and the current player's cannon switch together. True shows sprite 4
		// and false shows sprite 5.
		if(fMain.bFastSlow){
			fMain.bFastSlow = false;
			fMain.tPlay[fMain.iCurrentPlay].changeFastSlowButton(fMain.bFastSlow);
			buttonFastSlow.spriteName= spriteAtlasString[5];
			spriteFastSlow.normalSprite= spriteAtlasString[5];
		}else{
			fMain.bFastSlow = true;
			fMain.tPlay[fMain.iCurrentPlay].changeFastSlowButton(fMain.bFastSlow);
			buttonFastSlow.spriteName= spriteAtlasString[4];
			spriteFastSlow.normalSprite= spriteAtlasString[4];
		}
	}
	//锁死杀死
	public void currentPlay_locFish(){
		if(fMain == null){
			fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton); //播放音效
		// bAcanAllFire is the lock mode that currentPlay_doubleClick needs. When it is on, the
		// button shows sprite 1.
		if(fMain.bAcanAllFire){
			fMain.bAcanAllFire = false;
			buttonLock.spriteName = spriteAtlasString[0];
			spriteLock.normalSprite= spriteAtlasString[0];
			
		}else{
			fMain.bAcanAllFire = true;
			buttonLock.spriteName = spriteAtlasString[1];
			spriteLock.normalSprite= spriteAtlasString[1];
		}
	}
	//自动炮台杀死
	public void currentPlay_autoFire(){
		if(fMain == null){
			fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton); //播放音效
		// button_ShowScorePlane also clears this flag and resets the sprite to index 2.
		fMain.bAutoFire = !fMain.bAutoFire;
		if(fMain.bAutoFire){
			buttonAuto.spriteName = spriteAtlasString[3];
			spriteAuto.normalSprite= spriteAtlasString[3];
		}else{
			buttonAuto.spriteName = spriteAtlasString[2];
			spriteAuto.normalSprite= spriteAtlasString[2];

		}
	}
	//锁死发炮
	public void currentPlay_doubleClick(){
		Debug.Log("当前的玩家双击了");
		if(fMain == null){
			fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		// Outside lock mode a double-click does nothing.
		if(!fMain.bAcanAllFire){
			return;
		}
		
		//需要获得当前的坐标
		Vector3 fireVec3 = fMain.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		fireVec3 = new Vector3(fireVec3.x, fireVec3.y, 0);
		fMain.autoLockFishPos(fireVec3);
	}
	//=================================
	/// <summary>
	/// 按++
	/// </summary>
	public void pressAddBetButton(){
		// Pressing does not change the bet by itself. Update calls the handler once more than
		// deltaTime has passed, then again every deltaTime while the button is held.
		currentTimes[0] = Time.time;
		tempBetPress[0] = true;
	}
	public void releaseAddBetButton(){
		tempBetPress[0] = false;
	}
	/// <summary>
	/// 按--
	/// </summary>
	public void pressDecBetButton(){
		currentTimes[1] = Time.time;
		tempBetPress[1] = true;
	}
	public void releaseDecBetButton(){
		tempBetPress[1] = false;
	}
	//当前时间
	private float[] currentTimes = new float[2];
	//按下
	private bool[] tempBetPress = new bool[2];
	//间隔时间
	private float deltaTime = 0.1f;
	/// <summary>
	/// ID 0 raises the bet, ID 1 lowers it, and any other value is ignored.
	/// </summary>
	private void deal_betButton(int ID){
		if(ID == 0){//++
			currentPlay_addPower();
		}else if(ID == 1){//--
			currentPlay_decPower();
		}
	}
	void Update () {
		
		for(int i = 0;i < 2; i++){
			if(tempBetPress[i]){
				// Example: pressed at 5.00 with deltaTime 0.1, the first step happens on the first
				// frame after 5.10, such as 5.11. The timer then resets, so the next step comes
				// after 5.21. Steps can never come faster than the frame rate.
				if(Time.time - currentTimes[i] > deltaTime){
					currentTimes[i] = Time.time;//刷新
					deal_betButton(i);
				}
			}
		}
	}
	//=================================
	//界面显示菜单
	public void showMulti(){
		// Without a panel assigned, the call does nothing.
		if(showMultis == null)return;
		if(showMultis.activeSelf){
			showMultis.SetActive(false);
		}else{
			showMultis.SetActive(true);
		}
		
	}
	//游戏界面信息提示
	public void playSystemWarningMessage(NetBitStream stream){
		// The fields are read in a fixed order, an int then a string, which must match how the
		// sender wrote them. A type of 1 shows the message, and any other value clears the label.
		int type_system = 0;
		string message_system = string.Empty;
		stream.ReadInt(out type_system);
		stream.ReadString(out message_system);
		if(type_system == 1){
			systemmessage.text = message_system;
		}else{
			systemmessage.text = string.Empty;
		}
	}
}
