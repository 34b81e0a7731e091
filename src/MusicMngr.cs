/*
 * Keeps one audio object that outlives scene loads and plays background music, button clicks and
 * game sound effects. Awake creates the object's own AudioSource components, and each named play
 * method sends its clip to one of them. The background and button sources sit in _musicList and
 * follow the music volume; nine effect sources sit in _soundList and follow the voice volume.
 * Every play goes through _playSoundBack or _playSound, which stop the source and restart it with
 * the new clip, so sounds that share a source cut each other off. Callers reach the object through
 * G_MusicMngr or GetSingleton once Awake has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*---------------------------------------
 * 远程服务器捕鱼机播放声音
 * */
public class MusicMngr : MonoBehaviour {
	/// <summary>
	/// Values are cast straight to indices into mGameBgMusicClip by PlayGameBackMusic; GAME_BG_END
	/// is 7, and the fish cycle also uses indices 7 to 9.
	/// </summary>
	public enum MUSIC_BG_MUSIC{
		GAME_BG_selectgame = 0,
		GAME_BG_login,
		GAME_BG_hall,
		GAME_BG_horse1,
		GAME_BG_horse2,
		GAME_BG_horse3,
		GAME_BG_horse4,
		GAME_BG_END,	
	};
	/// <summary>
	/// Only selectGame, clickButton and addGun get a clip in playButtonMusic; every other value
	/// leaves the clip null and plays nothing.
	/// </summary>
	public  enum BUTTON_MUSIC
	{
		selectGame = 0,
		clickButton,
		getTestCoin,
		changeTable,
		error,
		common,
		addGun,
		coinUp,		
	};
	public static MusicMngr G_MusicMngr;
	/// <summary>
	/// Music volume, applied whenever _playSoundBack or playButtonMusic starts a clip;
	/// SetGameMusicVolume accepts only 0 to 1 and saves it to PlayerPrefs.
	/// </summary>
	public float volumes = 1.0f;
	/// <summary>
	/// Effect volume, applied by _playSound at each play; SetGameVoiceVolume sets it but does not
	/// save it.
	/// </summary>
	public float voicees = 1.0f;
	private AudioSource mGameAudio;		
	public AudioClip[] mGameBgMusicClip;
	public AudioClip button_selectGame;
	public AudioClip button_addGunClip;
	public AudioClip button_buttonClip = null;
	private AudioClip mButtonClip = null;
	private AudioSource buttonMusicSource;
	/// <summary>
	/// Holds the sources that each volume setter walks: _musicList for music volume, _soundList for
	/// effect volume.
	/// </summary>
	private ArrayList _musicList = new ArrayList();
	private ArrayList _soundList = new ArrayList();
	//声音
	public int musicIndex = 3;
	/// <summary>
	/// Starts at 7, so the first playFishBackMusic call plays index 8.
	/// </summary>
	public int fishIndex=7;
	AudioSource audioBG;
	AudioSource audioBB;
	AudioSource audioET;
	AudioSource audioOP;
	AudioSource audioOS;
	AudioSource audioHP;
	AudioSource audioBT;
	AudioSource audioYZ;
	AudioSource audioSK;
	public AudioClip lightSounds;//滚动字幕音乐
	public AudioClip[] showResult;//赛马，奖池开中动物
	public AudioClip endTime;//环节结束
	public AudioClip changeBet;//变注音乐
	public AudioClip[] winSound;//bigWin,smallWin，中大奖
	public AudioClip startYZ;//开始发牌
	public AudioClip stopYZ;//结束发牌
	public AudioClip YZ;//英雄
	public AudioClip gameStart;//牛牛，游戏开始
	public AudioClip[] cattleWinMusic ;//牛牛，各个位置中奖
	public AudioClip readdyGame;//牛牛，开始准备游戏
	public AudioClip sendCard;//发牌
	public AudioClip[] gameWin ;//鸟叫的声音
	public AudioClip[] onePersonWinColor = new AudioClip[5];
	public AudioClip openCard;//动物翻牌
	public AudioClip waveStart;//捕鱼海浪
	public AudioClip bigWin;
	public AudioClip[] fishDieMusic;
	public AudioClip buttonDown;
	public AudioClip upScore;
	public AudioClip fireCannon;
	public AudioClip openNet;
	public AudioClip changeCannon;
	public AudioClip getScore;
	public AudioClip getCoin;//掉落金币
	void Awake()
	{
		// The first instance becomes the shared one and survives scene loads; any later instance
		// still builds sources on its own object but does not replace G_MusicMngr.
		if(G_MusicMngr == null)
		{ 
			DontDestroyOnLoad(gameObject);
			G_MusicMngr = this;
		}
		// The sources are created at runtime, so only the AudioClip fields need setting in the
		// Inspector.
		mGameAudio = gameObject.AddComponent<AudioSource>();  
	    _musicList.Add(mGameAudio); 
		
		buttonMusicSource = gameObject.AddComponent<AudioSource>();
		_musicList.Add(buttonMusicSource);
		
		// Each effect source plays one clip at a time, and the methods below reuse these nine, so
		// two sounds mapped to the same source cannot overlap.
		audioBG = gameObject.AddComponent<AudioSource>();   
	    _soundList.Add(audioBG);
	    
	    audioBB = gameObject.AddComponent<AudioSource>();
	    _soundList.Add(audioBB);
	    
	    audioET = gameObject.AddComponent<AudioSource>();
	    _soundList.Add(audioET);
	    
	    audioOP = gameObject.AddComponent<AudioSource>();    
	    _soundList.Add(audioOP);
	    
	    audioOS = gameObject.AddComponent<AudioSource>();
	    _soundList.Add(audioOS);
	    
	    audioHP = gameObject.AddComponent<AudioSource>();   
	    _soundList.Add(audioHP);
	    
	    audioBT = gameObject.AddComponent<AudioSource>();    
	    _soundList.Add(audioBT);
	    
	    audioYZ = gameObject.AddComponent<AudioSource>();
	    _soundList.Add(audioYZ);
	    
	    audioSK = gameObject.AddComponent<AudioSource>();    
	    _soundList.Add(audioSK);
	    
	}
	
