/*
 * Drives one account and score screen whose visible panel is chosen by the shared data's
 * current-game value: registration, password change, score gift, payment, card top-up, or a player
 * request to raise or lower score. Awake picks the data source, subscribes the reply handlers to
 * the chat manager's events, shows the matching panel and clears its message labels, and OnDisable
 * removes those handlers. Each submit method checks its inputs, stops at the first failing field
 * with a hint in that field's label, then writes a message id and fields into a NetBitStream and
 * sends it. The matching handler reads the reply's integers in the order the server wrote them and
 * reports the outcome in successObj, and onExit leaves for a scene picked from the same
 * current-game value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityNetwork;

public class register : MonoBehaviour {
	
	/// <summary>
	/// Network client found by the NetMessage tag; it is only assigned when DEBUG_GAME is off, and
	/// every Send below sits behind that same flag.
	/// </summary>
	private ChatClient				cclient;
	/// <summary>
	/// Shared player state such as id, password, score and current game; in network mode it is the
	/// chat manager's instance, otherwise the playShareData singleton, and each submit method falls
	/// back to the singleton if it is still null.
	/// </summary>
	private playShareData			shareDate;

	public	UIAtlas					registerAtlas;
	//注册部分
	public GameObject				registerObject;
	public GameObject				passwordObject;
	public GameObject				giveScoreObject;
	public GameObject				payScoreObject;	
	public GameObject				pointScoreObject;
	public GameObject				playUpScoreObject;
	public GameObject				playDownScoreObject;
	
	
	public	UILabel					successObj;
	
	//注册
	public	UIInput					register_username;
	public	UIInput					register_funsName;
	public	UIInput					register_password;
	public	UIInput					register_repsword;
	
	public	UILabel					register_username_msg;
	public	UILabel					register_funsName_msg;
	public	UILabel					register_password_msg;
	public	UILabel					register_repsword_msg;
	
	
	//修改密码
	public	UIInput					password_username;
	public	UIInput					password_funsName;
	public	UIInput					password_password;
	public	UIInput					password_repsword;
	
	public	UILabel					password_username_msg;
	public	UILabel					password_funsName_msg;
	public	UILabel					password_password_msg;
	public	UILabel					password_repsword_msg;
	
	//上下分
	//赠送分数部分
	public	UIInput					giveScore_funsName;
	public	UIInput					giveScore_password;
	public	UILabel					giveScore_funsName_msg;
	public	UILabel					giveScore_password_msg;
	//充值部分
	public	UIInput					pay_name;
	public	UIInput					pay_score;
	public	UILabel					pay_name_msg;
	public	UILabel					pay_score_msg;
	
	public	UIInput					pointCard;
	public	UIInput					pswdCard;
	public	UIInput					scoreCard;
	
	public	UILabel					pointCard_msg;
	public	UILabel					pswdCard_msg;
	public	UILabel					scoreCard_msg;
	
	//玩家申请上下分的部分
	public	UIInput					idUpScore;
	public	UIInput					playUpScore;
	public	UILabel					warnUpScore;
	public	UIInput					idDownScore;
	public	UIInput					playDownScore;
	public	UILabel					warnDownScore;

	/// <summary>
	/// Set to true for operatorTime seconds after the server accepts an up-score or down-score
	/// request; while it is true, both request submits refuse to send and show a waiting message
	/// instead.
	/// </summary>
	public bool						sendScoreMessage = false;
	/// <summary>
	/// Length of that waiting window in seconds, passed to operatorTimesOver when a request is
	/// accepted.
	/// </summary>
	public float					operatorTime = 30f;		//等待消息完成的时间
	
	// Use this for initialization
	void Awake () {
		// Handlers are only hooked up in network mode; with DEBUG_GAME set no replies arrive and
		// the submit methods send nothing.
		if(!playShareData.DEBUG_GAME)	//非测试模式
		{
			GameObject	 netObj = GameObject.FindGameObjectWithTag("NetMessage");
			if(netObj == null)
			{
				Debug.LogError("获得网络消息对象错误");
			}
			cclient = netObj.GetComponent<ChatClient>();
			// Each reply type has its own event, so each gets its own handler; anything added here
			// with += has to be removed with -= in OnDisable.
			cclient._chatMgr.playRegisterMessage += new ChatManager.DispatchRegisterMessage(getRegisterMessage);	//注册消息回传响应
			cclient._chatMgr.playPasswordMessage += new ChatManager.DispatchPasswordMessage(playPasswordMessage);	//修改密码回传响应
			cclient._chatMgr.playGiveScoreMessage += new ChatManager.DispatchGiveScoreMessage(playGiveScoreMessage);//赠送分数响应
			cclient._chatMgr.playGetPayMessage += new ChatManager.DispatchGetPayMessage(playGetPayMessage);			//充值充值响应
			cclient._chatMgr.playGetPointScoreMessage += new ChatManager.DispatchGetPointScoreMessage(playGetPointScoreMessage);	//点卡充值响应
			cclient._chatMgr.playUpScoreMessage += new ChatManager.DispatchGetUpScoreMessage(playUpScoreMessage);		//玩家申请上分响应
			cclient._chatMgr.playDownScoreMessage += new ChatManager.DispatchGetDownScoreMessage(playDownScoreMessage);	//玩家申请下分响应

			// Taking the chat manager's shared data means replies written into shareDate, such as
			// the score after registration, land in the same object the network side uses.
			shareDate = cclient._chatMgr.shareData;		//共享的数据
		}
		else
		{
			shareDate = playShareData.getInstance();
		}
		// Unless TEST_GAME is set, all seven panels are hidden first and at most one is shown
		// again; a play_currentGame value matching none of the constants leaves every panel
		// hidden.
		if(!playShareData.TEST_GAME)	//非调试模式
		{
			successObj.text = null;
			registerObject.SetActive(false);
			passwordObject.SetActive(false);
			giveScoreObject.SetActive(false);
			payScoreObject.SetActive(false);
			pointScoreObject.SetActive(false);
			playUpScoreObject.SetActive(false);
			playDownScoreObject.SetActive(false);
			if(shareDate.play_currentGame == playShareData.GAME_FISH_register)	//注册
			{
				registerObject.SetActive(true);
			}
			else if(shareDate.play_currentGame == playShareData.GAME_FISH_password)	//修改密码
			{
				passwordObject.SetActive(true);
			}
			else if(shareDate.play_currentGame == playShareData.GAME_FISH_payScore)	//充值部分
			{
				payScoreObject.SetActive(true);
			}
			else if(shareDate.play_currentGame == playShareData.GAME_FISH_giveScore)	//赠送分数
			{
				giveScoreObject.SetActive(true);
			}
			else if(shareDate.play_currentGame == playShareData.GAME_FISH_pointScore)	//点卡充值
			{
				pointScoreObject.SetActive(true);
			}
			else if(shareDate.play_currentGame == playShareData.GAME_FISH_playUpScore)	//玩家上分
			{
				playUpScoreObject.SetActive(true);
			}
			else if(shareDate.play_currentGame == playShareData.GAME_FISH_PlayDownScore)//玩家下分
			{
				playDownScoreObject.SetActive(true);
			}

			// Labels are set to null at start so no hint or result text shows until a submit or a
			// reply fills it.
			register_username_msg.text = null;
			register_funsName_msg.text = null;
			register_password_msg.text = null;
			register_repsword_msg.text = null;

			password_username_msg.text = null;
			password_funsName_msg.text = null;
			password_password_msg.text = null;
			password_repsword_msg.text = null;

			giveScore_funsName_msg.text = null;
			giveScore_password_msg.text = null;

			pay_name_msg.text = null;
			pay_score_msg.text = null;

			pointCard_msg.text = null;
			pswdCard_msg.text = null;
			scoreCard_msg.text = null;

			// Request amount inputs and remark labels start empty, and both id fields are filled
			// with the current player id converted by ToString.
			playUpScore.value = null;
			warnUpScore.text = null;
			playDownScore.value = null;
			warnDownScore.text = null;

			idUpScore.value = shareDate.play_ID.ToString();
			idDownScore.value = shareDate.play_ID.ToString();

			// When no MusicMngr exists yet, the prefab named MusicMngr is loaded from Resources
			// and instantiated at this object's position before GetSingleton is called again to
			// stop the background music.
			if(MusicMngr.GetSingleton() == null)
			{
				GameObject musicObj = Resources.Load("MusicMngr")	as GameObject;
				Instantiate(musicObj, transform.position, transform.rotation);
			}
			MusicMngr.GetSingleton().StopGameBackMusic();
		}
	}

	void OnDisable()
	{
		// Dropping the atlas reference lets the UnloadUnusedAssets call below release it if
		// nothing else still uses it.
		registerAtlas = null;

		// Removes the same seven handlers added in Awake; a new delegate built from the same
		// method and target compares equal to the one added, so -= detaches the original
		// subscription.
		if (!playShareData.TEST_GAME && cclient != null)
		{
			cclient._chatMgr.playRegisterMessage -= new ChatManager.DispatchRegisterMessage(getRegisterMessage);	//注册消息回传响应
			cclient._chatMgr.playPasswordMessage -= new ChatManager.DispatchPasswordMessage(playPasswordMessage);	//修改密码回传响应
			cclient._chatMgr.playGiveScoreMessage -= new ChatManager.DispatchGiveScoreMessage(playGiveScoreMessage);//赠送分数响应
			cclient._chatMgr.playGetPayMessage -= new ChatManager.DispatchGetPayMessage(playGetPayMessage);			//充值充值响应
			cclient._chatMgr.playGetPointScoreMessage -= new ChatManager.DispatchGetPointScoreMessage(playGetPointScoreMessage);	//点卡充值响应
			cclient._chatMgr.playUpScoreMessage -= new ChatManager.DispatchGetUpScoreMessage(playUpScoreMessage);		//玩家申请上分响应
			cclient._chatMgr.playDownScoreMessage -= new ChatManager.DispatchGetDownScoreMessage(playDownScoreMessage);	//玩家申请下分响应
		}
		// Releases unreferenced assets and forces a garbage collection each time this screen is
		// disabled, for example when onExit loads another scene.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	// Update is called once per frame
	void Update () {
		// Escape or Home leaves the screen the same way the exit button does.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
		{
			onExit();
		}
	}
	
	/// <summary>
	/// 玩家注册消息
	/// </summary>
	void getRegisterMessage(NetBitStream stream)
	{
		// Reply is read in order: a success int and a reason int, then on success the
		// play_phone_numer string, the play_funs_name string and the play_score int, all written
		// straight into the shared data.
		int success = 0;
		int reason = 0;
		stream.ReadInt(out success);
		stream.ReadInt(out reason);
		
		if(success >0)
		{
			successObj.text = " 恭喜你注册成功,请退出登录";
			stream.ReadString(out shareDate.play_phone_numer);
			stream.ReadString(out shareDate.play_funs_name);
			stream.ReadInt(out shareDate.play_score);
		}
		else
		{
			// Reason 1 marks the username field, 2 the nickname field and 3 the register_repsword
			// field; any other reason shows no hint.
			if(reason == 1)	//信息重复
			{
				register_username_msg.text = "该号码已经存在";
			}
			else if(reason == 2)
			{
				register_funsName_msg.text = "该昵称已经存在";	//用户名重复
			}
			else if(reason == 3)	//邀请者错误
			{
				register_repsword_msg.text = "该管理帐号不存在";
			}
		}
		// This check runs after both branches, so on a failed registration it looks at whatever
		// score the shared data already held.
		if(shareDate.play_score < 0)
		{
			Debug.LogError("玩家分数错误");
		}
	}

	/// <summary>
	/// 玩家修改密码响应
	/// </summary>
	/// <param name="stream">Stream.</param>
	void playPasswordMessage(NetBitStream stream)
	{
		// The reply holds a single int; any value above 0 counts as success.
		int success = 0;
		stream.ReadInt(out success);
		if(success >0)
		{
			successObj.text = "修改密码成功，请重新登录";
		}
		else
		{
			successObj.text = "修改密码失败！";
		}
	}

	/// <summary>
	/// 赠送积分响应
	/// </summary>
	void playGiveScoreMessage(NetBitStream stream)
	{
		int success = 0;
		int reason = 0;
		stream.ReadInt(out success);
		stream.ReadInt(out reason);
		// Only success 0 with reason 1 or 2, or success 1, change the text; any other combination
		// leaves the previous result text in place.
		if(success ==0)
		{
			if(reason == 1)	//接收分数人
			{
				successObj.text = "接收人不存在！";
			}
			else if(reason == 2)
			{
				successObj.text = "分数不够！";		//赠分人分数不够
			}
		}
		else if(success == 1)
		{
			successObj.text = "赠分成功！";
		}
	}

	/// <summary>
	/// 玩家充值响应
	/// </summary>
	void playGetPayMessage(NetBitStream stream)
	{
		// Reply layout matches the other score replies: a success int followed by a reason int.
		int success = 0;
		int reason = 0;
		stream.ReadInt(out success);
		stream.ReadInt(out reason);
		Debug.Log("++++++++++++玩家充值消息++++++++++++++" + success);
		if(success ==0)
		{
			if(reason == 1)	//接收分数人
			{
				successObj.text = "接收人不存在！";
			}
			else if(reason == 2)
			{
				successObj.text = "分数不够！";		//赠分人分数不够
			}
			successObj.text = "充值失败！";
		}
		else if(success == 1)
		{
			successObj.text = "充值成功！";
		}
	}
	
	/// <summary>
	/// 注册部分点击确认按钮事件
	/// </summary>
	public void registerSubmit()
	{
		// Hints are cleared first so only the first failing check's message remains; checks run
		// password, inviter, username, nickname, and any failing one returns before anything is
		// sent.
		register_username_msg.text = string.Empty;
		register_funsName_msg.text = string.Empty;
		register_password_msg.text = string.Empty;
		register_repsword_msg.text = string.Empty;
		
		if(register_password.value == string.Empty)
		{
			register_password_msg.text = "密码输入错误";
			return;
		}
		if(register_repsword.value == string.Empty)
		{
			register_repsword_msg.text = "邀请帐号输入错误";
			return;
		}
		// Username must be exactly 11 characters; a 10-character or 12-character entry fails here
		// even when every other field is filled.
		if(register_username.value.Length != 11)
		{
			register_username_msg.text = "用户名输入不对";
			return;
		}
		if(register_funsName.value == string.Empty)
		{
			register_funsName_msg.text = "昵称输入不对";
			return;
		}
		
		if(shareDate == null)
		{
			shareDate = playShareData.getInstance();
		}
		if(!playShareData.DEBUG_GAME)	//测试阶段 测试UI 无操作
		{
			// Id 39 is followed by four strings in this fixed order, and EncodeHeader is called
			// after every field is written and before Send; the reply comes back through
			// getRegisterMessage.
			NetBitStream sendStream = new NetBitStream();
			sendStream.WriteInt(39);	//MSGID_REGISTER
			sendStream.WriteString(register_username.value);
			sendStream.WriteString(register_funsName.value);
			sendStream.WriteString(register_password.value);
			sendStream.WriteString(register_repsword.value);
			sendStream.EncodeHeader();
			cclient._chatMgr.Send(sendStream);	//send
		}

	}
	
	/// <summary>
	/// 修改密码部分点击确认按钮事件
	/// </summary>
	public void passwordSubmit()
	{
		password_username_msg.text = string.Empty;
		password_funsName_msg.text = string.Empty;
		password_password_msg.text = string.Empty;
		password_repsword_msg.text = string.Empty;
		
		// The new password must be non-empty and identical to the repeat field; for example "abc"
		// against "abd" fails here before the username is checked.
		if(password_password.value == string.Empty || password_password.value != password_repsword.value)
		{
			password_password_msg.text = "密码输入错误";
			return;
		}
		if(password_username.value.Length != 11)
		{
			password_username_msg.text = "用户名输入不对";
			return;
		}
		if(password_funsName.value == string.Empty)
		{
			password_funsName_msg.text = "原密码输入不对";
			return;
		}
		
		if(shareDate == null)
		{
			shareDate = playShareData.getInstance();
		}
		if(!playShareData.DEBUG_GAME)	//测试阶段 测试UI 无操作
		{
			NetBitStream sendStream = new NetBitStream();
			// Id 40 carries username, the password_funsName input and the new password; the repeat
			// field is only used for the match check above and is not sent.
			sendStream.WriteInt(40);	//MSGID_GAME_PASSWORD
			sendStream.WriteString(password_username.value);
			sendStream.WriteString(password_funsName.value);
			sendStream.WriteString(password_password.value);
			sendStream.EncodeHeader();
			cclient._chatMgr.Send(sendStream);	//send
		}
		
	}


	/// <summary>
	/// 玩家赠送分数
	/// </summary>
	public void giveScoreSubmit()
	{
		int score = 0;
		giveScore_funsName_msg.text = string.Empty;
		giveScore_password_msg.text = string.Empty;
		if(giveScore_funsName.value == string.Empty || giveScore_funsName.value.Length != 11)
		{
			giveScore_funsName_msg.text = "收分人帐号错误";
			return;
		}
		// TryParse leaves score at 0 on text that is not a number, so "abc", an empty field and
		// "0" all fail the score < 1 check, and "-5" parses but fails too.
		bool isScore = int.TryParse(giveScore_password.value, out score);
		if(score < 1)
		{
			giveScore_password_msg.text = "分数错误";
			return;
		}
		
		if(shareDate == null)	//共享数据
		{
			shareDate = playShareData.getInstance();
		}
		if(!playShareData.DEBUG_GAME)	//测试阶段 测试UI 无操作
		{
			NetBitStream sendStream = new NetBitStream();
			// Id 41 carries the receiver's account string and the score as an int; the reply is
			// handled by playGiveScoreMessage.
			sendStream.WriteInt(41);	//MSGID_GAME_GIVESCORE
			sendStream.WriteString(giveScore_funsName.value);
			sendStream.WriteInt(score);
			sendStream.EncodeHeader();
			cclient._chatMgr.Send(sendStream);	//send
			Debug.Log(shareDate.play_ID + " 玩家向" + giveScore_funsName.value + "号玩家赠送分数" + score);
		}
	}
	
	/// <summary>
	/// 玩家充值微信支付
	/// </summary>
	public void paySubmit_WX()
	{
		// pay_name is only checked for being 11 characters long; the message itself carries
		// play_ID and play_password from the shared data, then the score.
		int score = 0;
		pay_name_msg.text = string.Empty;
		pay_score_msg.text = string.Empty;
		if(pay_name.value == string.Empty || pay_name.value.Length != 11)
		{
			pay_name_msg.text = "帐号错误";
			return;
		}
		bool isScore = int.TryParse(pay_score.value, out score);
		if(score < 1)
		{
			pay_score_msg.text = "分数错误";
			return;
		}
		if(shareDate == null)	//共享数据
		{
			shareDate = playShareData.getInstance();
		}
		if(!playShareData.DEBUG_GAME)	//测试阶段 测试UI 无操作
		{
			NetBitStream sendStream = new NetBitStream();
			sendStream.WriteInt(42);	//MSGID_GAME_PAY 充值
			sendStream.WriteString(shareDate.play_ID);
			sendStream.WriteString(shareDate.play_password);
			sendStream.WriteInt(score);
			sendStream.EncodeHeader();
			cclient._chatMgr.Send(sendStream);	//send
			Debug.Log(shareDate.play_ID + " 玩家微信支付充值" + score);
		}
	}


	#region Pay
	/// <summary>
	/// 玩家充值支付宝支付
	/// </summary>
	public void paySubmit_ALI()
	{
		// Same checks and the same id 42 message as paySubmit_WX; only the log text differs, so
		// the server receives no field telling the three pay methods apart.
		int score = 0;
		pay_name_msg.text = string.Empty;
		pay_score_msg.text = string.Empty;
		if(pay_name.value == string.Empty || pay_name.value.Length != 11)
		{
			pay_name_msg.text = "帐号错误";
			return;
		}
		bool isScore = int.TryParse(pay_score.value, out score);
		if(score < 1)
		{
			pay_score_msg.text = "分数错误";
			return;
		}
		if(shareDate == null)	//共享数据
		{
			shareDate = playShareData.getInstance();
		}
		if(!playShareData.DEBUG_GAME)	//测试阶段 测试UI 无操作
		{
			NetBitStream sendStream = new NetBitStream();
			sendStream.WriteInt(42);	//MSGID_GAME_PAY 充值
			sendStream.WriteString(shareDate.play_ID);
			sendStream.WriteString(shareDate.play_password);
			sendStream.WriteInt(score);
			sendStream.EncodeHeader();
			cclient._chatMgr.Send(sendStream);	//send
			Debug.Log(shareDate.play_ID + " 玩家支付宝充值" + score);
		}
	}
	
	/// <summary>
	/// 玩家充值银联支付
	/// </summary>
	public void paySubmit_UN()
	{
		// Identical to the other two pay methods apart from the log text, so a change to the
		// message layout has to be made in all three.
		int score = 0;
		pay_name_msg.text = string.Empty;
		pay_score_msg.text = string.Empty;
		if(pay_name.value == string.Empty || pay_name.value.Length != 11)
		{
			pay_name_msg.text = "帐号错误";
			return;
		}
		bool isScore = int.TryParse(pay_score.value, out score);
		if(score < 1)
		{
			pay_score_msg.text = "分数错误";
			return;
		}
		if(shareDate == null)	//共享数据
		{
			shareDate = playShareData.getInstance();
		}
		if(!playShareData.DEBUG_GAME)	//测试阶段 测试UI 无操作
		{
			NetBitStream sendStream = new NetBitStream();
			sendStream.WriteInt(42);	//MSGID_GAME_PAY 充值
			sendStream.WriteString(shareDate.play_ID);
			sendStream.WriteString(shareDate.play_password);
			sendStream.WriteInt(score);
			sendStream.EncodeHeader();
			cclient._chatMgr.Send(sendStream);	//send
			Debug.Log(shareDate.play_ID + " 玩家银联支付充值" + score);
		}
	}
	#endregion


	/// <summary>
	/// 注册的取消按钮动作
	/// </summary>
	public void registerCancle()
	{
		// Clears inputs and hints and sets the result text to null, so the panel looks as it did
		// after Awake.
		register_username.value = string.Empty;
		register_funsName.value = string.Empty;
		register_password.value = string.Empty;
		register_repsword.value = string.Empty;
		
		register_username_msg.text = string.Empty;
		register_funsName_msg.text = string.Empty;
		register_password_msg.text = string.Empty;
		register_repsword_msg.text = string.Empty;
		successObj.text = null;
	}
	
	/// <summary>
	/// 修改密码的取消按钮动作
	/// </summary>
	public void passwordCancle()
	{
		password_username.value = string.Empty;
		password_funsName.value = string.Empty;
		password_password.value = string.Empty;
		password_repsword.value = string.Empty;
		
		password_username_msg.text = string.Empty;
		password_funsName_msg.text = string.Empty;
		password_password_msg.text = string.Empty;
		password_repsword_msg.text = string.Empty;
		successObj.text = null;
	}
	
	/// <summary>
	/// 赠送分数取消按钮动作
	/// </summary>
	public void giveScoreCancle()
	{
		giveScore_funsName.value = string.Empty;
		giveScore_password.value = string.Empty;
		
		giveScore_funsName_msg.text = string.Empty;
		giveScore_password_msg.text = string.Empty;
		successObj.text = null;
	}

	/// <summary>
	/// Card top-up cancel, clearing the three card inputs, their hints and the result text.
	/// </summary>
	public void pointScoreCancle()
	{
		pointCard.value = string.Empty;
		pswdCard.value = string.Empty;
		scoreCard.value = string.Empty;
		
		pointCard_msg.text = string.Empty;
		pswdCard_msg.text = string.Empty;
		scoreCard_msg.text = string.Empty;

		successObj.text = null;

	}

	/// <summary>
	/// 玩家点卡充值
	/// </summary>
	public void pointScoreSubmit()
	{

		// Only the card number and card password must be non-empty; scoreCard is not checked and
		// may be sent as an empty string.
		pointCard_msg.text = string.Empty;
		pswdCard_msg.text = string.Empty;
		scoreCard_msg.text = string.Empty;
		if(pointCard.value == string.Empty)	
		{
			pointCard_msg.text = "卡号错误";
			return;
		}
		if(pswdCard.value == string.Empty)	
		{
			pswdCard_msg.text = "密码错误";
			return;
		}
		
		if(shareDate == null)	//共享数据
		{
			shareDate = playShareData.getInstance();
		}
		if(!playShareData.DEBUG_GAME)	//测试阶段 测试UI 无操作
		{
			NetBitStream sendStream = new NetBitStream();
			// Id 43 sends four strings: the player id, card number, card password and the
			// scoreCard text.
			sendStream.WriteInt(43);	//MSGID_GAME_CARDPAY 点卡充值
			sendStream.WriteString(shareDate.play_ID);
			sendStream.WriteString(pointCard.value);
			sendStream.WriteString(pswdCard.value);
			sendStream.WriteString(scoreCard.value);
			sendStream.EncodeHeader();
			cclient._chatMgr.Send(sendStream);	//send
			Debug.Log(shareDate.play_ID + " 玩家充值 帐号" + pointCard.value + "收分人"+scoreCard.value);
		}
	}

	/// <summary>
	/// 点卡充值响应
	/// </summary>
	void playGetPointScoreMessage(NetBitStream stream)
	{
		int success = 0;
		int reason = 0;
		stream.ReadInt(out success);
		stream.ReadInt(out reason);
		Debug.Log("++++++++++++玩家点卡充值消息++++++++++++++" + success);
		// Reasons 1 to 4 each get their own message, and any other reason with success 0 falls
		// back to a general failure message.
		if(success ==0)
		{
			if(reason == 1)	//接收分数人
			{
				successObj.text = "充值帐号不存在！";
			}
			else if(reason == 2)
			{
				successObj.text = "密码错误！";
			}
			else if(reason == 3)
			{
				successObj.text = "卡已经被使用！";
			}
			else if(reason == 4)
			{
				successObj.text = "卡号不存在！";
			}
			else
			{
				successObj.text = "充值失败！";
			}
		}
		else if(success == 1)
		{
			successObj.text = "充值成功！";
		}
	}

	/// <summary>
	/// 玩家申请上分
	/// </summary>
	public void playUpScoreSubmit()
	{
		// While an accepted request is still inside its waiting window, pressing submit only
		// repeats the waiting message and sends nothing.
		if(sendScoreMessage)
		{
			successObj.text = "申请消息发送成功，请等待服务器处理";
			return;
		}
		int sendScore = 0;
		// The accepted range is 21 to 1999999: 20 fails as too small, 2000000 as too large, and
		// text that does not parse becomes 0 and fails as too small.
		bool isScore = int.TryParse(playUpScore.value, out sendScore);
		if(sendScore <= 20)
		{
			successObj.text = "分数太小,申请失败，请重新输入";
			return;
		}
		else if(sendScore >= 2000000)
		{
			successObj.text = "分数太大,申请失败，请重新输入";
			return;
		}
		if(warnUpScore.text == string.Empty)
		{
			successObj.text = "请输入申请的备注信息";
			return;
		}
		
		if(shareDate == null)	//共享数据
		{
			shareDate = playShareData.getInstance();
		}
		if(!playShareData.DEBUG_GAME)	//测试阶段 测试UI 无操作
		{
			NetBitStream sendStream = new NetBitStream();
			// Id 45 carries the player id string, the amount as an int and the remark text from
			// warnUpScore.
			sendStream.WriteInt(45);	//MSGID_GAME_UP_SCORE 玩家申请上分
			sendStream.WriteString(shareDate.play_ID);
			sendStream.WriteInt(sendScore);
			sendStream.WriteString(warnUpScore.text);
			sendStream.EncodeHeader();
			cclient._chatMgr.Send(sendStream);	//send
			Debug.Log(shareDate.play_ID + " 玩家申请上分" + sendScore + "备注" + warnUpScore.text);
		}
	}

	/// <summary>
	/// 提分权限回传消息
	/// </summary>
	/// <param name="stream">Stream.</param>
	void playUpScoreMessage(NetBitStream stream)
	{
		int success = 0;
		int reason = 0;
		stream.ReadInt(out success);
		stream.ReadInt(out reason);
		Debug.Log("++++++++++++玩家申请上分消息++++++++++++++" + success);
		// Reasons 1 and 2 have their own messages and every other reason with success 0 gives a
		// general failure.
		if(success ==0)
		{
			if(reason == 1)	//接收分数人
			{
				successObj.text = "有未处理的申请，请等待处理结果！";
			}
			else if(reason == 2)
			{
				successObj.text = "操作异常！";
			}
			else
			{
				successObj.text = "申请失败！";
			}
		}
		else if(success == 1)
		{
			successObj.text = "申请成功 请等待服务器处理消息！";
			// Only an accepted request starts the waiting window, so after a rejection the player
			// can submit again at once.
			StartCoroutine("operatorTimesOver",(operatorTime));
		}
	}

	/// <summary>
	/// 玩家申请下分
	/// </summary>
	public void playDownScoreSubmit()
	{
		if(sendScoreMessage)
		{
			successObj.text = "申请消息发送成功，请等待服务器处理";
			return;
		}
		int sendScore = 0;
		bool isScore = int.TryParse(playDownScore.value, out sendScore);
		// Same bounds as the up-score request, plus the amount may not exceed the current
		// play_score; with play_score 500, 600 fails as too large while 300 passes.
		if(sendScore <= 20)
		{
			successObj.text = "分数太小,申请失败，请重新输入";
			return;
		}
		else if(sendScore >= 2000000 || sendScore > shareDate.play_score)
		{
			successObj.text = "分数太大,申请失败，请重新输入";
			return;
		}
		if(warnDownScore.text == string.Empty)
		{
			successObj.text = "请输入申请的备注信息";
			return;
		}
		
		if(shareDate == null)	//共享数据
		{
			shareDate = playShareData.getInstance();
		}
		if(!playShareData.DEBUG_GAME)	//测试阶段 测试UI 无操作
		{
			NetBitStream sendStream = new NetBitStream();
			// Id 46 has the same layout as the up-score message: player id string, amount int,
			// remark string.
			sendStream.WriteInt(46);	//MSGID_GAME_DOWN_SCORE 玩家申请下分
			sendStream.WriteString(shareDate.play_ID);
			sendStream.WriteInt(sendScore);
			sendStream.WriteString(warnDownScore.text);
			sendStream.EncodeHeader();
			cclient._chatMgr.Send(sendStream);	//send
			Debug.Log(shareDate.play_ID + " 玩家申请下分" + sendScore + "备注" + warnDownScore.text);
		}
	}

	/// <summary>
	/// 提分权限回传消息
	/// </summary>
	/// <param name="stream">Stream.</param>
	void playDownScoreMessage(NetBitStream stream)
	{
		int success = 0;
		int reason = 0;
		stream.ReadInt(out success);
		stream.ReadInt(out reason);
		Debug.Log("++++++++++++玩家申请下分消息++++++++++++++" + success);
		if(success ==0)
		{
			if(reason == 1)	//接收分数人
			{
				successObj.text = "有未处理的申请，请等待处理结果！";
			}
			else if(reason == 2)
			{
				successObj.text = "操作异常！";
			}
			else if(reason == 3)
			{
				successObj.text = "操作分数不足以兑奖！";
			}
			else
			{
				successObj.text = "申请失败！";
			}
		}
		else if(success == 1)
		{
			successObj.text = "申请成功 请等待服务器处理消息！";
			StartCoroutine("operatorTimesOver",(operatorTime));
		}
	}

	/// <summary>
	/// Started by name so it can be passed the wait time; it holds the pending-request flag for that time.
	/// </summary>
	IEnumerator operatorTimesOver(float times)
	{
		// The flag is shared by both request types, so an accepted up-score request also blocks a
		// down-score request until the wait ends.
		sendScoreMessage = true;
		yield return new WaitForSeconds(times);
		sendScoreMessage = false;
	}


	/// <summary>
	/// 退出按钮动作
	/// </summary>
	public void onExit()
	{
		// Registration returns to the login scene and every other listed panel to the select
		// scene, loading only when that scene is not already the current one; play_currentGame is
		// reset to 0 after the load is requested.
		if(shareDate.play_currentGame == playShareData.GAME_FISH_register)
		{
			if(Application.loadedLevelName != playShareData.FISH_LOGIN)
			{
				Application.LoadLevel(playShareData.FISH_LOGIN);	//login
				shareDate.play_currentGame = 0;
			}
		}
		else if(shareDate.play_currentGame == playShareData.GAME_FISH_password)
		{
			if(Application.loadedLevelName != playShareData.FISH_SELECT)
			{
				Application.LoadLevel(playShareData.FISH_SELECT);
				shareDate.play_currentGame = 0;
			}
		}
		else if(shareDate.play_currentGame == playShareData.GAME_FISH_giveScore)
		{
			if(Application.loadedLevelName != playShareData.FISH_SELECT)
			{
				Application.LoadLevel(playShareData.FISH_SELECT);
				shareDate.play_currentGame = 0;
			}
		}
		else if(shareDate.play_currentGame == playShareData.GAME_FISH_payScore)
		{
			if(Application.loadedLevelName != playShareData.FISH_SELECT)
			{
				Application.LoadLevel(playShareData.FISH_SELECT);
				shareDate.play_currentGame = 0;
			}
		}
		else if(shareDate.play_currentGame == playShareData.GAME_FISH_pointScore)
		{
			if(Application.loadedLevelName != playShareData.FISH_SELECT)
			{
				Application.LoadLevel(playShareData.FISH_SELECT);
				shareDate.play_currentGame = 0;
			}
		}
		else if(shareDate.play_currentGame == playShareData.GAME_FISH_playUpScore)
		{
			if(Application.loadedLevelName != playShareData.FISH_SELECT)
			{
				Application.LoadLevel(playShareData.FISH_SELECT);
				shareDate.play_currentGame = 0;
			}
		}
		else if(shareDate.play_currentGame == playShareData.GAME_FISH_PlayDownScore)
		{
			if(Application.loadedLevelName != playShareData.FISH_SELECT)
			{
				Application.LoadLevel(playShareData.FISH_SELECT);
				shareDate.play_currentGame = 0;
			}
		}
		else
		{
			// Any other play_currentGame value also goes to the select scene, here without
			// checking whether it is already loaded.
			Application.LoadLevel(playShareData.FISH_SELECT);
			shareDate.play_currentGame = 0;
		}
	}
}
