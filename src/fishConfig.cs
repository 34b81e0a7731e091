/*
 * Handles hits, death and capture effects for one pooled fish object. Awake takes the shared game
 * data from the ChatClient on the object tagged "NetMessage", or from the playShareData singleton
 * in debug mode. initTrig arms the fish for reuse and removeFishFromPool disarms it. While armed,
 * a bullet contact shows a net, hides the bullet and calls judgeFishDie. In normal play that sends
 * a kill message for the local seat only; in debug mode it kills on a random one-in-three roll
 * through playKillFish. playKillFish picks a single, same-class or range kill from the current
 * game and ID, plays the die animation and releases the fish after m_dieTime, while Update shakes
 * the camera viewport during a shake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FISH;
using UnityEngine;
using UnityNetwork;

public class fishConfig : MonoBehaviour
{
    /// <summary>
    /// Screen bounds: x from -6 to 6 and y from -3.5 to 3.5.
    /// </summary>
    [HideInInspector]
    //屏幕空间边界常数
    const float OFFscreenL = -6f;
    [HideInInspector]

    const float OFFscreenR = 6f;

    [HideInInspector]
    const float OFFscreenT = -3.5f;

    [HideInInspector]
    const float OFFscreenB = 3.5f;

    public String names = "蜻蜓";

    /// <summary>
    /// initTrig resets this to -1; judgeFishDie sends it unchanged in the kill message.
    /// </summary>
    public int netId = -1;

    public int maxCount = 10; //一波鱼中包含鱼的最大数量
    public int minCount = 8;         //一波鱼中包含鱼的最少数量
    
    /// <summary>
    /// The debug kill pays the bullet power times minOdds, so power 10 with minOdds 2 pays 20.
    /// </summary>
    public int minOdds = 2;
    public int maxOdds = 2;
    public int listDelay = 16;//延时循环时间

    public float speed = 1;         //回游速度
    public float maxAngle = 0.01f;     //回游的左右角度
    public float maxList = 10;        //回游的全局时间
    public float maxGroup = 10;   //一群鱼游动的时间
    public float maxSingle = 10;   //单个鱼回游动的时间
    public float appearTime = 1;   //鱼出现的间隔时间
    
    [HideInInspector ]
    public int currentFrame;
    [HideInInspector]
    private bool bLockDieFish = false;//锁定是否可以触发死亡

    public float m_dieTime = 0.5f;//鱼死亡显示的时间

    [HideInInspector]
    public FISH.fish fishPoint;

    [HideInInspector]
    public BoxCollider2D box2d;//鱼碰撞区域
    
    private ChatClient cclient = null;
    private playShareData shareData;

    public int ID;
    public bool m_use;  //当前鱼是否可用
    public bool m_fishLock;
    
    private Animator m_Anim;//鱼动画
    /// <summary>
    /// OnEnable overwrites this with half the collider width; killCurrentFish uses it to choose how
    /// far the fish shrinks.
    /// </summary>
    public float mRadius = 0.3f;
    public int classs = -1;
    
    
    private GameObject bulletObj;
    private bullet bulletCode;
    private player play;
    int MAX_POWER = 3000;
    private int tempPower = 0;

    private int bombScore;

    /// <summary>
    /// Seconds of shake left; Update counts it down while isshakeCamera is set.
    /// </summary>
    public float shakeTime = 2f;
    [HideInInspector]
    public bool isshakeCamera = false;

    /// <summary>
    /// Number of new viewport offsets per second during a shake.
    /// </summary>
    public float fps = 20.0f;

    public float frameTime = 0.03f;

    private float m_deltaTime;

    /// <summary>
    /// Largest viewport offset, as a fraction of the screen, on each axis.
    /// </summary>
    float shakeDelta = 0.005f;

    private bool m_bPlayDie = false;

    private int sortingOrder;
    private int sortingLayerID;
    public bool mPictureFish;

    void Awake()
    {
        
		if (playShareData.DEBUG_GAME == false)
		{
	        //获的网络消息管理对象
	        var netObj = GameObject.FindGameObjectWithTag("NetMessage");
	        if (netObj == null) { Debug.LogError("获得网络消息对象错误"); }
	
	        cclient = netObj.GetComponent<ChatClient>();
			
			shareData = cclient._chatMgr.shareData;
		}
		else
		{
			shareData =playShareData.getInstance();
		}
		
        sortingLayerID=gameObject.transform.renderer.sortingLayerID;
        sortingOrder = gameObject.transform.renderer.sortingOrder;
    }

    void OnEnable()
    {
        mPictureFish = false;
        bLockDieFish = false;
        
        // Stops any move or scale tween left over from killCurrentFish, so a reused object does
        // not keep flying toward the kill position.
        iTween.Stop(gameObject);
        m_Anim = gameObject.GetComponent<Animator>();
        box2d = gameObject.GetComponent<BoxCollider2D>();
        // The fish stays unusable until initTrig arms it.
        m_use = false;

        // A collider 2.4 wide gives 1.2, which makes killCurrentFish shrink the fish to 0.3.
        mRadius = box2d.size.x / 2;
    }

    void OnDisable()
    {
        bLockDieFish = false;
        m_use = false;
    }

    public const int MAX_NPC_FISH=20;

    /// <summary>
    /// Same handling as OnTriggerEnter2D, for contacts that persist. The first hit deactivates the
    /// bullet, so the activeSelf check stops one bullet from counting in both handlers.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (bLockDieFish) return;
        // A disabled collider marks a fish that is dying or pooled.
        if(!box2d.enabled) return;

        if (other.tag == "bullet")
        {
            bulletObj = other.gameObject;
            if (!bulletObj.activeSelf) return;

            bulletCode = bulletObj.GetComponent<bullet>();
            play = bulletCode.play;
            // A bullet locked onto a fish hits only that player's locked fish and passes through
            // any other fish.
            if (bulletCode.m_bLockFish == true)
            {
                if (play.m_fishLocked == fishPoint)
                {
                    bulletCode = bulletObj.GetComponent<bullet>();
                    play = bulletCode.play;

                    bulletCode.m_bLockFish = false;
                    play.showFishNet(bulletObj.transform.position, bulletCode.m_iType, bulletCode.m_power);

                    // The net shows at the bullet's position first; then the bullet is hidden, the
                    // player's bullet count drops and the kill is judged.
                    bulletObj.SetActive(false);
                    play.reduceBullet();
                    judgeFishDie(play, bulletCode);
                }
                else
                {
                    return;
                }
            }
            else
            {
                bulletCode = bulletObj.GetComponent<bullet>();
                play = bulletCode.play;

                bulletCode.m_bLockFish = false;
                //子弹撞鱼动画
                play.showFishNet(bulletObj.transform.position, bulletCode.m_iType, bulletCode.m_power);

                bulletObj.SetActive(false);
                play.reduceBullet();
                judgeFishDie(play, bulletCode);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (bLockDieFish) return;
        if (!box2d.enabled) return;

        if (other.tag == "bullet")
        {
            bulletObj = other.gameObject;
            if (!bulletObj.activeSelf) return;

            bulletCode = bulletObj.GetComponent<bullet>();
            play = bulletCode.play;
            if (bulletCode.m_bLockFish == true)
            {
                if (play.m_fishLocked == fishPoint)
                {
                    bulletCode = bulletObj.GetComponent<bullet>();
                    play = bulletCode.play;

                    bulletCode.m_bLockFish = false;
                    play.showFishNet(bulletObj.transform.position, bulletCode.m_iType, bulletCode.m_power);

                    bulletObj.SetActive(false);
                    play.reduceBullet();
                    judgeFishDie(play, bulletCode);
                }
                else
                {
                    return;
                }
            }
            else
            {
                bulletCode = bulletObj.GetComponent<bullet>();
                play = bulletCode.play;
                bulletCode.m_bLockFish = false;

                //子弹撞鱼动画
                play.showFishNet(bulletObj.transform.position, bulletCode.m_iType, bulletCode.m_power);

                bulletObj.SetActive(false);
                play.reduceBullet();
                judgeFishDie(play, bulletCode);
            }
        }
    }

    void Update()
    {
        if (isshakeCamera && shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            if (shakeTime <= 0)
            {
                // The shake ends by restoring the full viewport and zeroing its settings;
                // playShake sets them again.
                Camera.main.rect = new Rect(0, 0, 1, 1);
                isshakeCamera = false;
                shakeTime = 0;

                fps = 0;
                frameTime = 0;
                shakeDelta = 0;
                return;
            }

            frameTime += (Time.deltaTime);
            // At fps 20 a new offset is drawn every 0.05 s. Each axis gets shakeDelta times a
            // value in [-1, 1], so at most ±0.005 of the screen.
            if (frameTime > 1.0f / fps)
            {
                frameTime = 0;
                Camera.main.rect = new Rect(shakeDelta * (-1 + 2 * UnityEngine.Random.value), shakeDelta * (-1 + 2 * UnityEngine.Random.value), 1, 1);
            }
        }
    }

    //初始化一个鱼
    public void initTrig()
    {
        mPictureFish = false;
        gameObject.renderer.sortingLayerName = "fish";
        netId = -1;
        bLockDieFish = false;
        m_use = true;
        // Clears a die trigger left from an earlier life so the new fish does not start dying.
        m_Anim.ResetTrigger("die");
        box2d.enabled = true;
        // Wakes the body and keeps it awake; the kill and pool paths put it to sleep.
        gameObject.rigidbody2D.WakeUp();
        gameObject.rigidbody2D.sleepMode = RigidbodySleepMode2D.NeverSleep;
    }

    public void removeFishFromPool()
    {
        iTween.Stop(gameObject);
        box2d.enabled = false;
        gameObject.rigidbody2D.Sleep();
        m_use = false;
    }

    /// <summary>
    /// Freezes the fish and starts its die animation, keeping the player and power for moveEndFish.
    /// The sorting layer moves to "fish1".
    /// </summary>
    public void stopCurrentFish(player py, int power)
    {
        gameObject.renderer.sortingLayerName = "fish1";
        tempPower = power;
        play = py;

        box2d.enabled = false;
        gameObject.rigidbody2D.Sleep();

        m_Anim.SetTrigger("die");
    }

    /// <summary>
    /// Flies the fish over 2 seconds along a two-point path to the player's m_killFishPos, then
    /// calls moveEndFish. It reads play, so stopCurrentFish or bulletKillFish must have set it
    /// first.
    /// </summary>
    public void killCurrentFish()
    {
        gameObject.renderer.sortingLayerName = "fish1";
        Vector3[] vec = new Vector3[2];
        vec[0] = gameObject.transform.position;
        vec[1] = play.m_killFishPos;

        Hashtable parameters = new Hashtable();
        parameters.Add("path", vec);
        parameters.Add("easeType", iTween.EaseType.easeOutCirc);
        parameters.Add("time", 2.0f);
        parameters.Add("oncomplete", "moveEndFish");
        parameters.Add("oncompletetarget", gameObject);
        iTween.MoveTo(gameObject, parameters);

        // Larger fish shrink more: a radius above 1.5 goes to 0.1, above 1.0 to 0.3 and above 0.8
        // to 0.4. Smaller fish keep their scale.
        if (mRadius > 1.5f)
        {
            iTween.ScaleTo(gameObject, new Vector3(0.1f, 0.1f, 1f), 2.0f);
        }
        else if (mRadius > 1.0f)
        {
            iTween.ScaleTo(gameObject, new Vector3(0.3f, 0.3f, 1f), 2.0f);
        }
        else if (mRadius > 0.8f)
        {
            iTween.ScaleTo(gameObject, new Vector3(0.4f, 0.4f, 1f), 2.0f);
        }
    }

    /// <summary>
    /// End of the capture flight: the fish is released and the player stopCurrentFish stored is
    /// paid tempPower, the way playKillSameFish pays its power.
    /// </summary>
    private void moveEndFish()
    {
        gameObject.rigidbody2D.Sleep();
        m_use = false;
        play.showPlayKillFishResult(ID, tempPower, gameObject.transform.position, classs, tempPower);
    }

    public void bulletKillFish(player py)
    {
        play = py;
        box2d.enabled = false;
        gameObject.rigidbody2D.Sleep();

        m_Anim.SetTrigger("die");

        gameObject.renderer.sortingLayerName = "fish1";
    }

    public void playKillFish(player tPlay, int power, int bulletValue)
    {
        play = tPlay;

        // Any ID above 16 shows the big-win display with power.
        if (ID > 16)
        {
            play.showBigWinModle(power);
        }

        // Shakes the camera for IDs 17 to 19 and for 37.
        if ((ID > 16 && ID < MAX_NPC_FISH) || ID == 37)
        {
            playShake();
        }

        // Each game constant also matches its value plus 100. If the current game matches none of
        // the four branches, only the big win and shake above run.
        if (shareData.play_currentGame == playShareData.GAME_FISH_JINCHAN || shareData.play_currentGame==playShareData.GAME_FISH_JINCHAN+100)
        {
            // In this game, IDs 27 to 35 kill every fish of the same class, 36 kills within 5 and
            // 19 within 15. Any other ID dies alone.
            if (ID > 26 && ID < 36)
            {
                play.killSameFish(classs,gameObject.transform.position,bulletValue);
                playKillSameFish(tPlay, power);
            }
            else if (ID == 36)
            {
                play.killRangeFish(fishPoint, 5,bulletValue);
                playKillSameFish(tPlay, power);
            }
            else if (ID == 19)
            {
                play.killRangeFish(fishPoint, 15,bulletValue);
                playKillSameFish(tPlay, power);
            }
            else
            {
                bulletKillFish(play);
                StartCoroutine(showDieFishDelayKill(m_dieTime));

                // Integer division: power 100 with bulletValue 10 reports 10. judgeFishDie passes
                // a power it has checked is above 0.
                play.showPlayKillFishResult(ID, power, gameObject.transform.position, classs, power / bulletValue);
            }

        }
        else if (shareData.play_currentGame == playShareData.GAME_FISH_YULEQUAN || shareData.play_currentGame == playShareData.GAME_FISH_YULEQUAN+100)
        {
            // In this game only ID 19 is a range kill; the two remaining branches do the same
            // single kill.
            if (ID == 19)
            {
                play.killRangeFish(fishPoint, 15,bulletValue);
                playKillSameFish(tPlay, power);
            }
            else if (ID > 19 && ID < 30)
            {
                bulletKillFish(play);
                StartCoroutine(showDieFishDelayKill(m_dieTime));

                play.showPlayKillFishResult(ID, power, gameObject.transform.position, classs, power / bulletValue);
            }
            else
            {
                bulletKillFish(play);
                StartCoroutine(showDieFishDelayKill(m_dieTime));
                play.showPlayKillFishResult(ID, power, gameObject.transform.position, classs, power / bulletValue);
            }
        }
        else if (shareData.play_currentGame == playShareData.GAME_FISH_MONEY_TREE || shareData.play_currentGame == playShareData.GAME_FISH_MONEY_TREE+100)
        {
            // In this game, IDs 25 to 34 are same-class kills, 20 kills within 5 and 21 within 15.
            if (ID > 24 && ID < 35)
            {
                play.killSameFish(classs, gameObject.transform.position, bulletValue);
                playKillSameFish(tPlay, power);
            }
            else if (ID == 20)
            {
                play.killRangeFish(fishPoint, 5,bulletValue);
                playKillSameFish(tPlay, power);

            }
            else if (ID == 21)
            {
                play.killRangeFish(fishPoint, 15,bulletValue);
                playKillSameFish(tPlay, power);
            }
            else
            {
                bulletKillFish(play);
                StartCoroutine(showDieFishDelayKill(m_dieTime));
                play.showPlayKillFishResult(ID, power, gameObject.transform.position, classs, power / bulletValue);
            }
        }
        else if (shareData.play_currentGame == playShareData.GAME_FISH_NMW || shareData.play_currentGame == playShareData.GAME_FISH_NMW + 100)
        {
            // In this game, IDs 26 to 31 are same-class kills and 22 kills within 15.
            if (ID > 25 && ID < 32)
            {
                play.killSameFish(classs, gameObject.transform.position, bulletValue);
                playKillSameFish(tPlay, power);
            }
            else if (ID == 22)
            {
                play.killRangeFish(fishPoint, 15, bulletValue);
                playKillSameFish(tPlay, power);
            }
            else
            {
                bulletKillFish(play);
                StartCoroutine(showDieFishDelayKill(m_dieTime));
                play.showPlayKillFishResult(ID, power, gameObject.transform.position, classs, power / bulletValue);
            }
        }
    }

    public void playKillSameFish(player tPlay,int power)
    {
        bulletKillFish(tPlay);
        StartCoroutine(showDieFishDelayKill(m_dieTime));
        // Reports the full power as the last argument, where a single kill reports power divided
        // by the bullet value.
        tPlay.showPlayKillFishResult(ID, power, gameObject.transform.position, classs, power);
    }

    /// <summary>
    /// After waiting the given seconds (m_dieTime, 0.5 by default), puts the body to sleep and
    /// marks the fish unused. The coroutine runs on this component, so disabling the object stops
    /// it.
    /// </summary>
    IEnumerator showDieFishDelayKill(float times)
    {
        yield return new WaitForSeconds(times);

        gameObject.rigidbody2D.Sleep();
        m_use = false;
    }


    /// <summary>
    /// Default shake: 1 second, 20 offsets per second, at most 0.005 of the screen.
    /// </summary>
    public void playShake()
    {
        isshakeCamera = true;
        shakeTime = 1f;

        fps = 20.0f;

        frameTime = 0.03f;

        shakeDelta = 0.005f;
    }

    public void playShake(float skTime, float fpss, float fmTime, float skDelta)
    {
        isshakeCamera = true;
        shakeTime = skTime;

        fps = fpss;

        frameTime = fmTime;

        shakeDelta = skDelta;
    }

    private void judgeFishDie(player play, bullet bulletCode)
    {
        // fishCount counts this fish plus every other fish of the same class, so 3 others give 4. A
        // classs of -1 means the fish has no class and counts as 1.
        int fishCount = 1;
        if (classs > -1)
        {
            fishCount = play.getSameFishCount(classs) + 1;
        }

        // The bullet power must lie from 1 to play_betMax; otherwise the hit is only logged and no
        // kill happens.
        if (bulletCode.m_power <= 0 || bulletCode.m_power > shareData.play_betMax)
        {
            Debug.LogError("玩家炮值超出范围");
            return;
        }
        if(!playShareData.DEBUG_GAME)
        {
            //玩家自己才产生消息
            if (play.m_id == playShareData.getInstance().play_currentSeat - 1)
            {
                //发送网络杀鱼消息
                NetBitStream stream = new NetBitStream();
                // The fields are written in a fixed order: 25, game, table, seat, fish ID, netId,
                // power, fishCount, then engine flag 1 or 0.
                stream.WriteInt(25);
                stream.WriteInt(playShareData.getInstance().play_currentGame);
                stream.WriteInt(playShareData.getInstance().play_currentTable);
                stream.WriteInt(playShareData.getInstance().play_currentSeat);
                stream.WriteInt(ID);
                stream.WriteInt(netId);
                stream.WriteInt(bulletCode.m_power);
                stream.WriteInt(fishCount);
                if (play.m_engineFlag)
                {
                    stream.WriteInt(1);
                }
                else
                {
                    stream.WriteInt(0);
                }
                // The header is encoded after every field is written and before the stream is
                // sent.
                stream.EncodeHeader();
                cclient._chatMgr.Send(stream);
            }
        }
        else
        {
           // Random.Range with integers excludes 3, so 0 comes up about one time in three.
           if( UnityEngine.Random.Range(0,3)==0)
           {
               playKillFish(play,bulletCode.m_power * minOdds,bulletCode.m_power);
           }
        }
    }


}