	void OnDisable()
	{
	}
	
	/// <summary>
	/// Removing the source keeps SetGameVoiceVolume from touching it later; ArrayList.Remove does
	/// nothing when the item is not in the list.
	/// </summary>
	public void DestroySound(Transform sound)
	{
		_soundList.Remove (sound.GetComponent<AudioSource>());
	}
	
	public static MusicMngr GetSingleton()
	{
		return G_MusicMngr;
	}
	
	public void PlayGameBackMusic(MUSIC_BG_MUSIC typ)
	{  
		// typ is cast to an int index, so mGameBgMusicClip must have an entry at that position.
		_playSoundBack(mGameAudio,mGameBgMusicClip[(int)typ],true);
	}
	
	public void StopGameBackMusic()
	{
		if(mGameAudio != null) 
		{ 
			mGameAudio.Stop();
		}
	}
	//	播放背景音乐
	private void _playSoundBack(AudioSource audio,AudioClip clip,bool isLoop){
		if (audio != null) {
            if (clip != null) {
                // 不用判断之前是不是在播放，如果在播放就让它重新播放   
                if (audio.isPlaying) {
                    audio.Stop();  
                }
                audio.loop = isLoop;
                audio.clip = clip;
                audio.volume =volumes;
                audio.Play();
            }
            else {
                Debug.Log("_playSound audio null!");
            }
        }
        else {
            Debug.Log("_playSound clip null!");
        }
	}
	
	//播放声音  声音类型，声音片段，是否循环
	private void _playSound(AudioSource audio,AudioClip clip,bool isLoop)
    { 
        if (audio != null)
        {           
            if (clip != null)
            {
                // 不用判断之前是不是在播放，如果在播放就让它重新播放   
                if (audio.isPlaying)
                {
                    audio.Stop();
                }

                audio.loop = isLoop;
                audio.clip = clip;
                audio.volume = voicees;
                audio.Play();
            }
            else
            {
                Debug.Log("_playSound audio null!"); 
            }
        }
        else
        {
            Debug.Log("_playSound clip null!"); 
        }

        
    }
	
