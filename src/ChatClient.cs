/*
 * Keeps one persistent client link to a game server and routes each received packet to the
 * subscriber registered for its message id. ChatClient is the scene-side singleton. It owns a
 * ChatManager, drives that manager's Update from FixedUpdate, and, once an address is set, sends a
 * heartbeat or flags a reconnect every five seconds. ChatManager opens either a plain TCP client
 * or a KBEngine network interface, chosen by playShareData.USING_KBE, and sends through the same
 * choice. Heartbeat replies come back through ChatManager's heartMessage delegate into ChatClient,
 * which resets its miss counter and records the round-trip time in playShareData; eight ticks in a
 * row without a reply force a connection-lost packet.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using UnityNetwork;
using System.Net.NetworkInformation;

public class ChatClient : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to run Awake; later instances never overwrite it, and GetSingleton
	/// returns it.
	/// </summary>
	public static ChatClient _chatClient;
	
	/// <summary>
	/// Created in Awake for the singleton instance only; every network action in this class goes
	/// through it.
	/// </summary>
	public ChatManager _chatMgr;
	
	[HideInInspector]
	public bool bConnect=false;

	/// <summary>
	/// Counts heartbeat ticks since the last heartbeat reply; heartMessage resets it to zero and
	/// sendHeart forces a disconnect when it reaches 8.
	/// </summary>
	private int missedHeartbeats = 0;
	/// <summary>
	/// Set by sendHeart when the link is down, then cleared by the next Update, which calls
	/// connect.
	/// </summary>
	bool shouldConnect = false;
	/// <summary>
	/// Empty until connect gets past its DEBUG_GAME check; while empty, sendHeart returns at once,
	/// so no miss counting or reconnect happens before the first connect.
	/// </summary>
	private string IP =string.Empty;	
	/// <summary>
	/// Overwritten from the string argument on every connect; a reconnect from Update reuses its
	/// current value.
	/// </summary>
	public int port =10001;
	
	public float disConnectTime=40f;
	
	private string connectMsg=string.Empty;

	// Use this for initialization
	void Awake ()
	{
		
		// Only the first instance becomes the singleton; a later instance skips all of this, so it
		// starts no heartbeat timer and creates no ChatManager.
		if(_chatClient==null)
		{
		_chatClient=this;
		// Keeps the object alive across scene loads, including the load of the login scene that
		// ChatManager.Update triggers on a failed or lost connection.
		DontDestroyOnLoad(gameObject);
	    // sendHeart first runs one second after start and then every five seconds, so eight
	    // unanswered ticks take 8 × 5 = 40 seconds to force a disconnect.
	    InvokeRepeating("sendHeart", 1, 5);
		DebugM.debug("初始化网络链接");	
		// Unity calls Awake before OnEnable on the same object, so creating the manager here lets
		// OnEnable find it and subscribe heartMessage.
		_chatMgr=new ChatManager();	
		}	
	}
	
	public static ChatClient GetSingleton()
	{
		return _chatClient;
	}
	
	void OnEnable()
	{
		// Null on a non-singleton instance, which then subscribes nothing; the subscription is
		// what routes heartbeat replies into heartMessage.
		if(_chatMgr!=null)
		{
		_chatMgr.heartMessage								+=	new ChatManager.DispatchHeartMessage(heartMessage);
		}
	}
	
	void OnGUI()
	{
	}
	
	/// <summary>
	/// Stores the address and starts a connection through ChatManager.Start. The port string must
	/// parse as an int, or int.Parse throws before any connect attempt. Example: a ports value of
	/// "10001" sets port to 10001.
	/// </summary>
	public 	void connect(string ip,string ports)
	{
	  // In debug-game mode nothing is stored, so IP stays empty and sendHeart keeps returning
	  // early.
	  if(UnityNetwork.playShareData.DEBUG_GAME)
	    {
	        return;
	
	    }
		IP=ip;
		port=int.Parse(ports);
		// For TCP this is the result of NetTCPClient.Connect; for KBEngine it is always false,
		// because that outcome is only passed to onConnectTo_loginapp_callback.
		bConnect = _chatMgr.Start (IP, port);
		if (bConnect) {
			connectMsg="链接地址："+IP+"端口："+ports;
			DebugM.debug (connectMsg);
		}
	}
	
	void OnDestroy()
	{
		// Stops the repeating heartbeat started in Awake; the name must match the string given to
		// InvokeRepeating.
		CancelInvoke("sendHeart");
		if(_chatMgr!=null)
		{			
		// Removing a newly built delegate still unsubscribes, because delegate removal matches on
		// target and method, not on the delegate instance.
		_chatMgr.heartMessage 			-= new ChatManager.DispatchHeartMessage (heartMessage);
		}
	}
	
	void Update ()
	{
		// Polled every frame so a T key press is caught on the frame it happens.
		getCompureKey();
		if (shouldConnect) {//断线时会尝试重连
			shouldConnect = false;
			// Reconnects only if the TCP socket still reports not connected, so a link that came
			// back after the flag was set is left alone.
			if(!_chatMgr.client._socket.Connected)
			{
				connect(IP,port.ToString());
			}
		}
	}
	void FixedUpdate ()
	{
            // Packets are drained and dispatched at the fixed timestep, so every delegate
            // subscribed on ChatManager runs here on Unity's main thread.
            if (_chatMgr != null) {
                _chatMgr.Update ();
            }
	}	
	
	private void sendHeart()
	{

		// Until connect has stored an address, the miss counter does not advance and no reconnect
		// is flagged.
		if (IP == string.Empty)
			return;
		
		// Incremented every tick and reset only by a heartbeat reply, so it counts ticks in a row
		// without one. Example: replies stop; ticks 1 to 7 only count up, and tick 8 enters the
		// branch below.
		missedHeartbeats++;
		if(missedHeartbeats>=8)//一定时间未接收信息主动断开
		{	
			missedHeartbeats = 0;
			// Marks loading as not done at once, without waiting for the queued connection-lost
			// packet to be handled.
			_chatMgr.bLoadingSuccess = false;

			// This pushes id 3, the id Update handles as a server disconnect: back to the login
			// scene and the link is closed. With KBEngine the interface is closed first.
			if(!UnityNetwork.playShareData.USING_KBE)
			 _chatMgr.client.PushPacket((int)MessageIdentifiers.ID.CONNECTION_LOST,string.Empty);
			else
			{			
			 _chatMgr.netInterFace.close();
			 _chatMgr.client.PushPacket((int)MessageIdentifiers.ID.CONNECTION_LOST,string.Empty);
			} 
			UnityEngine.Debug.Log("主动断开重新链接服务器"+Time.time);
			DebugM.debug("主动断开重新链接服务器"+Time.time);

		}
		
			// This runs every tick. A lost link (the TCP socket, or the KBEngine interface when
			// that is used) is queued for reconnect in Update, and a live one gets a heartbeat.
			if(UnityNetwork.playShareData.USING_KBE ? !_chatMgr.netInterFace.valid() : !_chatMgr.client._socket.Connected)
				shouldConnect = true;	
			else
				sendHearts();		
	}

	void getMobleKey()
	{
	}
	void getCompureKey()
	{
		if (Input.GetKeyDown (KeyCode.T)) {
			// Resets _totalRevData to zero before the test burst below.
			_chatMgr.client._totalRevData=0;
			sendTestMessage();			
		}

	}

	/// <summary>
	/// Sends one ID_TEST_MESSAGE packet, skipped in debug-game mode, then 10000 heartbeats back to
	/// back. Each heartbeat overwrites ping_start_time, so a ping_time computed for a reply during
	/// the burst is measured from the last heartbeat sent.
	/// </summary>
	void sendTestMessage()
	{
		if(!UnityNetwork.playShareData.DEBUG_GAME)
        {
			// Packet layout is the message id followed by one int payload of 1, and EncodeHeader
			// is called only after the body is written.
			NetBitStream stream = new NetBitStream();	
            stream.WriteInt ((int)MessageIdentifiers.ID.ID_TEST_MESSAGE);
            stream.WriteInt (1);
            stream.EncodeHeader();
			_chatMgr.Send(stream);
        }

		for (int i=0; i<10000; ++i) {
			sendHearts ();
		}
	}

	/// <summary>
	/// Builds the same layout as the test packet with ID_GET_HEART and records the send time in
	/// playShareData; an incoming ID_GET_HEART packet reaches heartMessage through
	/// ChatManager.Update.
	/// </summary>
	void sendHearts()
	{
		if(!UnityNetwork.playShareData.DEBUG_GAME)
		{
			NetBitStream stream =	new NetBitStream();	
			stream.WriteInt((int)MessageIdentifiers.ID.ID_GET_HEART);
			stream.WriteInt(1);
			stream.EncodeHeader();
			_chatMgr.Send(stream);		
			
			// DateTime.Now.Millisecond is only the millisecond part of the current time, 0 to 999,
			// not a running clock value; heartMessage subtracts it from the same part taken on
			// receipt.
			UnityNetwork.playShareData.getInstance().ping_start_time = System.DateTime.Now.Millisecond;
		}
	}

	/// <summary>
	/// Runs for each ID_GET_HEART packet dispatched by ChatManager.Update; clearing
	/// missedHeartbeats is what keeps sendHeart from forcing a disconnect.
	/// </summary>
	void heartMessage(NetBitStream stream)
	{
		int time =0;
		// The payload is read to advance the stream; the reply's arrival gives the latency.
		stream.ReadInt(out time);
		missedHeartbeats = 0;
		UnityNetwork.playShareData.getInstance().ping_recve_time = System.DateTime.Now.Millisecond;
		// Example: a send whose millisecond part was 120 and a receipt at 185 give a ping_time of
		// 65.
		UnityNetwork.playShareData.getInstance().ping_time = UnityNetwork.playShareData.getInstance().ping_recve_time - UnityNetwork.playShareData.getInstance().ping_start_time;
	}

}

/// <summary>
/// Owns the transport and turns each queued packet into a call on the delegate field registered for
/// its id; a packet whose delegate is unset is dropped once its id has been read.
/// </summary>
public class ChatManager : NetworkManager
{
	/// <summary>
	/// Filled lazily on the first Start from playShareData.getInstance(); the wave-start and
	/// connection-failure branches of Update write into it.
	/// </summary>
	public playShareData shareData;

	/// <summary>
	/// Updated only by ID_TEST_MESSAGE packets: testCount holds the first int read, and
	/// lastTestCount copies it.
	/// </summary>
	private int lastTestCount=0;
	private int testCount=0;

	/// <summary>
	/// The TCP transport; the constructor creates it, and Start and Send replace it with a new one
	/// if it is null.
	/// </summary>
	public NetTCPClient client ;
	/// <summary>
	/// Replaced with a new interface on each KBEngine Start and null until then; Send and Update
	/// skip it while it is null.
	/// </summary>
	public KBEngine.NetworkInterface netInterFace;

	/// <summary>
	/// connectToServer and bLoadingSuccess are both set true by CONNECTION_REQUEST_ACCEPTED and
	/// false by a failed or lost connection; ChatClient.sendHeart also clears bLoadingSuccess on a
	/// forced disconnect.
	/// </summary>
	public bool connectToServer=false;
	public bool bLoadingSuccess=false;

	/// <summary>
	/// Called with the packet id itself for connection accepted, failed and lost, so one subscriber
	/// can tell the three apart.
	/// </summary>
	public delegate void DispatchLoginMessage(int LoginId);	
	public DispatchLoginMessage			loginDispatch						=	null;

	/// <summary>
	/// The stream-taking delegates in this class receive the stream after BeginRead has read the
	/// packet id, so handlers start reading at the payload.
	/// </summary>
	public delegate void DispatchLoginMessage2(NetBitStream stream);
	public DispatchLoginMessage2			loginMessageDispatch2						=	null;

	public delegate void DispatchPublicMessage (NetBitStream stream);
	public DispatchPublicMessage			publicMessage						=	null;

	public delegate void DispatchHeartMessage (NetBitStream stream);
	/// <summary>
	/// ChatClient adds its heartMessage method here to receive heartbeat replies.
	/// </summary>
	public DispatchHeartMessage	heartMessage							=	null;


	public delegate void DispatchChatMessage (NetBitStream stream);
	public DispatchChatMessage			chatMessage							=	null;

	public delegate void DispatchSelectGameMessage(NetBitStream stream);
	public DispatchSelectGameMessage		selectGameDispatch					= 	null;

	public delegate void DispatchTableMessage(NetBitStream stream);
	public DispatchTableMessage		tableDispatch							=	null;

	public delegate void DispatchOutFishMessage(NetBitStream stream);
	public DispatchOutFishMessage		outFishDispatch							=	null;

	public delegate void DispatchHitFishMessage(NetBitStream stream);
	public DispatchHitFishMessage		hitFishDispatch							=	null;

	public delegate void DispatchScoreMessage(NetBitStream stream);
	public DispatchScoreMessage		scoreMessage							    =	null;

	public delegate void DispatchOtherBetMessage(NetBitStream stream);
	public DispatchOtherBetMessage		otherPlayBetMessage					    =	null;

	public delegate void DispatchWaveStartMessage(NetBitStream stream);
	public DispatchWaveStartMessage		waveStartMessage					   	=	null;

	public delegate void DispatchWaveEndMessage(NetBitStream stream);
	public DispatchWaveEndMessage		waveEndMessage					        =	null;

	public delegate void DispatchFishInitMessage(NetBitStream stream);
	public DispatchFishInitMessage		fishInitMessage					        =	null;

	public delegate void DispatchOtherPlayFireMessage(NetBitStream stream);
	public DispatchOtherPlayFireMessage		playFireMessage					    =	null;

	public delegate void DispatchEngineFireMessage(NetBitStream stream);
	public DispatchEngineFireMessage		engineFireMessage					=	null;

	public delegate void DispatchPlayLockFishMessage(NetBitStream stream);
	public DispatchPlayLockFishMessage		playLockFishMessage					=	null;

	public delegate void DispatchFastOutFishMessage(NetBitStream stream);
	public DispatchFastOutFishMessage		fastOutFishMessage					=	null;

	public delegate void DispatchLockScreenMessage(NetBitStream stream);
	public DispatchLockScreenMessage lockScreenMessage                          =   null;

	public delegate void DispatchGameStartMessage(NetBitStream stream);
	public DispatchGameStartMessage gameStartMessage							=	null;

	public delegate void DispatchOtherStopBetMessage(NetBitStream stream);
	public DispatchOtherStopBetMessage stopBetMessage 						=	null;

	public delegate void DispatchGameResultMessage(NetBitStream stream);
	public DispatchGameResultMessage gameResultMessage 						=	null;

	public delegate void DispatchGameHistoryMessage(NetBitStream stream);
	public DispatchGameHistoryMessage gameHistoryMessage					=	null;

	public delegate void DispatchTotalBetMessage(NetBitStream stream);
	public DispatchTotalBetMessage totalBetMessage 						=	null;

    public delegate void DispatchFaildBetMessage(NetBitStream stream);
	public DispatchFaildBetMessage faildBetMessage 						=	null;

	public delegate void DispatchCattleWaitMessage(NetBitStream stream);
	public DispatchCattleWaitMessage cattleWaitMessage						=	null;

	public delegate void DispatchCattleTimeMessage(NetBitStream stream);
	public DispatchCattleTimeMessage cattleTimeMessage						=	null;


    public delegate void DispatchGetPlayCountMessage(NetBitStream stream);
    public DispatchGetPlayCountMessage getPlayCountMessage                  = null;

    public delegate void DispatchRegisterMessage(NetBitStream stream);
    public DispatchRegisterMessage  playRegisterMessage                     = null;

    public delegate void DispatchPasswordMessage(NetBitStream stream);
    public DispatchPasswordMessage  playPasswordMessage                     = null;

    public delegate void DispatchGiveScoreMessage(NetBitStream stream);
    public DispatchGiveScoreMessage playGiveScoreMessage                    = null;

    public delegate void DispatchGetPayMessage(NetBitStream stream);
    public DispatchGetPayMessage    playGetPayMessage                       = null;

    public delegate void DispatchGetPointScoreMessage(NetBitStream stream);
    public DispatchGetPointScoreMessage playGetPointScoreMessage            = null;

    public delegate void DispatchGetUpScoreMessage(NetBitStream stream);
    public DispatchGetUpScoreMessage        playUpScoreMessage              = null;

    public delegate void DispatchGetDownScoreMessage(NetBitStream stream);
    public DispatchGetDownScoreMessage      playDownScoreMessage            = null;

    public delegate void DispatchGetOnePlayScoreMessage(NetBitStream stream);
    public DispatchGetOnePlayScoreMessage     playGetOneScoreMessage        = null;

	public delegate void DispatchGetAllPlayScoreMessage(NetBitStream stream);
    public DispatchGetAllPlayScoreMessage     playGetAllScoreMessage        = null;

	public delegate void DispatchGetGetWarehouseMessage(NetBitStream stream);
    public DispatchGetGetWarehouseMessage     playGetgetWarehouseMessage    = null;

	public delegate void DispatchGetSaveScoreMessage(NetBitStream stream);
    public DispatchGetSaveScoreMessage       playGetSaveWarehouseMessage     = null;

	public delegate void DispatchGetGetPersonMessage(NetBitStream stream);
    public DispatchGetGetPersonMessage     playGetPersonalMessage           = null;

	public delegate void DispatchGetAllSaveScoreMessage(NetBitStream stream);
    public DispatchGetAllSaveScoreMessage     playGetSaveAllMessage         = null;
	
	public delegate void DispatchSystemWarningMessage(NetBitStream stream);
    public DispatchSystemWarningMessage       playSystemWarningMessage = null;

	/// <summary>
	/// Ensures client is non-null from construction, before Start is ever called.
	/// </summary>
	public ChatManager()
	{
		if(client==null)
			client=	new NetTCPClient();
	}

	/// <summary>
	/// Starts a connection on the transport chosen by USING_KBE and returns the TCP Connect result;
	/// the KBEngine branch returns false, since its outcome goes only to
	/// onConnectTo_loginapp_callback.
	/// </summary>
	public bool  Start(string IP, int port)
	{
		if(shareData==null)
			shareData = playShareData.getInstance();
		bool result		= false;

		if(UnityNetwork.playShareData.USING_KBE)
		{
		    netInterFace						= new KBEngine.NetworkInterface();				

		    netInterFace.connectTo(IP, port, 
		    	new KBEngine.NetworkInterface.ConnectCallback(onConnectTo_loginapp_callback), null);

		    // KBEngine finds the handler by this method-name string, so _closeNetwork must keep
		    // exactly that name.
		    KBEngine.Event.registerIn("_closeNetwork", this, "_closeNetwork");

		}else
		{
			if(client==null)
				client=	new NetTCPClient();

		    result						=	client.Connect(IP,port);
		}

		return result;
	}

	//断开当前连接
	public void _closeNetwork(KBEngine.NetworkInterface networkInterface)
	{
		// Runs when the _closeNetwork event registered in Start fires, and closes the interface
		// passed with the event.
		networkInterface.close();
	}
	
	/// <summary>
	/// Only logs the outcome; it pushes no packet, so the connection flags and loginDispatch are
	/// not updated from here.
	/// </summary>
	private void onConnectTo_loginapp_callback(string ip, int port, bool success, object userData)
	{
		if(!success)
		{
			KBEngine.Dbg.ERROR_MSG(string.Format("KBEngine::login_loginapp(): connect {0}:{1} is error!", ip, port));
			return;
		}
		
		KBEngine.Dbg.DEBUG_MSG(string.Format("KBEngine::login_loginapp(): connect {0}:{1} is success!", ip, port));

	}

	//向服务器发送消息
	public void Send( NetBitStream stream)
	{
		// Messages go out on the transport Start chose. Under KBEngine only the encoded bytes are
		// sent, and a null interface drops the message without notice.
		if(UnityNetwork.playShareData.USING_KBE)
		{
            if (netInterFace != null)
            {
                netInterFace.send(stream.BYTES);
            }

		}else
		{
			// A missing TCP client is replaced with a newly constructed one before sending; no
			// Connect is called here.
			if(client==null)
			{
				Debug.LogError("客户端重新连接了服务器");
				this.client = new NetTCPClient();
			}

			client.Send(stream);			
		}

	}	
	/// <summary>
	/// Called from ChatClient.FixedUpdate. Under KBEngine it first lets the interface process
	/// traffic and queued events. It then drains the packet queue, so every packet queued by then
	/// is dispatched before it returns.
	/// </summary>
	public override void Update ()
	{		
		
		NetPacket		packet							=	null;
		
		if(UnityNetwork.playShareData.USING_KBE)
		{

			if (netInterFace != null)
            {
                netInterFace.process();
				KBEngine.Event.processInEvents();
			}
			   
		
		}

		// Loops until GetPacket returns null, handling each packet fully before fetching the next.
		while ( (packet				=	this.GetPacket()) != null )
		{							
			if(packet!=null)
			{
				// The lock is held for the whole decode and dispatch, including every handler
				// call.
				lock(packet)
				{
					int		packetID			=	-1;
					
					NetBitStream			stream			=	new NetBitStream();
					
					// Reads the packet id into packetID and leaves the stream positioned at the
					// payload.
					stream.BeginRead(packet,out	packetID);
					
					if(stream==null)
						return;
					switch(packetID)
					{
					
					// loginDispatch runs before the flags are set, so a login handler still sees
					// connectToServer as false.
					case 	(int)MessageIdentifiers.ID.CONNECTION_REQUEST_ACCEPTED:		//链接成功
                        UnityEngine.Debug.Log("----------------------链接成功-----------------------");
						if(this.loginDispatch!=null)
						{
							loginDispatch(packetID);
						}
						bLoadingSuccess = true;
						connectToServer = true;
						break;
						
					// Returns to the login scene unless already there, notifies loginDispatch with
					// the id, clears login and connection state, then closes whichever transport
					// is active.
					case (int)MessageIdentifiers.ID.CONNECTION_ATTEMPT_FAILED://链接失败
                        if (UnityEngine.Application.loadedLevelName != UnityNetwork.playShareData.FISH_LOGIN)
							{
								
								UnityEngine.Application.LoadLevel(UnityNetwork.playShareData.FISH_LOGIN);
							}
                        UnityEngine.Debug.Log("----------------------链接失败-----------------------");
						if(this.loginDispatch!=null)
						{
							loginDispatch(packetID);
						}
						shareData.play_loginIn=false;

						bLoadingSuccess			= false;
						connectToServer			= false;

						if(UnityNetwork.playShareData.USING_KBE)
						{
							if(netInterFace != null)
							    netInterFace.close();
						}else
						{
							if(client!=null)
								client.Disconnect(0);
						}
						break;
						
					// Takes the same steps as a failed attempt; ChatClient.sendHeart pushes this
					// id after eight missed heartbeats.
					case (int)MessageIdentifiers.ID.CONNECTION_LOST:	//断开 服务器主动断开连接
                        if (UnityEngine.Application.loadedLevelName != UnityNetwork.playShareData.FISH_LOGIN)
							{
								
								UnityEngine.Application.LoadLevel(UnityNetwork.playShareData.FISH_LOGIN);
							}
                        UnityEngine.Debug.Log("----------------------链接失败-----------------------");
						if(this.loginDispatch!=null)
						{
							loginDispatch(packetID);
						}
						shareData.play_loginIn=false;

						bLoadingSuccess			= false;
						connectToServer			= false;
						if(UnityNetwork.playShareData.USING_KBE)
						{
							if(netInterFace != null)
							    netInterFace.close();
						}else
						{
							if(client!=null)
								client.Disconnect(0);
						}
						break;
				
					case (int)MessageIdentifiers.ID.ID_GET_LOGIN://新玩家成功进入游戏
					    if(this.loginMessageDispatch2!=null)
					    {
						    loginMessageDispatch2(stream);
							
				         }	
						break;
					case (int)MessageIdentifiers.ID.ID_CHAT://聊天
						if(chatMessage!=null)
						{
							chatMessage(stream);
						}
						break;
					// Packets with this id are read for their id and then ignored.
					case 12://广播

						break;
					case (int)MessageIdentifiers.ID.ID_GET_PLAY_POSITION://桌子信息
						if(tableDispatch!= null)
						{
							tableDispatch(stream);
						}
						break;
						
					// Routes heartbeat replies to ChatClient.heartMessage, which resets its miss
					// counter.
					case (int)MessageIdentifiers.ID.ID_GET_HEART://心跳检测
						if(heartMessage != null)
						{
							heartMessage (stream);
						}
						break;
						
					case (int)MessageIdentifiers.ID.ID_GET_OUT_FISH://背后减去子弹
						if(outFishDispatch!=null)
						{
							outFishDispatch(stream);
						}
						break;
					case (int)MessageIdentifiers.ID.ID_GET_HIT_FISH://碰撞检测
						
						if(hitFishDispatch!=null)
						{
							hitFishDispatch(stream);
						}
						break;
						
					case (int)MessageIdentifiers.ID.ID_GET_SELECT_GAME://选择游戏的回应
                        UnityEngine.Debug.Log("----------------------收到选择游戏的消息----------------------");
						if (selectGameDispatch != null && stream != null)
						{
							selectGameDispatch(stream);
						}
						break;
					case (int)MessageIdentifiers.ID.ID_SEND_ENTER_FISH://进入鱼机界面
                        UnityEngine.Debug.Log("----------------------收到进入鱼机界面消息-----------------------");
						if(fishInitMessage!=null&&stream!=null)
						{
							fishInitMessage(stream);
						}
						break;
						
					// The two leading ints are read into shareData here, so waveStartMessage gets
					// the stream after them; reordering these reads would shift every field the
					// handler reads.
					case (int)MessageIdentifiers.ID.ID_WAVE_START://进入鱼机过场
                        UnityEngine.Debug.Log("----------------------收到进入鱼机过场开始消息-----------------------");
						stream.ReadInt(out shareData.play_wave_id);
						stream.ReadInt(out shareData.play_backgroundId);
					
						
						if(waveStartMessage!=null)
						{
							waveStartMessage(stream);
						}
						break;
					case (int)MessageIdentifiers.ID.ID_WAVE_END://进入鱼机过场
                        UnityEngine.Debug.Log("----------------------收到进入鱼机过场结束消息-----------------------");
						if(waveEndMessage!=null)
						{
							waveEndMessage(stream);
						}
						break;
					case (int)MessageIdentifiers.ID.ID_GET_PUBLIC_MESSAGE://公共消息界面更新
                        UnityEngine.Debug.Log("----------------------收到公共消息界面接收并更新消息-----------------------");
						if(publicMessage!=null)
						{
							publicMessage(stream);
						}						
						break;
					case (int)MessageIdentifiers.ID.ID_SEND_PLAY_FIRE://其他玩家的炮出手
						if(playFireMessage!=null)
						{
							playFireMessage(stream);
						}
						break;
					
					case (int)MessageIdentifiers.ID.ID_SEND_ADD_CANNON://其他玩家玩家下注
						if(otherPlayBetMessage!=null)
						{
							otherPlayBetMessage(stream);
						}
						break;
						
					case (int)MessageIdentifiers.ID.ID_GET_SEND_ENGINE_FIRE://自动发射同步信息
						if(engineFireMessage!=null)
						{
							engineFireMessage(stream);
						}
						break;	
					case (int)MessageIdentifiers.ID.ID_SEND_GET_PLAY_LOCK_FISH://自动锁定信息
						if(playLockFishMessage!=null)
						{
							playLockFishMessage(stream);
						}
						break;	
						
					case (int)MessageIdentifiers.ID.ID_GET_PLAY_FAST_OUT_FISH://快速给鱼加钱
						if(fastOutFishMessage!=null)
						{
							fastOutFishMessage(stream);
						}
						break;
					case (int)MessageIdentifiers.ID.ID_GET_PLAY_LOCK_SCREEN:

							UnityEngine.Debug.Log("----------------------定屏消息-----------------------");
							if(lockScreenMessage!=null)
							{
								lockScreenMessage(stream);
							}
						break;
				
				
					case (int)MessageIdentifiers.ID.ID_GET_GAME_START:	//定场开始
	
						if(gameStartMessage!=null)
						{
							gameStartMessage(stream);
						}
						break;
					case (int)MessageIdentifiers.ID.ID_SEND_BET_INFO:	//自己的下注返回 
				
					    if(totalBetMessage!=null)
					    {
						    totalBetMessage(stream);
					    }
						break;
					case (int)MessageIdentifiers.ID.ID_SEND_BET_FAILD:	//返还下注 
				
					    if(faildBetMessage!=null)
					    {
						    faildBetMessage(stream);
					    }
						break;
					case (int)MessageIdentifiers.ID.ID_GET_STOP_BET:	//停止押注
						UnityEngine.Debug.Log("----------------------停止押注消息-----------------------");
					    if(stopBetMessage!=null)
					    {
						    stopBetMessage(stream);
					    }
						break;
					case (int)MessageIdentifiers.ID.ID_GET_GAME_RESULT:
						UnityEngine.Debug.Log("----------------------获得游戏结果消息-----------------------");
					    if(gameResultMessage!=null)
					    {
						    gameResultMessage(stream);
					    }					
						break;
					case (int)MessageIdentifiers.ID.ID_GET_GAME_HISTORY:
						UnityEngine.Debug.Log("----------------------获得游戏历史记录消息-----------------------");
					    if(gameHistoryMessage!=null)
					    {
						    gameHistoryMessage(stream);
					    }
						break;					
					case (int)MessageIdentifiers.ID.ID_GET_CATTLE_REALLDY:
						UnityEngine.Debug.Log("----------------------牛牛同步准备消息-----------------------");
						if(cattleWaitMessage!=null)
						{
							cattleWaitMessage(stream);
						}
						break;
					case (int)MessageIdentifiers.ID.ID_GET_CATTLE_ENDTIME:
                        UnityEngine.Debug.Log("----------------------牛牛同步倒计时消息-----------------------");
						if(cattleTimeMessage!=null)
						{
							cattleTimeMessage(stream);
						}
						break;
                        case (int)MessageIdentifiers.ID.ID_SEND_GET_ALL_PLAY_COUNT:
                        if(getPlayCountMessage!=null)
                          {
                              getPlayCountMessage(stream);
                          }
                        break;
                        case (int)MessageIdentifiers.ID.ID_SEND_GET_PLAY_REGISTER:
                               UnityEngine.Debug.Log("----------------------玩家注册帐号消息-----------------------");
                               if(playRegisterMessage!=null)
                               {
                                   playRegisterMessage(stream);
                               }
                        break;
                        case (int)MessageIdentifiers.ID.ID_SEND_GET_PLAY_PASSWORD:
                             UnityEngine.Debug.Log("----------------------玩家修改密码消息-----------------------"); 
                             if(playPasswordMessage!=null)
                             {
                                 playPasswordMessage(stream);
                             }
                        break;
                        case (int)MessageIdentifiers.ID.ID_SEND_GET_PLAY_GIVESCORE:
                               UnityEngine.Debug.Log("----------------------玩家相互赠分消息-----------------------"); 
                               if(playGiveScoreMessage!=null)
                               {
                                   playGiveScoreMessage(stream);
                               }
                        break;
                        case (int)MessageIdentifiers.ID.ID_SEND_GET_PLAY_RECHARGE:
                             UnityEngine.Debug.Log("----------------------玩家充值消息-----------------------");
                             if(playGetPayMessage!=null)
                             {
                                playGetPayMessage(stream);
                             }
                         break;
                        case (int)MessageIdentifiers.ID.ID_SEND_GET_PLAY_POINTSCORE:
                                UnityEngine.Debug.Log("----------------------玩家点卡充值消息-----------------------"); 
                                if(playGetPointScoreMessage != null)
                                {
                                    playGetPointScoreMessage(stream);
                                }
                        break;
                        case (int)MessageIdentifiers.ID.ID_SEND_GET_PLAY_UPSCORE:
                               UnityEngine.Debug.Log("----------------------玩家申请上分消息-----------------------");
                               if(playUpScoreMessage!=null)
                               {
                                    playUpScoreMessage(stream);
                               }
                        break;
                        case (int)MessageIdentifiers.ID.ID_SEND_GET_PLAY_DOWNSCORE:
                              UnityEngine.Debug.Log("----------------------玩家申请下分消息-----------------------"); 
                              if(playDownScoreMessage!= null)
                              {
                                playDownScoreMessage(stream);
                              }
                        break;
                        case (int)MessageIdentifiers.ID.ID_GET_ONE_PLAY_SCORE:
                              UnityEngine.Debug.Log("----------------------服务器返回玩家分数消息-----------------------");
                              if(playGetOneScoreMessage!= null)
                              {
                                playGetOneScoreMessage(stream);
                              }
                        break;
                        case (int)MessageIdentifiers.ID.ID_GET_ALL_PLAY_SCORE:
                             if(playGetAllScoreMessage!= null)
                              {
                                playGetAllScoreMessage(stream);
                              }
						break;
                        case (int)MessageIdentifiers.ID.ID_GET_GET_WAREHOUSE_SCORE:
                            if(playGetgetWarehouseMessage!= null)
                              {
                                  playGetgetWarehouseMessage(stream);
                              }
						break;
                        case (int)MessageIdentifiers.ID.ID_GET_SAVE_WAREHOUSE_SCORE:
                             if(playGetSaveWarehouseMessage!= null)
                              {
                                  playGetSaveWarehouseMessage(stream);
                              }
						break;
                        case (int)MessageIdentifiers.ID.ID_GET_GET_PERSONAL_SCORE:
                             if(playGetPersonalMessage!= null)
                              {
                                  playGetPersonalMessage(stream);
                              }
						break;
                        case (int)MessageIdentifiers.ID.ID_GET_SAVE_ALL_SCORE:
                             if(playGetSaveAllMessage!= null)
                              {
                                   playGetSaveAllMessage(stream);
                              }
						break;

						// Reads testCount, then one more int, since the loop runs exactly once;
						// the static play_test_count counts how many test packets arrived.
						case (int)MessageIdentifiers.ID.ID_TEST_MESSAGE:
							stream.ReadInt(out testCount);
							int id;
							for (int i=0;i<1;++i)
							{
								stream.ReadInt(out id);
							}
							lastTestCount=testCount;
							UnityNetwork.playShareData.play_test_count++;
							break;
						case (int)MessageIdentifiers.ID.ID_GET_PLAY_SYSTEM_WARN:
							if(playSystemWarningMessage!=null)
							{
							    playSystemWarningMessage(stream);
							}
						break;
						// Ids with no case get no handler, and their payload is left unread.
						default:
							break;
					}
					
				}
			}
		}
		
	}
	
}
