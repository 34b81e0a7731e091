/*
 * Drives the login screen: Awake finds or creates the shared music, network and load-progress
 * objects, subscribes to the ChatManager login events, restores saved credentials from PlayerPrefs
 * and sets the sound button and version label. Start and XiaoYanMa look up a row of
 * shareData.ip_port by its third column to pick the server host and port. LoginServer and
 * touristLogin send an ID_GET_LOGIN stream and start a timeout coroutine. updateLoginMessage2
 * reads the server's reply, fills playShareData, persists or clears the saved login and loads the
 * selection scene. The getMessage flag is shared between the reply handler and the timeout
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityNetwork;

public class LoginToServer : MonoBehaviour {


	/// <summary>
	/// Only the windows and windowsTest values change anything; initScreen ignores the rest.
	/// </summary>
	public enum GAME_RUN_MODLE{
		GAME_RUN_MODLE_windows,
		GAME_RUN_MODLE_windowsTest,
		GAME_RUN_MODLE_android,
		GAME_RUN_MODLE_ipad,
		GAME_RUN_MODLE_other
	};

	public GAME_RUN_MODLE gameModle = GAME_RUN_MODLE.GAME_RUN_MODLE_windowsTest;


	/// <summary>
	/// Set by initScreen only in the two Windows modes; SetBackgroundSize divides by these.
	/// </summary>
	float device_width;
	float device_height;
	float standard_width = 1024;
	float standard_height = 768;
	
	public playShareData shareData;

	public UILabel GamePublic; 
	public int GamePublicHead = 1;
	/// <summary>
	/// Joined with GamePublicHead and GamePublicEnd for the label, e.g. 1 + ".3." + 24 gives
	/// "1.3.24"; the two ints are also sent in every login stream.
	/// </summary>
	public string GamePublicString = ".3.";
	public int GamePublicEnd = 24; 
	public float delayLoadTime = 1;

	public UIInput userName;
	public UIInput passWord;
	public UIInput xiaoYanMa;
	
	public UIToggle checkBox;
	
	public UILabel loginMsg;

	private string userNamePrefs;
	private string passWordPrefs;

	
	public string tourist_userName = "222222222222";
	public string tourist_passWord = "222222222222";
	
	/// <summary>
	/// Cleared by waitForLoginMessage and set by updateLoginMessage2, so a reply arriving within
	/// waitTimes suppresses the timeout text.
	/// </summary>
	private bool getMessage = false;
	public float waitTimes = 3.0f;
	public string IP="127.0.0.1";	//服务器的链接IP地址   
	public string port=string.Empty;    //链接的端口  
	/// <summary>
	/// Host chosen from column 0 of shareData.ip_port; LoginServer refuses to send while this or
	/// port is empty.
	/// </summary>
	private string IP_CURRENT=string.Empty;
	private string IP_XIAOYAN=string.Empty;
	public GameObject downLoadButton = null;
	public int loadVersion = 1;

	public UIButton currentSoundBt = null;
	public  UIAtlas  loginAtlas = null;
	[HideInInspector]
	public string[] soundAtlasString = null;

	public UILabel address_current;      // 当前服务器

	public GameObject musicServer;
	MusicMngr musicMngr;
	

	public GameObject netServer;
	ChatClient cclient;
	
	
	public GameObject loadProgress;
	GameObject loadObj;

	/// <summary>
	/// Runs initSound, initNetwork and initLoadProgress first because the code below uses musicMngr
	/// and ChatClient.GetSingleton().
	/// </summary>
	void Awake()
	{

		initGame ();
		initSound ();
		initNetwork ();
		initLoadProgress ();


		ChatClient.GetSingleton()._chatMgr.loginDispatch +=new ChatManager.DispatchLoginMessage(updateLoginMessage);
		ChatClient.GetSingleton()._chatMgr.loginMessageDispatch2 +=new ChatManager.DispatchLoginMessage2(updateLoginMessage2);
		
		if (shareData == null)
		{
			shareData = playShareData.getInstance();
		}
		

		downLoadButton.SetActive (false);

		// PlayerPrefs.GetString returns an empty string for a missing key, so on first run both
		// inputs start blank.
		userNamePrefs = PlayerPrefs.GetString("userName");
		passWordPrefs = PlayerPrefs.GetString("passWord");


		if (userName == null)
		{
			userName = gameObject.transform.FindChild("username").GetComponent<UIInput>();
		}
		if (passWord == null)
		{
			passWord = gameObject.transform.FindChild("password").GetComponent<UIInput>();
		}
		userName.value = userNamePrefs.ToString();
		passWord.value = passWordPrefs.ToString();
		if (checkBox == null)
		{
			checkBox = gameObject.transform.FindChild("checkbox").GetComponent<UIToggle>();
		}
		if (loginMsg == null)
		{
			loginMsg = gameObject.transform.FindChild("loginmessage").GetComponent<UILabel>();
		}


		GamePublic.text = GamePublicHead.ToString() + GamePublicString + GamePublicEnd.ToString();
		 

		soundAtlasString = new string[2]{"喇叭关","喇叭开"};

		// Sprite index 1 is shown while volume is above zero and index 0 when muted, matching
		// onChangeSound.
		if (musicMngr.volumes > 0)
		{
			currentSoundBt.normalSprite = soundAtlasString[1];
		}
		else
		{
			currentSoundBt.normalSprite = soundAtlasString[0];
		}
		musicMngr.PlayGameBackMusic (MusicMngr.MUSIC_BG_MUSIC.GAME_BG_selectgame);


		loginMsg.text = string.Empty;

	}

	void Start()
	{
		// Restores the server choice saved by a successful login with the checkbox ticked.
		IP_CURRENT = PlayerPrefs.GetString("IP_address");
		IP_XIAOYAN = PlayerPrefs.GetString("IP_xiaoyan");
		address_current.text = string.Empty;

		if (IP_CURRENT != string.Empty && IP_XIAOYAN != null)
		{
			// Finds the ip_port row whose column 2 equals the saved code, shows its 1-based number
			// and takes its port; the host is applied and the input refilled only when not yet
			// connected, and that case ends the search.
			for (int p = 0; p < playShareData.IP_COUNT; p++)
			{
				if (shareData.ip_port[p,2] == IP_XIAOYAN)
				{
					address_current.text = "服务器" + (p + 1);
					port = shareData.ip_port[p,1];
					if (!ChatClient.GetSingleton()._chatMgr.connectToServer)
					{
						xiaoYanMa.value = IP_XIAOYAN;
						IP_CURRENT = shareData.ip_port[p,0];
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Removes the two handlers so ChatManager stops calling into this component after it is
	/// disabled; C# delegate removal matches by target and method, so new delegate instances work
	/// here.
	/// </summary>
	void OnDisable()
	{
		loginAtlas = null;
		if (ChatClient.GetSingleton() != null)
		{
			ChatClient.GetSingleton()._chatMgr.loginDispatch -=new ChatManager.DispatchLoginMessage(updateLoginMessage);
			ChatClient.GetSingleton()._chatMgr.loginMessageDispatch2 -=new ChatManager.DispatchLoginMessage2(updateLoginMessage2);
		}
		Resources.UnloadUnusedAssets();
	}

	public void initGame(){
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.runInBackground = true; 
		
		initScreen ();
	}
	
	
	
	void initScreen()
	{
		
		// Only the two Windows modes set a resolution and rescale the background; other modes keep
		// the device defaults.
		if(gameModle == GAME_RUN_MODLE.GAME_RUN_MODLE_windowsTest)
		{
			Screen.SetResolution (854, 480, false);
			Screen.showCursor = true;
			device_width = Screen.width;
			device_height = Screen.height;
			SetBackgroundSize ();
			
		}
		else if(gameModle == GAME_RUN_MODLE.GAME_RUN_MODLE_windows)
		{
			Screen.SetResolution (1024, 768, true);
			Screen.showCursor = true;
			device_width = Screen.width;
			device_height = Screen.height;
			SetBackgroundSize ();
		}
		
		
	}
	
	/// <summary>
	/// Scales a Simple-type UISprite on this object so the background covers a screen wider or
	/// taller than 1024x768. Example: at 854x480 the device ratio 1.779 exceeds 1.333, so scale is
	/// about 1.334 and base_aspect is localScale.x / 1024; with localScale.x of 1024, base_aspect
	/// is 1, which is below 1.334, so the scale is multiplied by 1.334.
	/// </summary>
	void SetBackgroundSize()
	{
		UISprite sprite = GetComponent<UISprite>();
		if(sprite != null && sprite.type == UIBasicSprite.Type.Simple)
		{
			sprite.MakePixelPerfect();
			
			float sprite_width = sprite.transform.localScale.x;
			float sprite_height = sprite.transform.localScale.y;
			
			
			
			float standard_aspect_ratio = standard_width/standard_height;
			float device_aspect_ratio = device_width/device_height;
			
			
			float base_aspect = 0.0f;
			float scale = 0.0f;
			if(device_aspect_ratio > standard_aspect_ratio)
			{
				scale = device_aspect_ratio /standard_aspect_ratio;
				base_aspect = sprite_width/standard_width;
			}
			else
			{
				scale = standard_aspect_ratio/device_aspect_ratio;
				base_aspect = sprite_height/standard_height;
			}
			
			if(base_aspect < scale)
			{
				scale = scale / base_aspect;
				
				sprite.transform.localScale = sprite.transform.localScale * scale;
			}
		}
	}

//更新登录信息函数
	void updateLoginMessage(int ids)
	{
		Debug.Log ("----------------------ID_GET_HEART----------------------" + ids);

		// Ids other than these three are only logged.
		switch (ids) {
			case (int)PLAY_LOGIN_MESSAGE.ID_CONNECTION_REQUEST_ACCEPTED:
					ChatClient.GetSingleton()._chatMgr.shareData.play_loginIn = true;
					loginMsg.text = "链接服务器成功";
				break;
			case (int)PLAY_LOGIN_MESSAGE.ID_CONNECTION_ATTEMPT_FAILED:
					loginMsg.text = "链接服务器失败";
				break;
			case (int)PLAY_LOGIN_MESSAGE.ID_NO_FREE_INCOMING_CONNECTIONS:
					loginMsg.text = "链接服务器失败";
				break;
		}
	}
	/// <summary>
	/// Handles the login reply; the reads must follow the order the server writes the fields. A
	/// first int of 1 means success and is followed by ID, five stat ints, a name string and two
	/// ints read and discarded; 0 means failure followed by a reason code.
	/// </summary>
	void updateLoginMessage2(NetBitStream stream)
	{
		int numbers1 =0;
		int numbers2 = 0;

		Debug.Log ("----------------------updateLoginMessage2-----------------------");
		// Marks the reply as received so the pending waitForLoginMessage does not show the timeout
		// text.
		getMessage = true;

		if (shareData == null)
		{
			shareData = playShareData.getInstance ();
		} 

		stream.ReadInt (out shareData.play_onLine);

		if (shareData.play_onLine == 1) {
			shareData.play_loginIn=true;

			stream.ReadString (out shareData.play_ID); 
			
			stream.ReadInt (out shareData.play_score);

			stream.ReadInt (out shareData.play_betAll);
			
			stream.ReadInt (out shareData.play_winAll);
			
			stream.ReadInt (out shareData.play_upAll);
			
			stream.ReadInt (out shareData.play_downAll);


			stream.ReadString (out shareData.play_funs_name );

			stream.ReadInt (out numbers1);
			stream.ReadInt (out numbers2);

			Application.LoadLevel (playShareData.FISH_SELECT);
			shareData.play_currentGame = 0;
			shareData.play_password =passWord.value ;
			// An ID shorter than 10 characters is treated as a tourist account.
			if (shareData.play_ID.Length < 10)
			{
				playShareData.TOURIST_LOGIN = true;
			}else{
				playShareData.TOURIST_LOGIN = false;
			}
			
			// With the checkbox off every saved value is overwritten with empty, so Start finds no
			// saved server next launch.
			if (checkBox.value)
			{
				PlayerPrefs.SetString("userName", userName.value);
				PlayerPrefs.SetString("passWord", passWord.value);
				PlayerPrefs.SetString("IP_address", IP_CURRENT);
				PlayerPrefs.SetString("IP_xiaoyan", IP_XIAOYAN);
			}
			else
			{
				PlayerPrefs.SetString("userName", string.Empty);
				PlayerPrefs.SetString("passWord", string.Empty);
				PlayerPrefs.SetString("IP_address", string.Empty);
				PlayerPrefs.SetString("IP_xiaoyan", string.Empty);
			}
			
		} else if (shareData.play_onLine == 0) {
			int failReason = -1;
			stream.ReadInt (out failReason);
			
			if (failReason == 0) {
				
				loginMsg.text = "用户名或者密码错误";
			}else if (failReason == 1) {
				
				loginMsg.text = "帐号已经登录";
			}else if (failReason == 2) {
				loginMsg.text = "登录的服务器错误，请选择正确的服务器登录";
			}else if(failReason == 3){
				loginMsg.text = "游戏版本太低，请升级游戏";
				downLoadButton.SetActive (true);
			}

			
		}
	}
	
	public void ExitGame()
	{
		// In TEST_GAME mode network teardown is skipped, but the application still quits.
		if(!playShareData.TEST_GAME){
			musicMngr.StopGameBackMusic();
			shareData.play_loginIn=false;
			if(ChatClient.GetSingleton() != null)
			{
				if(playShareData.USING_KBE)
				{
					if(ChatClient.GetSingleton()._chatMgr.netInterFace != null)
						ChatClient.GetSingleton()._chatMgr.netInterFace.close();
				}
				else
				{
					if(ChatClient.GetSingleton()._chatMgr != null)
					{
						ChatClient.GetSingleton()._chatMgr.client.Disconnect(0);
					}
				}
			}
			
		}
		
		Application.Quit();
		
	}
	
	public void ClearChat()
	{
		userName.value = string.Empty;
		passWord.value = string.Empty;
		PlayerPrefs.SetString("userName", userName.value);
		PlayerPrefs.SetString("passWord", passWord.value);
	}
	
	/// <summary>
	/// Selects the server whose column 2 equals the entered code; the first match updates host,
	/// port and label and schedules a reconnect, and a code with no match changes nothing.
	/// </summary>
	public void XiaoYanMa(string xiaoyan)
	{
		if (xiaoyan != null) {

			for (int p = 0; p<playShareData.IP_COUNT;p++)
			{
				if(shareData.ip_port[p,2] == xiaoyan)
				{
					IP_CURRENT = shareData.ip_port[p,0];
					port = shareData.ip_port[p,1];
					IP_XIAOYAN = xiaoyan;
					address_current.text = "服务器"+(p + 1);
					// The coroutine is started by name, so it must stay spelled as the method
					// delayconnect.
					StartCoroutine("delayconnect",p);

					break;

				}

			}
		
		}
		
	}
	
	/// <summary>
	/// After a one-second pause, drops the current connection and connects to row id. It then
	/// compares the identifier from getPublicId with the one stored under "sourceCodeVersion" and,
	/// when they differ and the new one is not null, clears the asset cache and saves the new
	/// value.
	/// </summary>
	IEnumerator delayconnect(int id)
	{

		yield return new WaitForSeconds(1.0f);

		ChatClient.GetSingleton()._chatMgr.client.Disconnect(0);

		ChatClient.GetSingleton().connect ( shareData.ip_port[id,0],  shareData.ip_port[id,1]);
		yield return new WaitForSeconds(0.1f);
		string hashMac = PlayerPrefs.GetString ("sourceCodeVersion");
		string hashMac2 = getPublicId.getPublicIdentifle ();

		if(( hashMac2 != hashMac) && hashMac2 != null){

			Caching.CleanCache ();

			PlayerPrefs.SetString ("sourceCodeVersion",hashMac2);

		}

	}
	
	
	/// <summary>
	/// DEBUG_GAME skips the server and loads the selection scene directly.
	/// </summary>
	public void LoginServer()
	{	
		
		if(!playShareData.DEBUG_GAME){
			if (IP_CURRENT == string.Empty || port == string.Empty)
			{
				loginMsg.text = "请输入效验码";
				return;
			}
			
			
			// When not connected this only starts a connection and returns, so the user must press
			// login again once connected.
			if (!ChatClient.GetSingleton()._chatMgr.connectToServer)
			{
				
				loginMsg.text = "服务器未链接";
				
				ChatClient.GetSingleton().connect ( IP_CURRENT,  port);
				
				return;
			}
			
			if (userName.value.Length != 0 && passWord.value.Length != 0)
			{
				if (userName.value != null && passWord.value != null)
				{
					NetBitStream stream = new NetBitStream();
					// Field order is message id, user name, password, then the two version ints;
					// EncodeHeader must run after all writes and before Send.
					stream.WriteInt((int)MessageIdentifiers.ID.ID_GET_LOGIN);
					
					stream.WriteString(userName.value);
					
					stream.WriteString(passWord.value);
					
					stream.WriteInt(GamePublicHead);
					stream.WriteInt(GamePublicEnd);
					
					
					stream.EncodeHeader();
					
					ChatClient.GetSingleton()._chatMgr.Send(stream);
					
					
					loginMsg.text = "登录服务器,请稍候...";
					
					StartCoroutine("waitForLoginMessage",waitTimes);
					
				}
				
			}else{
				playShareData.TOURIST_LOGIN = false;
				loginMsg.text = "用户名或者密码错误";
			}
			
		}
		else
		{
			Application.LoadLevel(playShareData.FISH_SELECT);
		}
	}

	/// <summary>
	/// Connects to row 0 of ip_port when not connected, otherwise logs in with the fixed tourist
	/// credentials using the same message layout as LoginServer.
	/// </summary>
	public void touristLogin()
	{
		
		if(!playShareData.DEBUG_GAME){

			if (!ChatClient.GetSingleton()._chatMgr.connectToServer)
			{
				
				loginMsg.text = "服务器未链接";

				ChatClient.GetSingleton().connect ( shareData.ip_port[0,0],  shareData.ip_port[0,1]);

				return;
			}
			
			playShareData.TOURIST_LOGIN = true;
			
			NetBitStream stream = new NetBitStream();
			stream.WriteInt((int)MessageIdentifiers.ID.ID_GET_LOGIN);
			
			stream.WriteString(tourist_userName);
			
			stream.WriteString(tourist_passWord);
			
			stream.WriteInt(GamePublicHead);
			stream.WriteInt(GamePublicEnd);
			
			
			stream.EncodeHeader();
			
			ChatClient.GetSingleton()._chatMgr.Send(stream);
			
			loginMsg.text = "游客 登录服务器,请稍候...";
			
			StartCoroutine("waitForLoginMessage",waitTimes);
			
		}
		else
		{
			Application.LoadLevel(playShareData.FISH_SELECT);
		}
	}
	
	/// <summary>
	/// Shows a timeout message if no reply has set getMessage within times seconds; each login
	/// press restarts the flag.
	/// </summary>
	IEnumerator waitForLoginMessage(float times)
	{
		getMessage = false;
		yield return new WaitForSeconds(times);
		
		if (!getMessage)
		{
			loginMsg.text = "登录服务器超时";
		}
	}
	
	/// <summary>
	/// Both branches load the register scene unless it is already loaded; only the non-test branch
	/// first requires a live connection.
	/// </summary>
	public void registerMsg()
	{
		if (!playShareData.TEST_GAME)
		{
			if (!ChatClient.GetSingleton()._chatMgr.connectToServer)
			{
				loginMsg.text = "请输入效验码";
				return;
			}
			
			if (Application.loadedLevelName != playShareData.FISH_GAME_REGISTER)
			{
				if (shareData == null)
				{
					shareData = playShareData.getInstance();
				}
				shareData.play_currentGame = playShareData.GAME_FISH_register;
				Application.LoadLevel(playShareData.FISH_GAME_REGISTER);
			}
		}
		else
		{
			if (Application.loadedLevelName != playShareData.FISH_GAME_REGISTER)
			{
				if (shareData == null)
				{
					shareData = playShareData.getInstance();
				}
				shareData.play_currentGame = playShareData.GAME_FISH_register;
				Application.LoadLevel(playShareData.FISH_GAME_REGISTER);
			}
		}
	}
	
	/// <summary>
	/// Toggles between volume 0 and 1, using musicMngr's current volume to decide the direction.
	/// </summary>
	public void onChangeSound()
	{
		if (musicMngr.volumes > 0)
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
	/// True when the UICamera raycast at the mouse position hits any collider.
	/// </summary>
	public static bool IsMouseOverUI {
		get {

			GameObject go = (UICamera.Raycast (Input.mousePosition) ? UICamera.lastHit.collider.gameObject : null);
			if (go != null) {
				return true;
			}
			return false;
		}
	}
	
	public void downLoadUrl()
	{
		
		Application.OpenURL ("http://www.caldavik.example");
		
	}


	public void clearCache()
	{

		Caching.CleanCache ();
	}

	void initSound()
	{
		
		// Reuses an existing object tagged MusicMngr so repeated visits to this scene do not
		// create a second music manager.
		GameObject musicObject = GameObject.FindGameObjectWithTag("MusicMngr");
		
		if(musicObject == null)
		{
			musicObject = (GameObject)Instantiate(musicServer, transform.position, transform.rotation);
			Debug.Log("创建声音管理");
			musicMngr = musicObject.GetComponent<MusicMngr>();
			
		}
		else
		{
			musicMngr = musicObject.GetComponent<MusicMngr>();
		}
	}
	
	void initNetwork()
	{
		GameObject network = GameObject.FindGameObjectWithTag("NetMessage");
		
		if(network == null)
		{
			network = (GameObject)Instantiate(netServer, transform.position, transform.rotation);
			Debug.Log("创建网络消息对象");
			
			
			cclient = network.GetComponent<ChatClient>();
		}
		else
		{
			cclient = network.GetComponent<ChatClient>();
		}
	}


	/// <summary>
	/// The progress object is created once and kept across scene loads by DontDestroyOnLoad; on
	/// later visits the existing one is found by tag and only its Camera child is hidden again.
	/// </summary>
	void initLoadProgress()
	{
		GameObject progressObject = GameObject.FindGameObjectWithTag("loadProgress");
		
		if(progressObject == null)
		{
			progressObject = (GameObject)Instantiate(loadProgress, transform.position, transform.rotation);
			progressObject.GetComponent<setProgressBack>().updateValue();
			DontDestroyOnLoad(progressObject);
			
			loadObj = progressObject.transform.FindChild("Camera").gameObject;
			loadObj.SetActive(false);
			
		}
		else
		{
			progressObject = GameObject.FindGameObjectWithTag("loadProgress");
			GameObject obj = progressObject.transform.FindChild("Camera").gameObject;
			
			if(obj != null)
			{
				obj.SetActive(false);
			}
		}
	}




}