	public void SetGameMusicVolume(float fVolume)
	{
		// An out-of-range value such as 1.5 is only logged. A valid value changes sources that are
		// already playing right away, and the stored copy makes later plays use it too.
		if(fVolume <= 1.0f && fVolume >= 0.0f)
		{  
			for(int i=0; i< _musicList.Count; i++)
			{
				AudioSource audio = (AudioSource)_musicList[i];
				audio.volume = fVolume;
			}
			volumes = fVolume;
			PlayerPrefs.SetFloat("volumes", fVolume);
		}
		else
		{
			Debug.Log("SetGameMusicVolume params fVolume error: " + fVolume);
		}
	}
	//设置声音大小
	public void SetGameVoiceVolume(float fVolume)
	{
		// Same rule as the music setter: values outside 0 to 1 are logged and ignored, and valid
		// ones reach both playing sources and later plays.
		if(fVolume <= 1.0f && fVolume >= 0.0f)
		{  
			for(int i=0; i< _soundList.Count; i++)
			{
				AudioSource audio = (AudioSource)_soundList[i];
				audio.volume = fVolume;
			}
			voicees = fVolume;
		}
		else
		{
			Debug.Log("SetGameMusicVolume params fVolume error: " + fVolume);
		}
	}
	
	void Update () 
	{
	}
	//	播放按钮的音效
	public void playButtonMusic(BUTTON_MUSIC type)
	{
		switch(type)
		{
		
			case BUTTON_MUSIC.selectGame:
				mButtonClip =  button_selectGame;
				break;
			case BUTTON_MUSIC.addGun:
				mButtonClip =  button_addGunClip;
				break;
			case BUTTON_MUSIC.clickButton:
				mButtonClip =  button_buttonClip;
				break;
			default:
				mButtonClip =  null;
				break;
		}
		
		// Stopping first and turning loop off lets a quick second click restart the clip from its
		// start.
		if(mButtonClip != null && buttonMusicSource != null)
		{
			if(buttonMusicSource.isPlaying)
			{
				buttonMusicSource.Stop();
			}
			
			buttonMusicSource.clip = mButtonClip;
			buttonMusicSource.loop = false;
			// Button clicks use the music volume, because this source is in _musicList.
			buttonMusicSource.volume = volumes;
			buttonMusicSource.Play();
		}
	}
	
	/***------------------------------------------------------------赛马三d--声音----------------------------------*/
	//播放背景音乐
	public void playHorseBackMusic()
	{
		//0:gameselect  1:login 2:hall  3:horse1 4:horse2   5:horse3   6:horse4
		if(musicIndex < 6)
		{
			// Gives the cycle 4, 5, 6, 3, 4: when the index is 6, the else branch resets it to 3
			// and that clip plays on the same call.
			musicIndex++;
		}
		else
		{
			musicIndex = 3;
		}
		
		if(mGameAudio != null) {        
            _playSoundBack(mGameAudio,mGameBgMusicClip[musicIndex],true);
        }
	}
	public void stopHorseBackMusic()
	{ 
		if(mGameAudio != null)	  
		{
			mGameAudio.Stop ();
		}

	}
	//滚动字幕音乐
	public void playRunLight()
	{  
		// The clip loops until stopRunLight stops audioBG.
		_playSound(audioBG,lightSounds,true);
	}
	//滚动字幕音乐stop
	public void stopRunLight()
	{   
		if(audioBG != null)
		{
			audioBG.Stop();
		}
	}
	//奖池中奖，赛马中奖
	public void playResult(int result){
		// result must be a valid index into showResult.
		_playSound(audioBB,showResult[result],false);
	}
	//环节结束音乐
	public void playEndTime(){
		_playSound(audioET,endTime,false);
	}
	//变注音乐
	public void playChange(){
		// audioET is shared with playEndTime, the delayed win sound and play_getCoin, so this call
		// cuts off whichever of them is playing.
		_playSound(audioET,changeBet,false); 
	}
	//播放迎奖场景的声音
	public void playWinSound(int index){
		// Starting the coroutine by name passes the single int argument through; the clip starts
		// one second later.
		StartCoroutine ("delayPlaySound",index);

	}
	IEnumerator   delayPlaySound(int index){
		
		yield return new WaitForSeconds(1);
		// The clip loops, so stopWinSound is needed to end it; index must fit winSound.
		_playSound(audioET,winSound[index],true); 		
	}
	public void stopWinSound(){
		if(audioET != null){
			
			audioET.Stop();
		}
	}
	
	
	/***--------------------------------------------------------------financial 声音-----------------------*/
		
	
	//发牌音效start
	public void playStartYZ(){
		_playSound(audioBT,startYZ,false);
	}
	//发牌音效stop
	public void playStopYZ(){
		_playSound(audioBT,stopYZ,false);  
	}
	/***-------------------------------------------------------牛牛声音---------------------------------------------- --*/
	public void playGameStart(){
		_playSound(audioBT,gameStart,false);  
	}
	//开奖，返回中奖位置
	public void playCattleOpenReault(int index){
		_playSound(audioOP,cattleWinMusic[index],false);  
	}
	//开始游戏声音
	public void playReaddyGame(){
		_playSound(audioOS,readdyGame,false); 
	}
	//发牌音效
	public void playSendCard(){
		_playSound(audioSK,sendCard,false);  
	}
	public void stopSendCard(){
	   audioSK.Stop();
	}
	
