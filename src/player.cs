/*
 * Runs one seat's cannon in a fish-shooting game: it keeps four pools of bullet objects, fires
 * them from the barrel with a velocity taken from the barrel angle, and aims the barrel either by
 * key steps or by following a locked fish. It also works out area kills (same type, bomb radius,
 * ray, rectangle and chained flash) by scanning the fish manager's pool list and its group lists.
 * It plays the reward effects: coins, gold bars, win numbers, a laser-cannon pickup and a queue of
 * big-win banners. Lock, unlock and special-cannon events are written to a NetBitStream and sent
 * through the chat client unless playShareData.DEBUG_GAME is set. Awake finds the cameras and
 * OnEnable builds the pools and child lookups. init must then supply the shared data, fish
 * manager, seat id, tower angle and client, because firing, locking and the kill scans read
 * shareData, fManager and cclient.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using FISH;
using UnityNetwork;

public class player : MonoBehaviour
{

	/// <summary>
	/// OnGUI draws its error label only while the loaded scene has exactly this name.
	/// </summary>
	private string FISH_GAME = "fishGame";

	/// <summary>
	/// Used as an upper bound on fish ID in getLightFlash and in the pool-list check of
	/// killRangeFish, and to pick the coin-count branch in showPlayKillFishResult.
	/// </summary>
	public const int MAX_WIN_LIGHT = 15;//闪电
	/// <summary>
	/// showPlayKillFishResult plays the die sound when Random.Range(0, 30) returns 0, so about once
	/// in 30 kills.
	/// </summary>
	public const int MAX_WIN_NUM = 30;//炸弹闪电
	/// <summary>
	/// Serves as the size of each bullet pool, the cap on bulletCount, the starting bet, the count
	/// passed to getBigLiveFish, and the ID floor in getCircleBigFish.
	/// </summary>
	public const int MAX_BULLET = 10;

	public const int MAX_GOLD_COIN = 0; //黄铜
	public const int MAX_SILVER_COIN = 60;//白银
	public const int MAX_GOLD_BAR = 5; //黄金

	/// <summary>
	/// OnGUI reuses this value as the error label's font size.
	/// </summary>
	public const int MAX_LIGHT_LOCK = 20;
	public const int MAX_FISHNET_TYPE = 6;
	/// <summary>
	/// Number of cannon children ("cannon1" to "cannon4") and the size of m_cannon and an_cannon;
	/// mCurrentCannon must stay in 0..3 to index them.
	/// </summary>
	public const int MAX_CANNON_TYPE = 4;

    [HideInInspector]
    public float SCREEN_WIDTH = 7.5f;
    [HideInInspector]
    public float SCREEN_HEIGHT = 4.8f;

    /// <summary>
    /// Speed magnitude for a fired bullet's rigidbody velocity; it is also copied into each
    /// bullet's script.
    /// </summary>
    public float m_bulletSpeed = 10.0f;
    private fishMain fMain;
    private ChatClient cclient;
    private playShareData shareData;//数据

    private Camera mainCamera;
    private Camera uiCam;

    public CoinCylinderArrayCtrl coinCtrl;
    /// <summary>
    /// Set by setGoldBarContrl and passed to the gold bar cylinder on every addGoldBar call.
    /// </summary>
    private int iMax_power;

    /// <summary>
    /// Zero-based seat index. It selects the coin cylinder, score background sprite, lock marker
    /// sprite and "showName" label, and sendPlayLockFish compares it with the one-based
    /// play_currentSeat minus 1.
    /// </summary>
    public int m_id;
    /// <summary>
    /// Seat position captured in init; it is where coins fly to, where the lock line and laser icon
    /// end, and where the kill ray starts.
    /// </summary>
    public Vector3 m_playPos;
    public int m_iType;
    /// <summary>
    /// Current bet shown by nu_bet; getEngineFire compares it with its threshold to pick the larger
    /// cannon.
    /// </summary>
    public int m_iBet;
    public int m_iBetChange ;
    public int m_iBetMax;
    public int m_iWin;
    public UILabel m_playNames;
    public int m_playBetAll;
    public int m_playWinAll;
    public GameObject m_playAddCannon;
    public GameObject m_playDecCannon;

    /// <summary>
    /// Set to 1 by showErr; OnGUI shows the error label while it is above zero, and nothing here
    /// resets it.
    /// </summary>
    private int m_err;
    private int m_playErrId;
    private int m_fishErrID; 

    private int m_errId;
    private int m_errScore;

    /// <summary>
    /// Added to the barrel's z angle so the velocity follows the barrel's up axis. At barrel angle
    /// 0 the direction is 90 degrees, cos 0 and sin 1, so the bullet moves straight up the screen.
    /// </summary>
    private float BULLET_ADD_ANGLE = 90;
    /// <summary>
    /// Added to m_bulletSpeed for bullets fired while auto-lock is on.
    /// </summary>
    private float m_AddSpeed;
    /// <summary>
    /// Seat rotation given to init; the four values 0, 90, 180 and 270 set the effect positions,
    /// and manual aiming is clamped to this angle ±90.
    /// </summary>
    private float m_towerAngle;
    public float m_cannonAangle;
    /// <summary>
    /// Time of the last accepted shot; local shots closer than m_deltaFireTime to it are rejected.
    /// </summary>
    private float m_lastFireTime;
    /// <summary>
    /// Minimum seconds between local shots: 0.2 in fast mode and 0.3 in slow mode
    /// (changeFastSlowButton).
    /// </summary>
    private float m_deltaFireTime = 0.2f;
    /// <summary>
    /// Distance of m_killFishPos from the seat; the direction depends on the tower angle chosen in
    /// init.
    /// </summary>
    private float killPosOffset = 0.66f;

	private GameObject[] m_cannon = new GameObject[MAX_CANNON_TYPE];
    private Animator[] an_cannon = new Animator[MAX_CANNON_TYPE];
	private float m_getEngineSpeed;
    /// <summary>
    /// Flight time in seconds of each coin in showCoin.
    /// </summary>
    private float m_coinSpeed;
    /// <summary>
    /// Degrees the barrel turns per onKeyLeftRight step.
    /// </summary>
    private float m_cannonAngleOffset;

    //最低锁鱼的小鱼ID
    private int m_minLockFish = 8;

    [HideInInspector]
    public bool m_bPlayNetLock;
    /// <summary>
    /// Network id of the fish last requested through getLockFish; asking again for the same id
    /// releases the lock instead.
    /// </summary>
    public int m_bPlayNetLockId ;
    [HideInInspector]
    public bool m_bPlayLock;
    [HideInInspector]
    public bool m_bAutoLock ;
    [HideInInspector]
    public bool m_bAutoFire;
    [HideInInspector]
    public GameObject mc_autoFire;
    [HideInInspector]
    public GameObject mc_autoLock;

    /// <summary>
    /// Point beside the seat that showWinNumEnd flies a win number to; set per tower angle in init.
    /// </summary>
    public Vector3 m_killFishPos;

    private int delayScore;

    private float m_showWinNumScale;

    [HideInInspector]
    public bool playGirlFishCannotFire;
    private playWinNumFac playWinFac;
    private playFishNetFac playFishNet;
    private fishManager fManager;

    private GameObject mc_power;
    private showNum nu_power;
    /// <summary>
    /// Digit sprites for the power display; init hands them to showNum.
    /// </summary>
    public Sprite[] sp_power = new Sprite[10];

    private GameObject mc_bet;
    private showNum nu_bet;
    /// <summary>
    /// Digit sprites for the bet display; waitTimeToFireJiGuang also uses entries 9 down to 0 as
    /// its countdown digits, so all ten must be set.
    /// </summary>
    public Sprite[] sp_bet = new Sprite[10];

    private GameObject mc_id;
    private showNum nu_id;
    public Sprite[] sp_id = new Sprite[10];
    public GameObject mc_cannon;

    private Transform mFirePos;
    [HideInInspector]
    public int mCurrentCannon;
    private int mCurrentCannonTemp;
    private SpriteRenderer scoreBackColor;
    public Sprite[] scoreBackPicture;

    public Transform fishAllBullet;
    public GameObject bulletObj2;
    /// <summary>
    /// Each bullet pool is indexed by slot, and fire picks the pool whose order matches
    /// mCurrentCannon: 0 uses mc_bullet2, 1 mc_bullet3, 2 mc_bullet2_SP and 3 mc_bullet3_SP.
    /// </summary>
    private GameObject[] mc_bullet2;
    public GameObject bulletObj3;
    private GameObject[] mc_bullet3;
    public GameObject bulletObj2_SP;
    private GameObject[] mc_bullet2_SP;
    public GameObject bulletObj3_SP;
    private GameObject[] mc_bullet3_SP;
    private string [] allBulletName = new string[]{"bullet2","bullet3","bullet2_sp","bullet3_sp"};

    /// <summary>
    /// Bullets in flight for this seat. fire raises it, reduceBullet lowers it, it never exceeds
    /// MAX_BULLET, and OnDisable sets it back to 0.
    /// </summary>
    public int bulletCount;

    public GameObject mc_winNum;
    public Sprite[] sp_win = new Sprite[10];
    private ArrayList m_winNum;
    private ArrayList nu_winNum;

    /// <summary>
    /// Current lock target. loopLockFish sets it, and the lock code clears it when the fish leaves
    /// the viewport or its collider is disabled.
    /// </summary>
    public fish m_fishLocked;
    private fish m_fishLockedTemp;
    /// <summary>
    /// Length of the lock line sprite at scale 1: its y divides the seat-to-fish distance, so with
    /// y = 1 a fish 4 units away gives a y scale of 4.
    /// </summary>
    public Vector3 m_lockFishSize = new Vector3(1.0f, 1.0f, 1.0f);
    //锁住鱼的位置
    private Vector3 m_lockFishPos;
    private GameObject mc_lockLine;
    private GameObject mc_lockPicId;
    private SpriteRenderer sr_lockPicId;
    public Sprite[] sp_fishLock = new Sprite[10];
    /// <summary>
    /// Net id of the fish in the last lock message sent. A repeated lock for the same id is not
    /// resent, and it goes back to 0 when an unlock is sent.
    /// </summary>
    private int m_playLockFishId ;

    /// <summary>
    /// Four corner children "killRange0" to "killRange3" under the barrel; they turn with it, so
    /// the kill rectangle follows the aim.
    /// </summary>
    private Transform[] killRectPos = new Transform[4];
    /// <summary>
    /// Reused buffer of the four corners as Vector2, refilled on each killRectFish call.
    /// </summary>
    private ArrayList killRectArray = new ArrayList();

    private GameObject m_warningMessage;
    private SpriteRenderer sr_warning;
    public Sprite[] sp_warningMessage;

    [HideInInspector]
    public GameObject m_explodeMessage;

    private GameObject mc_engineFlag;
    private Vector3[] enginePath = new Vector3[2];
    private Vector3 m_enginePosFrom;
    private Vector3 m_enginePosTo;

    public bool m_engineFlag;
    private float f_engineTime;

    private GameObject mc_getJiGuang;
    private SpriteRenderer sr_jiGuangTime;
    private GameObject mc_jiGuangTime;

    /// <summary>
    /// True from a laser pickup until its score is credited; onKeyLeftRight ignores aiming while
    /// this is true and bPlayJiGuang is still false.
    /// </summary>
    public bool bJiGuangFire;
    /// <summary>
    /// Fish id of the pending laser reward; -1 when none is pending.
    /// </summary>
    private int m_jiGuangId = -1 ;
    private Vector3[] jiGuangPaoPath = new Vector3[2];
    /// <summary>
    /// Becomes true once the laser icon has reached the seat and cannon 3 is shown.
    /// </summary>
    public bool bPlayJiGuang;
    private GameObject mc_jiGuangParticle;
    private int m_jiGuanScore;

    /// <summary>
    /// Target point for showWinNumRotate, set in init 0.5 units back from the big-win end point
    /// toward the seat.
    /// </summary>
    private Vector3 lightLockTo;

    private int rotateWinScore;

    private showNum nu_bigWin = new showNum();
    public Sprite[] sp_bigWin = new Sprite[10];

    private Vector3 m_fishLightSize;
    private int showLightScore;

    /// <summary>
    /// Entries of score and remaining time queued by playKillFishDelayWin and
    /// playKillFishWinDelayAdd; addScoreToServer works through them every 0.1 s.
    /// </summary>
    private ArrayList timeAddScores;//为了魔球的延时加分

    private GameObject m_BigWinModle;
    private GameObject m_bigWinNum;
    private Vector3[] bigWinPath = new Vector3[2];
    private Vector3 bigWinPathFrom;
    private Vector3 bigWinPathTo;
    public float bigWinDelt_x = 2.7f;
    public float bigWinDelt_y = 2.1f;
     
    /// <summary>
    /// Queue of big-win banners waiting to play; showBigWinModle holds it to 5 entries, and the
    /// front entry is the one on screen.
    /// </summary>
    private ArrayList timeShowHighScores;//有大分飘动的时候，需要延时显示
    /// <summary>
    /// True while a banner is running, so Update starts the next one only after deltBigWinModle
    /// clears it.
    /// </summary>
    private bool canShowHightScore;

    public int fireTimes ;

    private int delayAddScore;
    private int delayId = -1;
    private int delayAddId = -1;
    /// <summary>
    /// Shared list that getLightFlash rebuilds on each call.
    /// </summary>
    private ArrayList currentFish = new ArrayList();

    enum CANNON
    {
        CANNON_FIRE_Two_NORMAL = 1,
        CANNON_FIRE_Three_NORMAL,
        CANNON_FIRE_Two_SPECIAL,
        CANNON_FIRE_Three_SPECIAL
    };

    /// <summary>
    /// Sets defaults and finds the two cameras by tag. Unity runs Awake before the first OnEnable,
    /// so the score queues exist before Update or the repeating invoke read them.
    /// </summary>
    void Awake()
    {
        timeShowHighScores = new ArrayList();
        // The first call comes 0.1 s later, so timeAddScores, created on the next line, is ready
        // in time.
        InvokeRepeating("addScoreToServer", 0.1f, 0.1f);
        timeAddScores = new ArrayList();

        m_getEngineSpeed = 15;
        m_coinSpeed = 2.3f;
        m_cannonAngleOffset = 3.0f;

        m_showWinNumScale = 1.5f;

        m_id = 0;
        m_iType = 0;
        m_iBet = MAX_BULLET;
        m_iBetChange = MAX_BULLET;
        m_iBetMax = 1000;

        m_err = 0;
        m_bPlayLock = false;

        mCurrentCannon = 0;
        mCurrentCannonTemp = 0;
        
        bulletCount = 0;

        bJiGuangFire = false;

        m_bAutoFire = false;
        m_bAutoLock = false;

        mainCamera = GameObject.FindWithTag ("MainCamera").camera;
		uiCam = GameObject.FindWithTag ("uiCamera").GetComponent<Camera>();
        // The net and win-number factories are components on the main camera; showFishNet and
        // showPlayKillFishResult look them up again if they are still null.
        if (mainCamera != null)
        {
            playFishNet = mainCamera.GetComponent<playFishNetFac>();
            playWinFac = mainCamera.GetComponent<playWinNumFac>();
        }
    }

    /// <summary>
    /// Builds MAX_BULLET inactive copies of each of the four bullet prefabs under fishAllBullet,
    /// then finds this seat's child objects by name. OnDisable destroys the pools, so every
    /// re-enable builds fresh ones. Each FindChild path must exist, because calling .gameObject on
    /// a missing child throws.
    /// </summary>
    void OnEnable()
    {
        if(null == fMain)
        {
            fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
        }

        delayScore = 0;
        playGirlFishCannotFire = false;

        if (fishAllBullet == null)
        {
            fishAllBullet = GameObject.FindGameObjectWithTag("fishAllBullet").transform;
        }

        mc_bullet2 = new GameObject[MAX_BULLET];
        for ( int i=0; i<MAX_BULLET; i++)
        {
            // Copies start inactive. fire claims the first inactive copy, so being active marks a
            // bullet as in flight.
            mc_bullet2[i] = Object.Instantiate(bulletObj2)as GameObject;
            if (fishAllBullet != null)
            {
                mc_bullet2[i].transform.parent = fishAllBullet;
            }
            mc_bullet2[i].SetActive(false);
        }
        mc_bullet3 = new GameObject[MAX_BULLET];
        for (int i = 0; i < MAX_BULLET; i++)
        {
            mc_bullet3[i] = Object.Instantiate(bulletObj3) as GameObject;
            if (fishAllBullet != null)
            {
                mc_bullet3[i].transform.parent = fishAllBullet;
            }
            mc_bullet3[i].SetActive(false);
        }
        mc_bullet2_SP = new GameObject[MAX_BULLET];
        for (int i = 0; i < MAX_BULLET; i++)
        {
            mc_bullet2_SP[i] = Object.Instantiate(bulletObj2_SP) as GameObject;
            if (fishAllBullet != null)
            {
                mc_bullet2_SP[i].transform.parent = fishAllBullet;
            }
            mc_bullet2_SP[i].SetActive(false);
        }
        mc_bullet3_SP = new GameObject[MAX_BULLET];
        for (int i = 0; i < MAX_BULLET; i++)
        {
            mc_bullet3_SP[i]= Object.Instantiate(bulletObj3_SP) as GameObject;
            if (fishAllBullet != null)
            {
                mc_bullet3_SP[i].transform.parent = fishAllBullet;
            }
            mc_bullet3_SP[i].SetActive(false);
        }

        mc_cannon = gameObject.transform.FindChild("cannon").gameObject;

		mFirePos = mc_cannon.transform.FindChild("firePos").gameObject.transform;
		mc_lockLine = mc_cannon.transform.FindChild("lockLine").gameObject;
		mc_lockLine.SetActive (false);

        mc_autoFire = gameObject.transform.FindChild("auto_fire").gameObject;
        mc_autoFire.SetActive(false);

        mc_autoLock = gameObject.transform.FindChild("auto_lock").gameObject;
        mc_autoLock.SetActive(false);

        string name;

        for(int i=0; i<4; i++)
        {
            name = "killRange" + i;
            killRectPos[i] = mc_cannon.transform.FindChild(name).gameObject.transform;
        }

        for(int i=0; i<MAX_CANNON_TYPE; i++)
        {

            name = "cannon" + (i + 1);
            m_cannon[i] = mc_cannon.transform.FindChild(name).gameObject;
            an_cannon[i] = m_cannon[i].GetComponent<Animator> ();
            m_cannon[i].SetActive(false);
        }

        // Only the cannon at mCurrentCannon is left visible; it is 0 after Awake.
        m_cannon[mCurrentCannon].SetActive(true);

        nu_bet = new showNum();
        mc_bet = gameObject.transform.FindChild("playBet").gameObject;
        nu_bet.init(mc_bet, sp_bet, false);
        // Shows the starting bet, MAX_BULLET (10), until init calls updateBullet with the table
        // minimum.
        nu_bet.showCenter(m_iBet);

        nu_power = new showNum();
        mc_power = gameObject.transform.FindChild("playPower").gameObject;
        nu_power.init(mc_power, sp_power, false);
        nu_power.show(0);

        nu_id = new showNum();
        mc_id = gameObject.transform.FindChild("playId").gameObject;
        nu_id.init(mc_id, sp_id, false);
        // The id display shows the bet value until init replaces it with the seat number id + 1.
        nu_id.showCenter(m_iBet);

        m_bAutoFire = false;

        mc_engineFlag = gameObject.transform.FindChild("engineFlag").gameObject;
        // The flag's placed position is kept as the end point for moveEngineFire before the flag
        // is hidden; init reads it again.
        m_enginePosTo = mc_engineFlag.transform.position;
        mc_engineFlag.SetActive(false);

        m_BigWinModle = gameObject.transform.FindChild("bigWin").gameObject; 
        for (int i = 0; i < 4; i++)
        {
            m_bigWinNum = m_BigWinModle.transform.FindChild("bigWinNum").gameObject;
            GameObject bigWinNum = m_BigWinModle.transform.FindChild("bigWinNum").gameObject ;
            nu_bigWin = new showNum(bigWinNum, sp_bigWin, false);
            nu_bigWin.show(999);
        }
        m_BigWinModle.SetActive(false);

        m_explodeMessage = gameObject.transform.FindChild("explode").gameObject;
        m_explodeMessage.SetActive(false);

        mc_lockPicId = gameObject.transform.FindChild("lockId").gameObject ;
        sr_lockPicId = mc_lockPicId.GetComponent<SpriteRenderer>() ;
        mc_lockPicId.SetActive(false);

        GameObject background = gameObject.transform.FindChild("playBackground").gameObject;
        scoreBackColor = background.transform.FindChild("playScoreBack").GetComponent<SpriteRenderer>();

        mc_getJiGuang = gameObject.transform.FindChild("getJiGuang").gameObject;
        mc_getJiGuang.SetActive(false);
        mc_jiGuangTime = gameObject.transform.FindChild("jiGuangTime").gameObject;
        sr_jiGuangTime = mc_jiGuangTime.GetComponent<SpriteRenderer>();
        mc_jiGuangTime.SetActive(false);
        mc_jiGuangParticle = mc_cannon.transform.FindChild("jiGuangParticle").gameObject;
        mc_jiGuangParticle.SetActive(false);
        m_warningMessage = gameObject.transform.FindChild("warning").gameObject;
        sr_warning = m_warningMessage.GetComponent<SpriteRenderer>();
        m_warningMessage.SetActive(false);

    }

    /// <summary>
    /// Destroys all 40 pooled bullets and resets the count, then unloads unused assets and forces a
    /// garbage collection.
    /// </summary>
    void OnDisable()
    {
        for (int i=0; i< MAX_BULLET; i++)
        {
            Destroy(mc_bullet2[i]);
            Destroy(mc_bullet3[i]);
            Destroy(mc_bullet2_SP[i]);
            Destroy(mc_bullet3_SP[i]);
        }
        bulletCount = 0;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Draws the last error reported through showErr, and only while the fishGame scene is loaded.
    /// </summary>
    void OnGUI()
    {
        if(Application.loadedLevelName != FISH_GAME)
        {
            return;
        }

        if (m_err > 0)
        {
            GUI.skin.label.normal.textColor = Color.red;
            GUI.skin.label.fontSize = MAX_LIGHT_LOCK;
            string text = m_playErrId + "号玩家 打死鱼" + m_fishErrID + "出错 错误id" + m_errId
                            + "分数" + m_errScore;
            GUI.Label(new Rect(30.0f, 130.0f, 300.0f, 200.0f), text);
        }

    }

    IEnumerator delayGetLockFish(float times)
    {
        yield return new WaitForSeconds(times);
    }

    /// <summary>
    /// Starts the front big-win banner when one is queued and none is running. It also refreshes
    /// the auto-lock each frame so the barrel follows the moving fish.
    /// </summary>
    void Update()
    {
        if (timeShowHighScores.Count > 0 && false == canShowHightScore)
        {
            canShowHightScore = true;
            playShowHighScore();
        }

        if (m_bPlayLock)
        {
            invokeLockFish();
        }
    }

    /// <summary>
    /// Must be called before addGoldBar, which reads coinCtrl and iMax_power.
    /// </summary>
    public void setGoldBarContrl(CoinCylinderArrayCtrl coinCtrls,int maxPower)
    {
        coinCtrl = coinCtrls;
        iMax_power = maxPower;
    }
    /// <summary>
    /// Uses the seat index to pick this seat's cylinder out of the shared array.
    /// </summary>
    public void addGoldBar(int score,int odds)
    {
        coinCtrl.coinCylinderScriptArray[m_id].StartShowOneCylinder(score, iMax_power,odds);
    }

    /// <summary>
    /// Places this seat's name label over a world point. The point goes through the main camera's
    /// viewport and then out of the UI camera, so a point at viewport (0.5, 0.1) lands at the same
    /// screen spot on the UI layer. The text stays empty until setName.
    /// </summary>
    public void initName(Transform namepos)
    {
        if (null == uiCam)
        {
            uiCam = GameObject.FindWithTag("uiCamera").GetComponent<Camera>();
        }
        GameObject nameObject = uiCam.transform.parent.FindChild("showName" + m_id).gameObject;;
        if (null == mainCamera)
        {
            mainCamera = GameObject.FindWithTag("MainCamera").camera;
        }
        Vector3 position = mainCamera.WorldToViewportPoint(namepos.position);
        position = uiCam.ViewportToWorldPoint(position);

        nameObject.transform.position = new Vector3(position.x, position.y, 0.0f );
        m_playNames = nameObject.transform.GetComponent<UILabel> ();
        m_playNames.text = string.Empty;
    }

    public void setName (string names)
    {
        m_playNames.text = names;
    }

    public void showPowerButton()
    {
    }
	/// <summary>
	/// Binds the seat to its shared data, manager, id and client, and sets up all positions that
	/// depend on the tower angle. For a seat at (0, -4) with angle 0, the banner runs from (0,
	/// -6.4) to (0, -2.2), lightLockTo is (0, -2.7) and m_killFishPos is (-0.66, -4). Any angle
	/// other than the four listed leaves these at their defaults.
	/// </summary>
	public void init(playShareData shareData, fishManager manager, int id, float angle, ChatClient client)
	{
        cclient = client;
        this.shareData = shareData;
        fManager = manager;

        m_id = id;

        nu_id.showCenter(id + 1);
		scoreBackColor.sprite = scoreBackPicture[id];
        m_engineFlag = false;

        m_playPos = gameObject.transform.position;
		m_towerAngle = angle;
		m_cannonAangle = m_towerAngle;
        // updateBullet also plays the score sound, so init makes a sound.
        updateBullet(shareData.play_betMin);
        updatePower(shareData.game_show_score);

        sr_lockPicId.sprite = sp_fishLock[id];

        if (angle == 0.0f)
        {
            bigWinPathFrom = new Vector3(m_playPos.x, m_playPos.y - bigWinDelt_y - 0.3f, 0.0f);
            bigWinPathTo = new Vector3(m_playPos.x, m_playPos.y + bigWinDelt_y - 0.3f, 0.0f);

            lightLockTo = new Vector3(bigWinPathTo.x, bigWinPathTo.y - 0.5f, 0.0f);
            m_killFishPos = new Vector3(m_playPos.x - killPosOffset, m_playPos.y, 0.0f);
        }
        else if (angle == 90.0f)
        {
            bigWinPathFrom = new Vector3(m_playPos.x + bigWinDelt_y + 0.3f, m_playPos.y, 0.0f);
            bigWinPathTo = new Vector3(m_playPos.x - bigWinDelt_y + 0.3f, m_playPos.y, 0.0f);

            lightLockTo = new Vector3(bigWinPathTo.x  + 0.5f, bigWinPathTo.y, 0.0f);
            m_killFishPos = new Vector3(m_playPos.x, m_playPos.y - killPosOffset, 0.0f);
        }
        else if (angle == 180.0f)
        {
            bigWinPathFrom = new Vector3(m_playPos.x, m_playPos.y + bigWinDelt_y + 0.3f, 0.0f);
            bigWinPathTo = new Vector3(m_playPos.x, m_playPos.y - bigWinDelt_y + 0.3f, 0.0f);

            lightLockTo = new Vector3(bigWinPathTo.x, bigWinPathTo.y + 0.5f, 0.0f);
            m_killFishPos = new Vector3(m_playPos.x + killPosOffset, m_playPos.y, 0.0f);
        }
        else if (angle == 270.0f)
        {
            bigWinPathFrom = new Vector3(m_playPos.x - bigWinDelt_y - 0.3f, m_playPos.y, 0.0f);
            bigWinPathTo = new Vector3(m_playPos.x + bigWinDelt_y - 0.3f, m_playPos.y, 0.0f);

            lightLockTo = new Vector3(bigWinPathTo.x - 0.5f, bigWinPathTo.y, 0.0f);
            m_killFishPos = new Vector3(m_playPos.x, m_playPos.y + killPosOffset, 0.0f);
        }

        m_enginePosTo = mc_engineFlag.transform.position;
	}

	public void changeFastSlowButton( bool fastSlowButton)
	{
		if (fastSlowButton == true) 
		{
			m_deltaFireTime = 0.2f;
		}
		else
		{
			m_deltaFireTime = 0.3f;
		}
	}
	/// <summary>
	/// Shows only the requested cannon. The previous cannon is stored for a later return only when
	/// the type actually changes, so a repeat call keeps the earlier one. The sound plays either
	/// way, an inactive seat ignores the call, and type must be 0..3.
	/// </summary>
	public void changeCannon(int type)
	{   
		if (false == gameObject.activeSelf)
		{
			return;
		}

		if (mCurrentCannon != type)
		{   
			mCurrentCannonTemp = mCurrentCannon;
			mCurrentCannon = type;

			for (int i=0; i<MAX_CANNON_TYPE; ++i)
				m_cannon[i].SetActive(false);

            m_cannon[mCurrentCannon].SetActive(true);
		}

		MusicMngr.GetSingleton().play_changeCannon();
	}

	/// <summary>
	/// Lowers the in-flight count; a call at zero only logs an error, so the count never goes
	/// negative.
	/// </summary>
	public void reduceBullet()
	{
		if (bulletCount > 0)
		{
			bulletCount--;
		}
		else
		{
			Debug.LogError ("error reduceBullet");
		}
    }

	IEnumerator dispJiGuangFire(float times)
	{
		yield return new WaitForSeconds (times);
		addJiGuangScoreToPlay (m_jiGuangId, m_jiGuanScore);
	}

    /// <summary>
    /// Stops the laser countdown, then, only if a laser reward is pending, queues its score for 6.5
    /// s later, clears the pending id and score, and switches back to the cannon used before.
    /// Stopping by name works because the countdown was started by name.
    /// </summary>
    public void addJiGuangScoreToPlay(int id , int socre)
    {
        StopCoroutine("waitTimeToFireJiGuang");
        StopCoroutine("dispJiGuangFire");
        if (bJiGuangFire == true)
        {
            Debug.Log(m_id + "号玩家得分----m_jiGuanScore------->" + socre);
			playKillFishWinDelayAdd(id, socre, 6.5f);
            m_jiGuangId = -1;
            m_jiGuanScore = 0;
            changeCannon(mCurrentCannonTemp);
            bJiGuangFire = false ;
        }

    }

    private void outEngineFire()
    {
        changeCannon(mCurrentCannonTemp);
        sendEngineFire();

        mc_engineFlag.SetActive(false);
        fireTimes = 0;
    }

    /// <summary>
    /// Picks a cannon from the mode and bet. With type 0 the flag is shown and a bet of at least
    /// changeCannonScore1 gives cannon 3, less gives 2; with any other type the flag is hidden and
    /// the choice is 1 or 0. For example, type 0 with bet 100 and threshold 50 gives cannon 3. The
    /// flag flight starts from the world origin and calls changeEngineFire when it finishes.
    /// </summary>
    public void getEngineFire(int type ,int changeCannonScore1)
    {
        int cannonType = 0;
        moveEngineFire(new Vector3(0.0f, 0.0f, 0.0f));
        fireTimes = 0 ;
        if (type == 0)
        {
            m_engineFlag = true;
            mc_engineFlag.SetActive(true);
            if (m_iBet >= changeCannonScore1)
            {
                cannonType = 3;
            }
            else
            {
                cannonType = 2;
            }
        }
        else
        {

            m_engineFlag = false;
            mc_engineFlag.SetActive(false);
            if (m_iBet >= changeCannonScore1)
            {
                cannonType = 1;
            }
            else
            {
                cannonType = 0;
            }

        }
        changeCannon( cannonType);
        f_engineTime = Time.time;
    }

    /// <summary>
    /// Sends message id, game, table, seat and current cannon index in that order; in debug mode
    /// nothing is sent.
    /// </summary>
    public void sendEngineFire()
    {
        
        if (shareData == null)
        {
            shareData = playShareData.getInstance();
        }
        if(!playShareData.DEBUG_GAME)
        {
            NetBitStream outData = new NetBitStream();
            
            outData.WriteInt((int)MessageIdentifiers.ID.ID_GET_SEND_ENGINE_FIRE);
            outData.WriteInt(shareData.play_currentGame);
            outData.WriteInt(shareData.play_currentTable);
            outData.WriteInt(shareData.play_currentSeat);
			outData.WriteInt(mCurrentCannon );
            outData.EncodeHeader();

            Debug.Log(shareData.play_ID + "号玩家 获得离子炮：" + mCurrentCannon+"获得的玩家"+shareData.play_currentSeat);
            cclient._chatMgr.Send(outData);
        }
    }

	/// <summary>
	/// Launches one bullet and returns true, or returns false. Checks run in order: inactive seat,
	/// rate limit for local shots only (network shots skip it), then the shot time is recorded,
	/// then a value of zero or less turns off auto fire, then a value above the table maximum is
	/// refused, then a free pool slot is looked for.
	/// </summary>
	public bool fire(float curTime, int fireValue, bool net)
	{
		if (false == gameObject.activeSelf)
		{
			return false;
		}

		if (false == net)
		{
            if (curTime - m_lastFireTime < m_deltaFireTime)
            {
                return false;
            }
		}

        m_lastFireTime = curTime;

        // Unity reports eulerAngles.z in 0..360, so the angle used for direction is always in that
        // range here.
        m_cannonAangle = mc_cannon.transform.eulerAngles.z;

        if (fireValue <= 0)
        {
            m_bAutoFire = false;
            mc_autoFire.SetActive(false);
            return false;
        }

        if (fireValue > shareData.play_betMax)
        {
            return false;
        }

        // With MAX_BULLET shots already in flight, or every copy in the chosen pool active, no
        // bullet is fired and the method returns false.
        if (bulletCount < MAX_BULLET)
        {
            for (int i = 0; i < MAX_BULLET; i++)
            {
                if (mCurrentCannon == 0)
                {
                    if (mc_bullet2[i].activeSelf == false)
                    {
						m_cannon[mCurrentCannon].transform.GetChild(0).GetComponent<Animator>().SetTrigger("fire");
                        mc_bullet2[i].SetActive(true);
                        mc_bullet2[i].transform.position = mFirePos.position;
                        mc_bullet2[i].transform.eulerAngles = new Vector3(0, 0, m_cannonAangle);
                        mc_bullet2[i].rigidbody2D.gravityScale = 0.0f;
                        bullet scriptBul = mc_bullet2[i].GetComponent<bullet>();
                        scriptBul.m_playId = m_id;
                        scriptBul.m_power = fireValue;
                        scriptBul.m_iType = mCurrentCannon;
                        scriptBul.m_bulletSpeed = m_bulletSpeed;
                        scriptBul.play = this;
                        scriptBul.m_bEngine = 0;

                        if (m_bPlayLock)
                        {
                            // Velocity points at barrel angle + 90 degrees; for example, at 30
                            // degrees with speed 10 the direction is 120 degrees, giving about
                            // (-5, 8.66).
                            Vector2 move = new Vector2((m_bulletSpeed + m_AddSpeed) * Mathf.Cos(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)),
                                                            (m_bulletSpeed + m_AddSpeed) * Mathf.Sin(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)));
                            mc_bullet2[i].rigidbody2D.velocity = move;
                            scriptBul.m_bLockFish = true;
                        }
                        else
                        {
                            Vector2 move = new Vector2(m_bulletSpeed * Mathf.Cos(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)),
                                                            m_bulletSpeed * Mathf.Sin(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)));
                            mc_bullet2[i].rigidbody2D.velocity = move;
                            scriptBul.m_bLockFish = false;
                        }
                        bulletCount++;
                        an_cannon[mCurrentCannon].SetTrigger("fire");
                        MusicMngr.GetSingleton().play_fireCannon();
                        return true;
                    }
                }
                else if (mCurrentCannon == 1)
                {
                    if (mc_bullet3[i].activeSelf == false)
                    {
						m_cannon[mCurrentCannon].transform.GetChild(0).GetComponent<Animator>().SetTrigger("fire");
                        mc_bullet3[i].SetActive(true);
                        mc_bullet3[i].transform.position = mFirePos.position;
                        mc_bullet3[i].transform.eulerAngles = new Vector3(0, 0, m_cannonAangle);
                        mc_bullet3[i].rigidbody2D.gravityScale = 0.0f;
                        bullet scriptBul = mc_bullet3[i].GetComponent<bullet>();
                        scriptBul.m_playId = m_id;
                        scriptBul.m_power = fireValue;
                        scriptBul.m_iType = mCurrentCannon;
                        scriptBul.m_bulletSpeed = m_bulletSpeed;
                        scriptBul.play = this;
                        scriptBul.m_bEngine = 0;

                        if (m_bPlayLock)
                        {
                            Vector2 move = new Vector2((m_bulletSpeed + m_AddSpeed) * Mathf.Cos(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)),
                                                            (m_bulletSpeed + m_AddSpeed) * Mathf.Sin(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)));
                            mc_bullet3[i].rigidbody2D.velocity = move;
                            scriptBul.m_bLockFish = true;
                        }
                        else
                        {
                            Vector2 move = new Vector2(m_bulletSpeed * Mathf.Cos(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)),
                                                            m_bulletSpeed * Mathf.Sin(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)));
                            mc_bullet3[i].rigidbody2D.velocity = move;
                            scriptBul.m_bLockFish = false;
                        }
                        bulletCount++;
                        an_cannon[mCurrentCannon].SetTrigger("fire");
                        MusicMngr.GetSingleton().play_fireCannon();
                        return true;
                    }
                }
                else if (mCurrentCannon == 2)
                {
                    if (mc_bullet2_SP[i].activeSelf == false)
                    {
						m_cannon[mCurrentCannon].transform.GetChild(0).GetComponent<Animator>().SetTrigger("fire");
                        mc_bullet2_SP[i].SetActive(true);
                        mc_bullet2_SP[i].transform.position = mFirePos.position;
                        mc_bullet2_SP[i].transform.eulerAngles = new Vector3(0, 0, m_cannonAangle);
                        mc_bullet2_SP[i].rigidbody2D.gravityScale = 0.0f;
                        bullet scriptBul = mc_bullet2_SP[i].GetComponent<bullet>();
                        scriptBul.m_playId = m_id;
                        scriptBul.m_power = fireValue;
                        scriptBul.m_iType = mCurrentCannon;
                        scriptBul.m_bulletSpeed = m_bulletSpeed;
                        scriptBul.play = this;
                        scriptBul.m_bEngine = 0;

                        if (m_bPlayLock)
                        {
                            Vector2 move = new Vector2((m_bulletSpeed + m_AddSpeed) * Mathf.Cos(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)),
                                                            (m_bulletSpeed + m_AddSpeed) * Mathf.Sin(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)));
                            mc_bullet2_SP[i].rigidbody2D.velocity = move;
                            scriptBul.m_bLockFish = true;
                        }
                        else
                        {
                            Vector2 move = new Vector2(m_bulletSpeed * Mathf.Cos(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)),
                                                            m_bulletSpeed * Mathf.Sin(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)));
                            mc_bullet2_SP[i].rigidbody2D.velocity = move;
                            scriptBul.m_bLockFish = false;
                        }
                        bulletCount++;
                        an_cannon[mCurrentCannon].SetTrigger("fire");
                        MusicMngr.GetSingleton().play_fireCannon();
                        return true;
                    }
                }
                else if (mCurrentCannon == 3)
                {
                    if (mc_bullet3_SP[i].activeSelf == false)
                    {
						m_cannon[mCurrentCannon].transform.GetChild(0).GetComponent<Animator>().SetTrigger("fire");
                        mc_bullet3_SP[i].SetActive(true);
                        mc_bullet3_SP[i].transform.position = mFirePos.position;
                        mc_bullet3_SP[i].transform.eulerAngles = new Vector3(0, 0, m_cannonAangle);
                        mc_bullet3_SP[i].rigidbody2D.gravityScale = 0.0f;
                        bullet scriptBul = mc_bullet3_SP[i].GetComponent<bullet>();
                        scriptBul.m_playId = m_id;
                        scriptBul.m_power = fireValue;
                        scriptBul.m_iType = mCurrentCannon;
                        scriptBul.m_bulletSpeed = m_bulletSpeed;
                        scriptBul.play = this;
                        scriptBul.m_bEngine = 0;

                        if (m_bPlayLock)
                        {
                            Vector2 move = new Vector2((m_bulletSpeed + m_AddSpeed) * Mathf.Cos(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)),
                                                          (m_bulletSpeed + m_AddSpeed) * Mathf.Sin(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)));
                            mc_bullet3_SP[i].rigidbody2D.velocity = move;
                            scriptBul.m_bLockFish = true;
                        }
                        else
                        {
                            Vector2 move = new Vector2(m_bulletSpeed * Mathf.Cos(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)),
                                                            m_bulletSpeed * Mathf.Sin(((BULLET_ADD_ANGLE + m_cannonAangle) * Mathf.Deg2Rad)));
                            mc_bullet3_SP[i].rigidbody2D.velocity = move;
                            scriptBul.m_bLockFish = false;
                        }
                        bulletCount++;
                        an_cannon[mCurrentCannon].SetTrigger("fire");
                        MusicMngr.GetSingleton().play_fireCannon();
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A negative value shows 0 but leaves m_iBet unchanged.
    /// </summary>
    public void updateBullet(int value)
    {
        if (value < 0)
        {
            Debug.LogError("show bet error");
            nu_bet.showCenter(0);
        }
        else
        {
            m_iBet = value;
            nu_bet.showCenter(value);
            MusicMngr.GetSingleton().play_upScoreSound();
        }
        
    }

    /// <summary>
    /// nu_power is created in OnEnable, so calls made before that are ignored.
    /// </summary>
    public void updatePower(int power)
    {
        if (nu_power != null)
        {
            if (power < 0)
            {
                Debug.LogError("show Score error");
                nu_power.show(0);
            }
            else
            {
                nu_power.show(power);
            }
        }
    }

	/// <summary>
	/// Steps the barrel by 3 degrees: data 1 turns it up, data 0 turns it down, and any other value
	/// only reapplies the angle. It is clamped to the tower angle ±90, so with tower angle 90 a
	/// barrel at 178 stepped up ends at 180. Aiming is ignored while the seat is inactive, while
	/// auto-lock is on, or while a laser is pending but not yet in hand.
	/// </summary>
	public void onKeyLeftRight(int wp, int lp, int data)
	{
		if (false == gameObject.activeSelf)
		{
			return;
		}
		else if ( bJiGuangFire == true && bPlayJiGuang == false)
        {
            return;
        }

		if (m_bPlayLock)
		{
			return;
		}

		if (data == 1)
		{
			m_cannonAangle += m_cannonAngleOffset;
			if (m_cannonAangle >= 90.0f + m_towerAngle)
			{
				m_cannonAangle = 90.0f + m_towerAngle;
			}
		}
		else if (data == 0)
		{
			m_cannonAangle -= m_cannonAngleOffset;
			if (m_cannonAangle <= - 90.0f + m_towerAngle)
			{
				m_cannonAangle = - 90.0f + m_towerAngle;
			}

		}

		mc_cannon.transform.eulerAngles = new Vector3(0, 0, m_cannonAangle);
	}

	/// <summary>
	/// Draws this seat's net at pos through the factory on the main camera and plays the net sound.
	/// </summary>
	public void showFishNet(Vector3 pos, int type, int power)
	{
        if (playFishNet == null)
        {
            playFishNet = mainCamera.GetComponent<playFishNetFac>();
        }
        playFishNet.showFishNet(m_id, pos, type, power);
        MusicMngr.GetSingleton().play_openNet();
    }

    /// <summary>
    /// Stores the score and flies the given fish object in a straight line to lightLockTo over 1 s;
    /// the completion callback is moveGirlFishTo on this object.
    /// </summary>
    public void showWinNumRotate(int win, GameObject fish) 
    {
        rotateWinScore = win ;

        Vector3[] path = new Vector3[2];
        path[0] = fish.transform.position;
        path[1] = lightLockTo;

        Hashtable args = new Hashtable();
            
        args.Add("path", path);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("delay", 0);
        args.Add("time", 1.0f);
        args.Add("movetopath", true);
        args.Add("oncomplete", "moveGirlFishTo");
        args.Add("oncompletetarget", gameObject);

        iTween.MoveTo(fish, args);
    }

    private  void moveGirlFishTo()
    {
    }

    IEnumerator deleteWinNum(float times)
    {
        yield return new WaitForSeconds(times);
    }

    /// <summary>
    /// Flies a win number to m_killFishPos over 1 s, then showWinNumDispear hides it.
    /// </summary>
    private void showWinNumEnd(GameObject obj)
    {
        Vector3[] path = new Vector3[2];
        path[0] = obj.transform.position;
        path[1] = m_killFishPos ;

        Hashtable args = new Hashtable();
        
        args.Add("path", path);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("delay", 0);
        args.Add("time", 1.0f);
        args.Add("movetopath", true);
        args.Add("oncomplete", "showWinNumDispear");
        args.Add("oncompleteparams", obj);
        args.Add("oncompletetarget", gameObject);
        
        iTween.MoveTo(obj, args);

    }

    private void showWinNumDispear(GameObject obj)
    {
        obj.SetActive(false);
    }
	
	/// <summary>
	/// Spawns num coins from the "AllGold" pool, each placed at random within ±0.5 of pos, and
	/// flies each to the seat over m_coinSpeed seconds. Starts are spread 0.02 s apart, so 5 coins
	/// leave at 0, 0.02, 0.04, 0.06 and 0.08 s. Each coin is despawned by showCoinMove when it
	/// arrives.
	/// </summary>
	public void showCoin(int num, Vector3 pos)
	{
		MusicMngr.GetSingleton().play_getCoin();
		Vector3[] path = new Vector3[2];
        int random = 0;
        for (int i = 0; i < num; i++)
        {
            GameObject coin = PathologicalGames.PoolManager.Pools["AllGold"].Spawn("gold").gameObject;
            path[0] = new Vector3(pos.x + Random.Range(-0.5f, 0.5f), pos.y + Random.Range(-0.5f, 0.5f), 0.0f); ;
            path[1] = m_playPos;
			coin.transform.position = path[0];
        	Hashtable args = new Hashtable();
        
        	args.Add("path", path);
        	args.Add("easeType", iTween.EaseType.linear);
        	args.Add("delay", i * 0.02f );
        	args.Add("time", m_coinSpeed);
        	args.Add("movetopath", true);
        	args.Add("oncomplete", "showCoinMove");
            args.Add("oncompleteparams", coin);
        	args.Add("oncompletetarget", gameObject);
        
        	iTween.MoveTo(coin, args);
        }
    }
   
    private void showCoinMove(GameObject coin)
    {
        PathologicalGames.PoolManager.Pools["AllGold"].Despawn(coin.transform);
    }

    /// <summary>
    /// Hands the choice to the fish pool's getBigLiveFish, passing MAX_BULLET and the main camera.
    /// </summary>
    public fish getRaycastFish()
    {
    	fish fs = null;
		fs = fManager.m_fishPool.getBigLiveFish (MAX_BULLET, mainCamera);
		if (fs != null)
		{
			return fs;
		}

    	return null;
    }

	/// <summary>
	/// Locks onto the fish with network id id if it is inside the main camera's viewport (0..1 on
	/// both axes). When found, it marks the fish as locked, places the marker on it, stretches the
	/// lock line from the seat to it, and turns the barrel's up axis toward it. When it is not
	/// found, it drops the net lock, hides both markers and sends an unlock if auto-lock was on.
	/// </summary>
	public void loopLockFish(int id)
	{
        float angle = 0.0f;
        
		Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
		m_fishLocked = fManager.m_fishPool.getFishWithNetId(id);

        if (m_fishLocked != null)
		{
			Vector3 dstPos = mainCamera.WorldToViewportPoint(m_fishLocked.m_pos);
			if (dstPos.x > 1.0f || dstPos.x < 0.0f || dstPos.y > 1.0f || dstPos.y < 0.0f)
			{
				m_fishLocked = null;
			}
		}

        if (m_fishLocked != null)
        {
            pos = m_fishLocked.m_pos;
            m_fishLocked.m_fishConfig.m_fishLock = true;
            mc_lockPicId.SetActive(true);
            mc_lockPicId.transform.position = pos;
            mc_lockLine.SetActive(true);

            float a = m_playPos.x - m_fishLocked.m_pos.x;
            float b = m_playPos.y - m_fishLocked.m_pos.y;
            // The line sprite points along its up axis, so atan2 of seat minus fish plus 90 points
            // it at the fish: a fish straight above the seat gives atan2(-d, 0) = -90, plus 90 =
            // 0.
            angle = Mathf.Atan2(b, a) * Mathf.Rad2Deg + 90.0f;
            float distance = Vector3.Distance(m_playPos, m_fishLocked.m_pos);
            float scale = distance / m_lockFishSize.y;
            mc_lockLine.transform.eulerAngles = new Vector3(0, 0, angle);
            mc_lockLine.transform.localScale = new Vector3(1.0f, scale, 1.0f);

            m_lockFishPos = m_fishLocked.m_pos;
            Vector3 dstForward = m_lockFishPos - m_playPos;
            //炮筒向量指向鱼
            mc_cannon.transform.up = dstForward;
            //同步游戏中cannonAngle
		    m_cannonAangle = mc_cannon.transform.localEulerAngles.z;
        }
        else
        {
            m_bPlayNetLock = false;
            if (null == fMain)
            {
                fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
            }
            // The fire modes are the own seat's: another seat's lost lock leaves them as they are.
            if (fMain.tPlay[fMain.iCurrentPlay] == this)
            {
                fMain.bAllFire = false;
                fMain.bAutoFire = false;
            }
            mc_lockPicId.SetActive(false);
            mc_lockLine.SetActive(false);
			if (m_bPlayLock == true)
			{
				m_bPlayLock = false;
				sendPlayUnlockFish();
			}
        }
	}

	/// <summary>
	/// Toggles the network lock: a new id locks onto that fish, and the same id as last time
	/// releases it. Because unLockFish resets the stored id to 0, a request for id 0 in that state
	/// unlocks. It always returns true.
	/// </summary>
	public bool getLockFish(int id)//loop
	{
        m_bPlayNetLock = true;
        if (m_bPlayNetLockId != id)
        {
            m_bPlayNetLockId = id;
            loopLockFish(id);
        }
        else
        {
            unLockFish();
        }

        return true;
	}

	/// <summary>
	/// Turns on auto-lock; from then on Update keeps calling invokeLockFish until the target is
	/// lost or unLockFish runs.
	/// </summary>
	public bool lockFish ()//auto
	{
		if (false == gameObject.activeSelf)
		{
			return false;
		}
		m_bPlayLock = true;
        invokeLockFish();
		return true;
	}
    /// <summary>
    /// Follows m_fishLocked without choosing a new fish. While the target is valid it redraws the
    /// marker and line, aims the barrel, and sends a lock message, which sendPlayLockFish
    /// suppresses after the first one for the same fish. When there is no valid target it turns off
    /// both fire modes on fishMain, hides the markers and ends auto-lock with an unlock message.
    /// </summary>
    public bool invokeLockFish()
    {
        float angle = 0.0f;

        Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);

        if (m_fishLocked != null)
        {
            Vector3 dstPos = mainCamera.WorldToViewportPoint(m_fishLocked.m_pos);
            if (dstPos.x > 1.0f || dstPos.x < 0.0f || dstPos.y > 1.0f || dstPos.y < 0.0f)
            {
                m_fishLocked = null;
            }
        }

        //fish 被释放，锁住炮筒转动
        if (m_fishLocked != null && (m_fishLocked.m_fishConfig.box2d.enabled == false))
        {
            m_fishLocked = null;
        }

        if (m_fishLocked != null)
        {
            pos = m_fishLocked.m_pos;
            m_fishLocked.m_fishConfig.m_fishLock = true;
            mc_lockPicId.SetActive(true);
            mc_lockPicId.transform.position = pos;
            mc_lockLine.SetActive(true);
            float a = m_playPos.x - m_fishLocked.m_pos.x;
            float b = m_playPos.y - m_fishLocked.m_pos.y;
            angle = Mathf.Atan2(b, a) * Mathf.Rad2Deg + 90.0f;
            float distance = Vector3.Distance(m_playPos, m_fishLocked.m_pos);
            float scale = distance / m_lockFishSize.y;
            mc_lockLine.transform.eulerAngles = new Vector3(0, 0, angle);
            mc_lockLine.transform.localScale = new Vector3(1.0f, scale, 1.0f);

            m_lockFishPos = m_fishLocked.m_pos;
            Vector3 dstForward = m_lockFishPos - m_playPos;
            //炮筒向量指向鱼
            mc_cannon.transform.up = dstForward;
            //同步游戏中cannonAngle
            m_cannonAangle = mc_cannon.transform.localEulerAngles.z;
            sendPlayLockFish(m_fishLocked.m_fishConfig.netId, 1);
        }
        else
        {
            if (null == fMain)
            {
                fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
            }
            fMain.bAllFire = false;
            fMain.bAutoFire = false;
            mc_lockPicId.SetActive(false);
            mc_lockLine.SetActive(false);
            if (m_bPlayLock == true)
            {
                m_bPlayLock = false;
                sendPlayUnlockFish();
            }

        }
        return true;
    }

	/// <summary>
	/// Reuses the lock message id with fish id 0 and flag 0 to mean unlock, and clears the
	/// remembered fish id after sending.
	/// </summary>
	public void sendPlayUnlockFish()
	{
        if (shareData == null)
        {
            shareData = playShareData.getInstance();
        }
        if (!playShareData.DEBUG_GAME)
        {
            NetBitStream outData = new NetBitStream();

            outData.WriteInt((int)MessageIdentifiers.ID.ID_SEND_GET_PLAY_LOCK_FISH);
            outData.WriteInt(shareData.play_currentGame);
            outData.WriteInt(shareData.play_currentTable);
            outData.WriteInt(shareData.play_currentSeat);
            outData.WriteInt(0);
			outData.WriteInt(0);
            outData.EncodeHeader();
            cclient._chatMgr.Send(outData);
            m_playLockFishId = 0 ;
        }
	}

	/// <summary>
	/// Sends a lock message for this seat only. Negative ids are ignored, a repeated lock (bLock 1)
	/// for the fish already sent is dropped, and other seats return early. For example, seat 3 in
	/// shareData matches m_id 2.
	/// </summary>
	public void sendPlayLockFish(int fishNetId ,int bLock)
	{
        if (fishNetId < 0)
        {
            return;
        }
        if (m_playLockFishId == fishNetId && bLock == 1)
        {
            return;
        }
        if (m_id != shareData.play_currentSeat - 1)
        {
            return;
        }

        // shareData is dereferenced on the line above this null check, so a null shareData fails
        // before it is reloaded here.
        if (shareData == null)
        {
            shareData = playShareData.getInstance();
        }
        if (!playShareData.DEBUG_GAME)
        {
            NetBitStream outData = new NetBitStream();

            outData.WriteInt((int)MessageIdentifiers.ID.ID_SEND_GET_PLAY_LOCK_FISH);
            outData.WriteInt(shareData.play_currentGame);
            outData.WriteInt(shareData.play_currentTable);
            outData.WriteInt(shareData.play_currentSeat);
            outData.WriteInt(fishNetId);
			outData.WriteInt(bLock);
            outData.EncodeHeader();

            cclient._chatMgr.Send(outData);
            m_playLockFishId = fishNetId;
        }
	}

    /// <summary>
    /// Hides the lock markers, clears the lock flag on the fish, and hands the barrel back to
    /// manual aim with its current angle brought into the key-aiming range. It then clears all lock
    /// state and sends an unlock if auto-lock was on.
    /// </summary>
    public void unLockFish()
    {
        if (false == gameObject.activeSelf)
        {
            return;
        }

        mc_lockPicId.SetActive(false);
        mc_lockLine.SetActive(false);

        if (m_fishLocked != null)
        {
            m_fishLocked.m_fishConfig.m_fishLock = false;
        }


        // The angle is read back after a lock, where it is in 0..360. Values above 270 are taken
        // as angle - 360, then clamped to the tower's ±90 arc. For example, with tower angle 0,
        // 300 becomes -60.
        m_cannonAangle = mc_cannon.transform.localEulerAngles.z;
        if (m_cannonAangle > 270.0f)
        {
            m_cannonAangle = m_cannonAangle - 360.0f;
        }
        if (m_cannonAangle >= 90.0f + m_towerAngle)
        {
            m_cannonAangle = 90.0f + m_towerAngle;
        }

        if (m_cannonAangle <= -90.0f + m_towerAngle)
        {
            m_cannonAangle = -90.0f + m_towerAngle;
        }
        m_bPlayNetLock = false;
        m_bPlayNetLockId = 0;
        m_fishLocked = null;
        if (m_bPlayLock == true)
        {
            m_bPlayLock = false;
            sendPlayUnlockFish();
        }
    }

    /// <summary>
    /// Bounds are strict, so a fish at exactly x = 7.5 or y = -4.8 counts as off screen.
    /// </summary>
    public bool pointInScreen(Vector3 pos)
    {
        if (pos.x < SCREEN_WIDTH && pos.x > -SCREEN_WIDTH 
            && pos.y < SCREEN_HEIGHT && pos.y > -SCREEN_HEIGHT)
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Spawns a beam from the "AllSameLight" pool at fromPos, turned and stretched along x to reach
    /// toPos. For (0,0) to (3,4), atan2(-4, -3) is -126.87 degrees, plus 180 gives 53.13 degrees,
    /// and the x scale is 5 divided by the collider width.
    /// </summary>
    private void showSameFishLight(Vector3 fromPos, Vector3 toPos)
    {
        float angle = 0.0f;
        float dsX = fromPos.x - toPos.x;
        float dsY = fromPos.y - toPos.y;
        //小于 0 的取 二、三象限
        angle = Mathf.Atan2(dsY, dsX) * Mathf.Rad2Deg + 180.0f;
        float distance = Vector3.Distance(fromPos, toPos);
        GameObject obj = PathologicalGames.PoolManager.Pools["AllSameLight"].Spawn("killSameFishLight").gameObject;
        BoxCollider2D boxP = obj.GetComponent<BoxCollider2D>();
        m_fishLightSize = boxP.size;
        float scale = distance / m_fishLightSize.x ;
        obj.transform.position = fromPos;
        obj.transform.eulerAngles = new Vector3(0, 0, angle);
        obj.transform.localScale = new Vector3(scale, 1.0f, 1.0f);

    }

    /// <summary>
    /// Adds the minOdds of every fish of the given type that is in use, on screen and has its
    /// collider enabled, across both the loose pool and all groups; three such fish with minOdds 2
    /// give 6.
    /// </summary>
    public int getSameFishOdd(int type)
    {
        int score = 0;
        int count = 0;
        for (int i = 0; i < fManager.m_fishPool.m_fishPoolList.Count; i++)
        {
            fish fs = (FISH.fish)fManager.m_fishPool.m_fishPoolList[i];
            if (fs.m_fishConfig.ID == type && fs.m_fishConfig.m_use == true && pointInScreen(fs.m_pos) == true && fs.m_fishConfig.box2d.enabled == true)
            {
                score += fs.m_fishConfig.minOdds;
                count++;
            }
        }
        for (int i = 0; i < fManager.m_fishPool.m_fishGroupList.Count; i++)
        {
            fishGroup group = (FISH.fishGroup)fManager.m_fishPool.m_fishGroupList[i];
            for (int k = 0; k < group.m_groupList.Count; k++)
            {
                fish groupFish = (FISH.fish)group.m_groupList[k];
                if (groupFish.m_fishConfig.ID == type && groupFish.m_fishConfig.m_use == true && pointInScreen(groupFish.m_pos) == true && groupFish.m_fishConfig.box2d.enabled == true)
                {
                    score += groupFish.m_fishConfig.minOdds;
                    count++;
                }
            }
        }

        return score;
    }

    /// <summary>
    /// Applies the same filter as getSameFishOdd but returns how many fish matched instead of their
    /// odds.
    /// </summary>
    public int getSameFishCount(int type)
    {
        int score = 0;
        int count = 0;
        for (int i = 0; i < fManager.m_fishPool.m_fishPoolList.Count; i++)
        {
            fish fs = (FISH.fish)fManager.m_fishPool.m_fishPoolList[i];
            if (fs.m_fishConfig.ID == type && fs.m_fishConfig.m_use == true && pointInScreen(fs.m_pos) == true && fs.m_fishConfig.box2d.enabled == true)
            {
                score += fs.m_fishConfig.minOdds;
                count++;
            }
        }
        for (int i = 0; i < fManager.m_fishPool.m_fishGroupList.Count; i++)
        {
            fishGroup group = (FISH.fishGroup)fManager.m_fishPool.m_fishGroupList[i];
            for (int k = 0; k < group.m_groupList.Count; k++)
            {
                fish groupFish = (FISH.fish)group.m_groupList[k];
                if (groupFish.m_fishConfig.ID == type && groupFish.m_fishConfig.m_use == true && pointInScreen(groupFish.m_pos) == true && groupFish.m_fishConfig.box2d.enabled == true)
                {
                    score += groupFish.m_fishConfig.minOdds;
                    count++;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Kills every fish matching the getSameFishOdd filter, crediting each with power × its
    /// minOdds, and draws a beam from fishPos to each. It returns 0 whatever the count.
    /// </summary>
    public int killSameFish(int type, Vector3 fishPos, int power)
    {
        int count = 0;
        for (int i = 0; i < fManager.m_fishPool.m_fishPoolList.Count; i++)
        {
            fish fs = (FISH.fish)fManager.m_fishPool.m_fishPoolList[i];
            if (fs.m_fishConfig.ID == type && fs.m_fishConfig.m_use == true && pointInScreen(fs.m_pos) == true && fs.m_fishConfig.box2d.enabled == true)
            {
                fs.m_fishConfig.playKillSameFish(this, power * fs.m_fishConfig.minOdds);
                showSameFishLight(fishPos, fs.m_pos);
                count++;
            }
        }
        for (int i = 0; i < fManager.m_fishPool.m_fishGroupList.Count; i++)
        {
            fishGroup group = (FISH.fishGroup)fManager.m_fishPool.m_fishGroupList[i];
            for (int k = 0; k < group.m_groupList.Count; k++)
            {
                fish groupFish = (FISH.fish)group.m_groupList[k];
                if (groupFish.m_fishConfig.ID == type && groupFish.m_fishConfig.m_use == true && pointInScreen(groupFish.m_pos) == true && groupFish.m_fishConfig.box2d.enabled == true)
                {
                    groupFish.m_fishConfig.playKillSameFish(this, power * groupFish.m_fishConfig.minOdds);
                    showSameFishLight(fishPos, groupFish.m_pos);
                    count++;
                }
            }
        }

        return 0;

    }

    /// <summary>
    /// Plain distance test in x and y, ignoring z; the edge counts as inside, so a point exactly
    /// radius away returns true.
    /// </summary>
    public bool pointOnCircle(Vector3 cPoint, float radius, Vector3 point)
    {
        float distance = Mathf.Sqrt(Mathf.Pow(Mathf.Abs(point.x - cPoint.x), 2) + Mathf.Pow(Mathf.Abs(point.y - cPoint.y), 2));
        return distance <= radius;
    }

    /// <summary>
    /// Kills fish in use within radius of the bomb that are on screen, of a different type from the
    /// bomb and with enabled colliders, crediting btPower × minOdds each. Loose fish need ID below
    /// MAX_WIN_LIGHT (15) and group fish need ID below 17. It returns 0.
    /// </summary>
    public int killRangeFish(fish bomb, float radius, int btPower)
    {
        bool ret = false;
        for (int i = 0; i < fManager.m_fishPool.m_fishPoolList.Count; i++)
        {
            fish fs = (FISH.fish)fManager.m_fishPool.m_fishPoolList[i];
            if (fs.m_fishConfig.m_use == true)
            {
                ret = pointOnCircle(bomb.m_pos, radius, fs.m_pos);
                if (ret == true && pointInScreen(fs.m_pos) == true && fs.m_fishConfig.ID != bomb.m_fishConfig.ID && fs.m_fishConfig.ID < MAX_WIN_LIGHT && fs.m_fishConfig.box2d.enabled == true)
                {
                    fs.m_fishConfig.playKillSameFish(this, btPower * fs.m_fishConfig.minOdds);
                }
            }
        }

        for (int i = 0; i < fManager.m_fishPool.m_fishGroupList.Count; i++)
        {
            fishGroup group = (FISH.fishGroup)fManager.m_fishPool.m_fishGroupList[i];
            for (int k = 0; k < group.m_groupList.Count; k++)
            {
                fish groupFish = (FISH.fish)group.m_groupList[k];
                if (groupFish.m_fishConfig.m_use == true)
                {
                    ret = pointOnCircle(bomb.m_pos, radius, groupFish.m_pos);
                    if (ret == true && pointInScreen(groupFish.m_pos) == true && groupFish.m_fishConfig.ID != bomb.m_fishConfig.ID && groupFish.m_fishConfig.ID < 17 && groupFish.m_fishConfig.box2d.enabled == true)
                    {
                        groupFish.m_fishConfig.playKillSameFish(this, btPower * groupFish.m_fishConfig.minOdds);
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Starts a laser pickup: it cancels any lock, credits a laser still pending, stores the new id
    /// and score, then scales the icon at fromPos from 0.1 to full size over 1 s after a 0.2 s
    /// wait. moveJiGuangPao continues the sequence when the scaling finishes.
    /// </summary>
    public void getJiGuangPao(int id , Vector3 fromPos ,int score)
    {
        //打鱼时最好把锁鱼暂停下
        unLockFish();
        //若当前正在使用激光炮, 加上之前的分数。重置激光炮
        if (bJiGuangFire == true)
        {
            addJiGuangScoreToPlay(id, m_jiGuanScore);
        }
        m_jiGuangId = id;
        m_jiGuanScore = score;
        bJiGuangFire = true;
        bPlayJiGuang = false;

        mc_getJiGuang.SetActive(true);
        mc_jiGuangTime.SetActive(false);
        mc_jiGuangParticle.SetActive(false);
        mc_getJiGuang.transform.position = fromPos;
        mc_getJiGuang.transform.localScale = new Vector3(0.1f, 0.1f, 1.0f);

        Hashtable args = new Hashtable();

        args.Add("easeType", iTween.EaseType.easeInOutExpo);
        args.Add("delay", 0.2f);
        args.Add("time", 1.0f);
        args.Add("scale", new Vector3(1.0f, 1.0f, 1.0f));
        args.Add("oncomplete", "moveJiGuangPao");
        args.Add("oncompleteparams", fromPos);
        args.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(mc_getJiGuang, args);


    }

    /// <summary>
    /// Flies the laser icon from the pickup point to the seat over 2 s, then changeJiGuang runs.
    /// </summary>
    private void moveJiGuangPao(Vector3 from)  
    {
        jiGuangPaoPath[0] = from;
        jiGuangPaoPath[1] = m_playPos;
        
        Hashtable args = new Hashtable();
        
        args.Add("delay", 0.0f);
        args.Add("path", jiGuangPaoPath);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("time", 2.0f);
        args.Add("movetopath", true);
        args.Add("oncomplete", "changeJiGuang");
        args.Add("oncompletetarget", gameObject);
        
        iTween.MoveTo(mc_getJiGuang, args);

    }

    /// <summary>
    /// Shows cannon 3, marks the laser as in hand, steps the barrel once downward (which also
    /// reapplies its rotation), hides the icon and starts the countdown by name so
    /// addJiGuangScoreToPlay can stop it.
    /// </summary>
    private void changeJiGuang()
    {
        changeCannon(3);
        bPlayJiGuang = true;
        onKeyLeftRight(0, 0, 0);
        mc_getJiGuang.SetActive(false);
        StartCoroutine("waitTimeToFireJiGuang", 10.0f);
    }

    /// <summary>
    /// Shows digits 9 down to 0 one second apart, about 10 s in all, regardless of the times
    /// argument, then fires through the network path if the laser is still in hand.
    /// </summary>
    IEnumerator waitTimeToFireJiGuang(float times)
    {
        mc_jiGuangTime.SetActive(true);
        sr_jiGuangTime.sprite = sp_bet[9];
        yield return new WaitForSeconds(1.0f);
        sr_jiGuangTime.sprite = sp_bet[8];
        yield return new WaitForSeconds(1.0f);
        sr_jiGuangTime.sprite = sp_bet[7];
        yield return new WaitForSeconds(1.0f);
        sr_jiGuangTime.sprite = sp_bet[6];
        yield return new WaitForSeconds(1.0f);
        sr_jiGuangTime.sprite = sp_bet[5];
        yield return new WaitForSeconds(1.0f);
        sr_jiGuangTime.sprite = sp_bet[4];
        yield return new WaitForSeconds(1.0f);
        sr_jiGuangTime.sprite = sp_bet[3];
        yield return new WaitForSeconds(1.0f);
        sr_jiGuangTime.sprite = sp_bet[2];
        yield return new WaitForSeconds(1.0f);
        sr_jiGuangTime.sprite = sp_bet[1];
        yield return new WaitForSeconds(1.0f);
        sr_jiGuangTime.sprite = sp_bet[0];
        yield return new WaitForSeconds(1.0f);
        mc_jiGuangTime.SetActive(false);
        if (bPlayJiGuang == true)
        {
            fire(Time.time, 0, true);
        }
    }

    public void killRaycastFish()
    {
        // The cast runs from the seat along the barrel for twice the half-height of the screen.
        // Every on-screen fish it hits with an enabled collider is killed and released, in hit order.
        RaycastHit2D[] hit = Physics2D.RaycastAll(m_playPos, mc_cannon.transform.up, SCREEN_HEIGHT * 2);
        for (int i = 0; i < hit.Length; i++)
        {
            if (pointInScreen(hit[i].transform.position) == true && hit[i].transform.tag == "fish")
            {
                Debug.Log("hit----------------->" + hit[i].rigidbody.name);
                // Every object tagged "fish" that the ray hits must carry a fishConfig component,
                // otherwise this lookup fails.
                fish fs = hit[i].transform.gameObject.GetComponent<fishConfig>().fishPoint;
                if (fs.m_fishConfig.box2d.enabled == true)
                {
                    fs.m_fishConfig.bulletKillFish(this);
                    fs.m_fishConfig.m_use = false;
                }
            }
        }
    }

    /// <summary>
    /// Point-in-polygon test by the sign of the cross product along each edge. The point is inside
    /// when no edge gives a positive sign or none gives a negative sign, so it works for convex
    /// corners in either winding and counts points on an edge as inside. For the unit square and
    /// (0.5, 0.5), every edge gives -0.5, so the point is inside.
    /// </summary>
    private bool isInRegion(Vector2 p, ArrayList corners, int N)
    {
        int j, i;
        bool inside = false;
        int positive = 0, negative = 0;
        i = 0;
        j = N - 1;
        while (i < N)
        {
            Vector2 current = (Vector2)corners[i];
            Vector2 previous = (Vector2)corners[j];
            double cross = ((p.x - previous.x) * (current.y - previous.y) - (p.y - previous.y) * (current.x - previous.x));
            if (cross > 0)
                positive++;
            else if (cross < 0)
                negative++;
            j = i;
            i++;
        }
        if (positive == 0 || negative == 0)
            inside = true;
        return inside;
    }

    /// <summary>
    /// Kills every fish in use whose position lies in the rectangle formed by the four barrel
    /// corners, is on screen, has an ID below 16 and has an enabled collider. The outline is drawn
    /// for 5 s as a debug line.
    /// </summary>
    public void killRectFish()
    {
        bool res = false;
        killRectArray.Clear();
        killRectArray.Add((Vector2)(killRectPos[0].position));
        killRectArray.Add((Vector2)(killRectPos[1].position));
        killRectArray.Add((Vector2)(killRectPos[2].position));
        killRectArray.Add((Vector2)(killRectPos[3].position));

        Debug.DrawLine(killRectPos[0].position, killRectPos[1].position,Color.red, 5.0f);
        Debug.DrawLine(killRectPos[1].position, killRectPos[2].position, Color.red, 5.0f);
        Debug.DrawLine(killRectPos[2].position, killRectPos[3].position, Color.red, 5.0f);
        Debug.DrawLine(killRectPos[3].position, killRectPos[0].position, Color.red, 5.0f);

        for (int i = 0; i < fManager.m_fishPool.m_fishPoolList.Count; i++)
        {
            fish fs = (FISH.fish)fManager.m_fishPool.m_fishPoolList[i];
            if (fs.m_fishConfig.m_use == true)
            {
                res = isInRegion((Vector2)(fs.m_pos), killRectArray, 4);
                if (res == true && pointInScreen(fs.m_pos) == true && fs.m_fishConfig.ID < 16 && fs.m_fishConfig.box2d.enabled == true)
                {
                    //找到一条鱼
                    fs.m_fishConfig.bulletKillFish(this);
                }
            }
        }

        for (int i = 0; i < fManager.m_fishPool.m_fishGroupList.Count; i++)
        {
            fishGroup group = (FISH.fishGroup)fManager.m_fishPool.m_fishGroupList[i];
            for (int k = 0; k < group.m_groupList.Count; k++)
            {
                fish groupFish = (FISH.fish)group.m_groupList[k];
                if (groupFish.m_fishConfig.m_use == true)
                {
                    res = isInRegion((Vector2)(groupFish.m_pos), killRectArray, 4);
                    if (res == true && pointInScreen(groupFish.m_pos) == true && groupFish.m_fishConfig.ID < 16 && groupFish.m_fishConfig.box2d.enabled == true)
                    {
                        groupFish.m_fishConfig.bulletKillFish(this);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Collects fish in use within 5 units of fs that are on screen, have an ID below MAX_WIN_LIGHT
    /// and have enabled colliders. Only the first 18 matches are kept (count &lt; 19), then fs
    /// itself is appended, so the list holds at most 19 fish.
    /// </summary>
    public ArrayList getLightFlash(fish fs)
    {
        int count = 0;
        // currentFish is shared; delayKillCurrentFish keeps its own copy of this flash's list.
        currentFish.Clear();
        float distance = 5.0f;
        bool ret = false;
        for (int i = 0; i < fManager.m_fishPool.m_fishPoolList.Count; i++)
        {
            fish other = (FISH.fish)fManager.m_fishPool.m_fishPoolList[i];
            if (other.m_fishConfig.m_use == true)
            {
                ret = pointOnCircle(fs.m_pos, distance, other.m_pos);
                if (ret == true && pointInScreen(other.m_pos) == true && other.m_fishConfig.ID < MAX_WIN_LIGHT && other.m_fishConfig.box2d.enabled)
                {
                    //作用范围内有其他鱼
                    count++;
                    if (count < 19)
                    {
                        currentFish.Add(other);
                    }
                }
            }
        }
        for (int i = 0; i < fManager.m_fishPool.m_fishGroupList.Count; i++)
        {
            fishGroup group = (FISH.fishGroup)fManager.m_fishPool.m_fishGroupList[i];
            for (int k = 0; k < group.m_groupList.Count; k++)
            {
                fish other = (FISH.fish)group.m_groupList[k];
                if (other.m_fishConfig.m_use == true)
                {
                    ret = pointOnCircle(fs.m_pos, distance, other.m_pos);
                    if (ret == true && pointInScreen(other.m_pos) == true && other.m_fishConfig.ID < MAX_WIN_LIGHT && other.m_fishConfig.box2d.enabled == true)
                    {
                        //作用范围内有其他鱼
                        count++;
                        if (count < 19)
                        {
                            currentFish.Add(other);
                        }
                    }
                }
            }
        }

        currentFish.Add(fs);

        return currentFish;
    }

    /// <summary>
    /// Stores the total score, stops every fish in the flash with the multiplier, then schedules
    /// their kill.
    /// </summary>
    public void showLightFlash(fish curFish, int multi, int allScore)
    {
        showLightScore = allScore;
        currentFish = getLightFlash(curFish);
        for (int i = 0; i < currentFish.Count; i++)
        {
            fish flashedFish = (FISH.fish)currentFish[i];
            flashedFish.m_fishConfig.stopCurrentFish(this, multi);
        }
        // The fish are stopped now and killed 2 s later, from the list of this flash.
        StartCoroutine("delayKillCurrentFish", 2.0f);
    }

    /// <summary>
    /// Copies the list before waiting, because a later flash clears and refills currentFish during
    /// the 2 s delay.
    /// </summary>
    IEnumerator delayKillCurrentFish(float times)
    {
        ArrayList flashFish = new ArrayList(currentFish);
        yield return new WaitForSeconds(times);

        for (int i = 0; i < flashFish.Count; i++)
        {
            fish flashedFish = (fish)flashFish[i];
            flashedFish.m_fishConfig.killCurrentFish();
        }
    }

    public void playQiPaoExplode()
    {
    }

    /// <summary>
    /// id indexes sp_warningMessage and must be within its length.
    /// </summary>
    public void showWarningMessage(int id)
    {
        m_warningMessage.SetActive(true);
        sr_warning.sprite = sp_warningMessage[id];
    }

    public void hideWarningMessage()
    {
        m_warningMessage.SetActive(false);
    }

    /// <summary>
    /// Runs every 0.1 s from Awake. An entry whose times is above 0.1 has 0.1 taken off; any other
    /// entry is removed, after logging an error if its score is not positive. The index steps back
    /// after a removal so the entry that moves into that slot is not skipped.
    /// </summary>
    private void addScoreToServer()
    {
        for (int i = 0; i < timeAddScores.Count; i++)
        {
            timeAddScore ta = (timeAddScore)timeAddScores[i];
            if (ta.times > 0.1f)
            {
                ta.times -= 0.1f;
            }
            else
            {
                if (ta.score > 0)
                {
                }
                else
                {
                    Debug.LogError("-------------加分为零错误-----------------------");
                }
                timeAddScores.Remove(ta);
                i--;
            }

        }
    }

    /// <summary>
    /// Queues the score with a 15 s wait and blocks firing for the seat through
    /// playGirlFishCannotFire.
    /// </summary>
    public void playKillFishDelayWin(int id, int score)
    {
        //产生延时的分数数量
        timeAddScore ts = new timeAddScore();
        ts.score = score;
        ts.times = 15.0f;
        ts.playId = id;
        timeAddScores.Add(ts);

        playGirlFishCannotFire = true;
        // Cannot-fire is held for 15 s from the latest call: a second call restarts the wait.
        StopCoroutine("delayAddWinScore");
        StartCoroutine("delayAddWinScore", 15.0f);
    }

    IEnumerator delayAddWinScore(float times)
    {
        yield return new WaitForSeconds(times);
        playGirlFishCannotFire = false;
    }

    /// <summary>
    /// Queues a score to be held for times seconds in timeAddScores.
    /// </summary>
    public void playKillFishWinDelayAdd(int id, int score, float times)
    {

        //产生延时的分数数量
        timeAddScore ts = new timeAddScore();
        ts.score = score;
        ts.times = times;
        ts.playId = id;
        timeAddScores.Add(ts);
        StartCoroutine("killFishDelayAdd", times);
    }

    IEnumerator killFishDelayAdd(float times)
    {
        yield return new WaitForSeconds(times);
    }

    /// <summary>
    /// Records the error details shown by OnGUI; later calls overwrite earlier ones.
    /// </summary>
    public void showErr(int playId, int fishId, int errId, int score)
    {
        m_err = 1;
        m_playErrId = playId;
        m_fishErrID = fishId;
        m_errId = errId;
        m_errScore = score;
    }


    /// <summary>
    /// Shows the engine flag and flies it from from to its home position over 1 s, then calls
    /// changeEngineFire.
    /// </summary>
    private void moveEngineFire(Vector3 from)
    {
        mc_engineFlag.SetActive(true);
        enginePath[0] = from;
        enginePath[1] = m_enginePosTo;

        Hashtable args = new Hashtable();

        args.Add("delay", 0.0f);
        args.Add("path", enginePath);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("time", 1.0f);
        args.Add("movetopath", true);
        args.Add("oncomplete", "changeEngineFire");
        args.Add("oncompletetarget", gameObject);

        iTween.MoveTo(mc_engineFlag, args);

    }

    /// <summary>
    /// Moves a normal cannon to its special form, 0 to 2 and 1 to 3; cannons 2 and 3 stay as they
    /// are.
    /// </summary>
    private void changeEngineFire()
    {
        if (mCurrentCannon == 0)
        {
            changeCannon(2);
        }
        else if (mCurrentCannon == 1)
        {
            changeCannon(3);
        }
    }

    /// <summary>
    /// Shows the reward for a kill: a 1-in-30 chance of the die sound, coins, a gold bar and a win
    /// number at the fish. The coin count comes from id: below 15 it is 2 + id % 4 (id 6 gives 4);
    /// 20 to 35 gives 5; any other id gives 4 + id % 4 (id 17 gives 5).
    /// </summary>
    public void showPlayKillFishResult(int id,int power,Vector3 fishPos,int classs,int odds)
    {
        if (Random.Range(0, MAX_WIN_NUM) == 0)
        {
            MusicMngr.GetSingleton().play_fishDieSound();
        }
        int num = 0;
        if (id < MAX_WIN_LIGHT)
        {
            num = 2 + id % 4;
        }
		else if (id > 24 && id < 36)
		{
			num = 5;
		}
		else if (id > 19 && id < 26)
		{
			num = 5;
		}
        else
        {
            num = 4 + id % 4;
        }
        showCoin(num, fishPos);
		addGoldBar(power,odds);
        if (playWinFac == null)
        {
            playWinFac = mainCamera.GetComponent<playWinNumFac>();
        }
        playWinFac.showWinNum (power, fishPos, m_towerAngle, fishPos);
    }

    /// <summary>
    /// Queues a banner for winNum; once 5 are waiting, further ones are dropped.
    /// </summary>
    public void showBigWinModle(int winNum)
    {
        if (timeShowHighScores.Count < 5 )
        {
            timeAddScore ts = new timeAddScore();
            ts.score = winNum;
            ts.times = 4.0f;
            ts.playId = m_id;
            timeShowHighScores.Add(ts);
        }
    }

    /// <summary>
    /// Plays the front queued banner: it cancels leftover tweens on it, shows the score, and slides
    /// it from bigWinPathFrom to bigWinPathTo in 1 s before dispBigWinModle runs.
    /// </summary>
    private void playShowHighScore()
    {

        timeAddScore ts = (timeAddScore)timeShowHighScores[0];
        iTween.Stop(m_BigWinModle);
        m_BigWinModle.SetActive(true);
        m_BigWinModle.transform.position = bigWinPathFrom;
        nu_bigWin.showCenter(ts.score);
        bigWinPath[0] = bigWinPathFrom;
        bigWinPath[1] = bigWinPathTo;

        Hashtable args = new Hashtable();

        args.Add("path", bigWinPath);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("time", 1.0f);
        args.Add("movetopath", true);
        args.Add("oncomplete", "dispBigWinModle");
        args.Add("oncompletetarget", gameObject);

        iTween.MoveTo(m_BigWinModle, args);
    }

    /// <summary>
    /// Plays the big-win sound, holds the banner for 2 s, then slides it back over 1 s, so each
    /// banner lasts about 4 s.
    /// </summary>
    private void dispBigWinModle()
    {
        play_bigwin();

        bigWinPath[0] = bigWinPathTo;
        bigWinPath[1] = bigWinPathFrom;

        Hashtable args = new Hashtable();

        args.Add("delay", 2.0f);
        args.Add("path", bigWinPath);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("time", 1.0f);
        args.Add("movetopath", true);
        args.Add("oncomplete", "deltBigWinModle");
        args.Add("oncompletetarget", gameObject);

        iTween.MoveTo(m_BigWinModle, args);

    }

    /// <summary>
    /// Hides the banner, removes the front entry and lets Update start the next one.
    /// </summary>
    private void deltBigWinModle()
    {
        m_BigWinModle.SetActive(false);
        timeShowHighScores.Remove(timeShowHighScores[0]);

        canShowHightScore = false;
    }

	public void play_bigwin()
	{
		MusicMngr.GetSingleton().play_bigwin();
	}

    /// <summary>
    /// Finds, among on-screen fish in use within radius of pos, the one with the highest ID above
    /// MAX_BULLET (10), and returns its net id, or 0 when none qualifies. Comparisons are strict,
    /// so on equal IDs the first fish found is kept, and loose fish are checked before group fish.
    /// </summary>
    public int getCircleBigFish(Vector3 pos,float radius)
    {
        int bigId = 0;
        int bigNetId=0;
        bool res = false;
        for (int i = 0; i < fManager.m_fishPool.m_fishPoolList.Count; i++)
        {
            fish fs = (FISH.fish)fManager.m_fishPool.m_fishPoolList[i];
            if (fs.m_fishConfig.m_use == true)
            {
                res = pointOnCircle(pos, radius, fs.m_pos);
                if (res == true && pointInScreen(fs.m_pos) == true)
                {
                    Debug.Log("范围内鱼的IDd" + fs.m_fishConfig.ID);
                    if (fs.m_fishConfig.ID > MAX_BULLET && fs.m_fishConfig.ID > bigId)
                    {
                        bigId = fs.m_fishConfig.ID;
                        bigNetId = fs.m_fishConfig.netId;
                        Debug.Log("范围内鱼的ID" + bigNetId);
                    }                
                }
            }
        }

        for (int i = 0; i < fManager.m_fishPool.m_fishGroupList.Count; i++)
        {
            fishGroup group = (FISH.fishGroup)fManager.m_fishPool.m_fishGroupList[i];
            for (int k = 0; k < group.m_groupList.Count; k++)
            {
                fish groupFish = (FISH.fish)group.m_groupList[k];
                if (groupFish.m_fishConfig.m_use == true)
                {
                    res = pointOnCircle(pos, radius, groupFish.m_pos);
                    if (res == true && pointInScreen(groupFish.m_pos) == true && groupFish.m_fishConfig.ID > MAX_BULLET && groupFish.m_fishConfig.ID > bigId)
                    {
                        bigId = groupFish.m_fishConfig.ID;
                        bigNetId = groupFish.m_fishConfig.netId;
                        Debug.Log("范围内鱼的ID" + bigNetId);
                    }
                }
            }
        }
        return bigNetId;
    }
}
