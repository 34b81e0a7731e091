/*
 * Shows a chat panel that the player can toggle. It echoes the player's typed line into the local
 * chat list and sends it through a ChatClient taken from the object tagged NetMessage.
 */
using UnityEngine;
using UnityNetwork;

public class button_chat : MonoBehaviour {
	public GameObject chatPlane;	//显示和隐藏的chatPlane
	
	public UITextList textList;	//聊天记录
	
	public UILabel playSayMessage;	//玩家发言
	
	private ChatClient cclient;

	// Use this for initialization
	void Start () {
		if(chatPlane == null){
			chatPlane = GameObject.FindGameObjectWithTag("chatPlane");
		}
		
		if(playSayMessage != null){
			playSayMessage.text = string.Empty;
		}
		
		// The panel starts hidden; showChatPlane toggles it.
		chatPlane.SetActive (false);
		if(!playShareData.DEBUG_GAME)
		{
			GameObject netObj = GameObject.FindGameObjectWithTag("NetMessage");
			if(netObj == null)
			{
				Debug.LogError("获得网络消息对象错误");	
			}
			else
				cclient = netObj.GetComponent<ChatClient>();
		}
		textList.Clear ();
	}
	
	// Update is called once per frame
	void Update () {
		// The Return key sends just like a click, even while the panel is hidden.
		if(Input.GetKeyDown (KeyCode.Return))
		{
			OnClick ();
		}
	}
	
	public void OnClick(){
		string chatLine = string.Empty;
		string sayMessage = playSayMessage.text;
		
		if(sayMessage != string.Empty){
			// [8bddfc] and [-] are NGUI color markup, so the sender's name shows in color and the
			// message in the default color.
			chatLine = "[8bddfc]" + playShareData.getInstance().play_funs_name + ":[-] " + sayMessage;
			textList.Add (chatLine);
			
			sendChatMessage (chatLine);
			
			playSayMessage.text = string.Empty;
		}
	}
	
	public void receiveChatMessage(string message)
	{
		if(message != string.Empty)
		{
			textList.Add (message);
		}
	}
	
	
	public void showChatPlane(){
		if(chatPlane.activeSelf){
			chatPlane.SetActive (false);
		}else{
			chatPlane.SetActive(true);
		}
	}
	
	private void sendChatMessage(string message)
	{
		if(!playShareData.DEBUG_GAME)
		{
			// The fields are written as message id, current game, current table, then the text;
			// the reader must take them in this order.
			NetBitStream outBitStream = new NetBitStream();
			outBitStream.WriteInt((int)MessageIdentifiers.ID.ID_CHAT);
			outBitStream.WriteInt(playShareData.getInstance().play_currentGame);
			outBitStream.WriteInt(playShareData.getInstance().play_currentTable);
			outBitStream.WriteString(message);
			outBitStream.EncodeHeader();
			
			// Without a ChatClient the message is built and logged but not sent.
			if(cclient != null)
				cclient._chatMgr.Send(outBitStream);
			Debug.Log("sendChatMessage。。。。。" + message);
		}
	}
}