	//播放结算声音
	public void playGameWin(){
		
		// Integer Random.Range excludes its upper bound, so index is 0 or 1 and gameWin needs at
		// least two clips.
		int index = Random.Range(0, 2);
		_playSound(audioHP,gameWin[index],false);  
	}
	//飞禽走兽声音
	public void playOnePersonWinColor(int index){
		// onePersonWinColor is sized 5 by its initializer unless the Inspector replaces it, which
		// makes 0 to 4 the valid indices.
		_playSound(audioOP,onePersonWinColor[index],false);  
	}
	//翻牌
	public void playOpenCard(){
		_playSound(audioOS,openCard,false);  
	}
	
	
	/***------------------------------------------------------------3D捕鱼当三个------------------------------*/
	//播放背景音乐
	public void playFishBackMusic()
	{
		if(fishIndex < 9)
		{
			// Gives the cycle 8, 9, 7, 8 from the starting value of 7, so mGameBgMusicClip needs
			// at least ten clips for this cycle.
			fishIndex++;
		}
		else
		{
			fishIndex = 7;
		}
		
		if(mGameAudio != null) {        
            _playSoundBack(mGameAudio,mGameBgMusicClip[fishIndex],true);
        }
	}
	public void stopFishBackMusic()
	{
		if(mGameAudio != null)
		{
			mGameAudio.Stop ();
		}
	}
	//捕鱼海浪声
	public void playWaveStart(){
		_playSound(audioBB,waveStart,false); 
		
	}
	public void play_bigwin()
	{
		_playSound (audioOS, bigWin, false);
	}
	//鱼死掉的声音
	public void play_fishDieSound(){
		// Picks an index from 0 to Length-1; if fishDieMusic is empty, the indexing on the next
		// line throws.
		int index = Random.Range (0, fishDieMusic.Length);
		_playSound (audioBB, fishDieMusic [index], false);
		
	}
	
	//按钮下按声音
	public void play_buttonDownSound(){
		_playSound (audioOP, buttonDown, false);
	}
	

	public void play_upScoreSound(){
		_playSound (audioOS, upScore, false);
	}
	public void play_fireCannon(){
		_playSound (audioHP, fireCannon,false);
	}
	
	
	public void play_openNet(){
	
		_playSound (audioBT, openNet,false);
	}
	public void play_changeCannon(){
	
		_playSound (audioYZ, changeCannon,false);
	}
	public void play_getScore(){
		_playSound (audioSK,getScore,false);
	}
	
	//掉金币的声音
	public void play_getCoin(){
		_playSound (audioET, getCoin, false);
	}

}
