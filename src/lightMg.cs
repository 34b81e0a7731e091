/*
 * Drives a ring of 24 chase lights that speeds up, runs at full speed, slows down and stops on a
 * result cell, then plays a result sound and reports through runResultDispatch. Callers fill
 * m_getResult with tgResult entries and then call StartGameValue. Update advances m_index once per
 * tick, waiting m_pause × 0.0002 seconds between ticks. setState moves through SPEED_UP,
 * SPEED_MAX, SPEED_DOWN and SPEED_PAUSE, and each state sets its own pause and step. Stopping
 * consumes the first pending result and moves it to m_shownResults.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;


/// <summary>
/// Pairs a cell index, used directly as an index into the 24-entry light arrays, with iSynPos,
/// which is the value reported for a normal result.
/// </summary>
public class tgResult
{
    public int iElement;
    public int iSynPos;

    public tgResult(int element, int synPos)
    {

        iElement = element;
        iSynPos = synPos;
    }
}

public class lightMg : MonoBehaviour
{

    public delegate void DispatchRunResultMessage(int result,int type);//派发消息


    #region 电玩属性
    //发送消息，获得最终结果

    public const int RESULT_NORMAL = 0;//显示最终结果
    public const int RESULT_LIGHT = 1;//点亮单个结果


    //游戏状态
    [HideInInspector]
    public int GAME_MESSAGE = 1;
    [HideInInspector]
    public int GAME_START = 2;
    [HideInInspector]
    public int GAME_RESULT = 3;
    [HideInInspector]
    public int GAME_SAVE = 4;
    [HideInInspector]
    public int GAME_END = 5;

    public const int SPEED_STOP = 0;
    public const int SPEED_UP = 1;
    public const int SPEED_MAX = 2;
    public const int SPEED_DOWN = 3;
    public const int SPEED_FLASH = 4;
    public const int SPEED_PAUSE = 5;
    public const int SPEED_END = 6;

    public const int MAX_LIGHT = 24;             //24个格子


    /// <summary>
    /// In the SPEED_PAUSE case this also picks the sound: 0 plays the cell's own sound, while 1, 2
    /// and 3 play fixed sounds 12, 13 and 14.
    /// </summary>
    public int iResult_type;                //如果为1就是没有获得  如果为0就是获得最终结果  [特效类别]
    public DispatchRunResultMessage runResultDispatch;

    private int m_index;                 //跑灯Index
    private int m_speed;                  //跑灯速度
    private int m_len;                    //跑灯长度
    private int m_maxLen;                 //最大长度

    private int m_state;//当前状态
    private int m_pauseStep;//暂停时间间隔
    /// <summary>
    /// m_pause is the delay between ticks in units of 0.0002 s, and it grows by m_pauseStep after
    /// each tick.
    /// </summary>
    private int m_pause;  //暂停间隔


    /// <summary>
    /// Counts ticks spent in SPEED_MAX; it is reset when the slowdown starts.
    /// </summary>
    private int maxTime;//计算最大时间


    [HideInInspector]
    public int iJpResult;//获得jp结果


    /// <summary>
    /// Time.time of the last tick; Update measures the wait from this value.
    /// </summary>
    [HideInInspector]
    public float iTempTime = 0;       //获得时间


    /// <summary>
    /// When true, SPEED_MAX must last at least 80 ticks instead of 2, and StartGameValue clears
    /// m_shownResults.
    /// </summary>
    private bool bFirstStop = false;   //是否第一次停止

    /// <summary>
    /// Element 0 is the next stop target, so this list must hold an entry whenever a run is started
    /// and throughout SPEED_MAX.
    /// </summary>
    public ArrayList m_getResult = new ArrayList();//获得结果的集合

    /// <summary>
    /// Results already stopped on; in RESULT_LIGHT mode they stay lit while the ring runs.
    /// </summary>
    private ArrayList m_shownResults = new ArrayList();//获得结果的中好这些

    #endregion


    [HideInInspector]
    public float iDeltTime = 0.02f;


    public GameObject bodyFather;   //灯的父类对象
    public GameObject mLightFather;   //点亮灯的父类对象

    public GameObject[] body = new GameObject[MAX_LIGHT];             //存储灯的数组

    public GameObject[] mLight = new GameObject[MAX_LIGHT];             //存储点亮灯的数组

    public TweenAlpha[] mLightAnim = new TweenAlpha[MAX_LIGHT];//动态灯光的进行闪烁特效


    [HideInInspector]
    public int m_iGameState ;//游戏状态

    #region 界面状态机

    [HideInInspector]
    public int GAME_INIT = 0;
    void Awake()
    {
        maxTime = 0;//初始状态的计时

        m_index = 0;
        m_speed = SPEED_STOP;

        m_len = 1;
        m_maxLen = 5;

        m_state = SPEED_STOP;//显示当前状态

        m_iGameState = GAME_INIT;    //显示初始化状态

        m_pauseStep = 0;
        m_pause = 0;

        m_shownResults.Clear();//清空临时的String

        m_state = SPEED_STOP;

        init();

    }

    void Start()
    {

        string path = string.Empty;

        if (null == bodyFather)
        {
            
            bodyFather = GameObject.FindGameObjectWithTag("bodyFather");

        }
        //查找结果灯大对象
        if (null == mLightFather)
        {
            mLightFather = GameObject.FindGameObjectWithTag("mLightFather");
        }


        // The arrays are rebuilt here, replacing anything assigned in the Inspector, and filled
        // from children named result0 to result23.
        mLightAnim = new TweenAlpha[MAX_LIGHT];          //让结果灯闪烁
        body = new GameObject[MAX_LIGHT];                   //24个格子
        mLight = new GameObject[MAX_LIGHT];                   //24个点亮特效格子



        for (int i = 0; i < MAX_LIGHT; i++)
        {
            path = "result" + i;
            // body is filled from mLightFather's children and mLight from bodyFather's. body is
            // what the chase toggles, and mLight carries the blinking TweenAlpha.
            body[i] = mLightFather.transform.FindChild(path).gameObject;
            path = "result" + i;
            mLight[i] = bodyFather.transform.FindChild(path).gameObject;

            body[i].SetActive(false);//让图片第一显示的时候消失
            //打开动态闪烁背景
            mLightAnim[i] = mLight[i].GetComponent<TweenAlpha>();
            mLightAnim[i].enabled = false;
            mLightAnim[i].transform.gameObject.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);//还原颜色

        }

        MusicMngr.GetSingleton().stopRunLight();
    }

    /// <summary>
    /// 禁用脚本的时候停止跑灯声音
    /// </summary>
    void OnDisable()
    {

        MusicMngr.GetSingleton().stopRunLight();

    }
    void Update()
    {

        // Example: with m_pause 500, (now − iTempTime) / 0.0002 must reach 500, which is 0.1 s
        // between ticks; a pause of 1000 gives 0.2 s.
        if(SPEED_STOP == m_state || (((Time.time - iTempTime)/0.0002f) < m_pause))
        {
            return;
        }

        iTempTime = Time.time;
        
        if (SPEED_PAUSE != m_state)
        {
           

            m_pause += m_pauseStep;
            m_index += m_speed;

            //清空本地的的数据
            for (int i = 0; i < MAX_LIGHT; i++)
            {
                body[i].SetActive(false);
            }

            for (int i = 0; i < m_len; i++)
            {

                // Draws a tail of m_len cells behind the head, wrapping modulo 24. Example: with
                // m_index 30, speed 1 and length 3, cells 6, 5 and 4 are lit.
                int index = (m_index - i * m_speed) % MAX_LIGHT;

                body[index].SetActive(true);
            }

            if ((iResult_type == RESULT_LIGHT) && (m_shownResults.Count>0))
            {
                for (int i = 0; i < m_shownResults.Count; i++)
                {

                    tgResult shown = (tgResult)m_shownResults[i];

                    body[shown.iElement].SetActive(true);
                }

            }
            
        }

        if (SPEED_UP == m_state)
        {
            if (m_len < m_maxLen)
            {
                m_len++;
            }

            // Starting from 1000 with a step of −100, the pause reaches 0 after ten ticks. By then
            // the tail has grown to its 5-cell cap, and the state moves to SPEED_MAX.
            if (m_pause <= 1)
            {
                setState(SPEED_MAX);
            }
        }
        else if (SPEED_MAX == m_state)
        {
            maxTime++;

            if (bFirstStop)
            {

                tgResult target = (tgResult)m_getResult[0];//进行一次判断
                // With speed 1 this is the target plus 13, and the slowdown takes exactly 11
                // ticks, so 13 + 11 = 24 brings the head back onto the target. Example: for target
                // 5, slowing starts when the head reaches cell 18 and ends on cell 5. Adding
                // MAX_LIGHT keeps the value positive.
                int slowStart = target.iElement + MAX_LIGHT - 4 * m_speed - 7;

                // A first stop needs at least 80 full-speed ticks, about 8 s at 0.1 s each, before
                // slowing can begin.
                if ((maxTime >= 80) && (m_index % MAX_LIGHT == slowStart % MAX_LIGHT))
                {

                    maxTime = 0;

                    setState(SPEED_DOWN);

                }
            }
            else
            {

                tgResult target = (tgResult)m_getResult[0];//进行一次判断
                int slowStart = target.iElement + MAX_LIGHT - 4 * m_speed - 7;

                if ((maxTime >= 2) && (m_index % MAX_LIGHT == slowStart % MAX_LIGHT))
                {

                    maxTime = 0;

                    setState(SPEED_DOWN);

                }
            }

        }
        else if (SPEED_DOWN == m_state)
        {
            
            // The tail shrinks only once the pause passes 500, which happens in the 2000-and-up
            // phase. The first rule takes it from 5 to 4 to 3 to 2, and the second from 2 to 1,
            // leaving one light at the stop.
            if (m_len > 2 && m_pause > 500)//慢慢减少
            {
                m_len--;
            }
            else if (m_len > 1 && m_pause > 800)//快速停止
            {
                m_len--;
            }

            // The pause rises 1, 51, 101, 151, 201 over four ticks. At 201 it jumps to 2000 with
            // step 1, and seven more ticks reach 2007 and stop: eleven ticks in all, the last
            // seven about 0.4 s apart.
            if (201 == m_pause)
            {
                m_pauseStep = 1;
                m_pause = 2000;
            }

            if (2007 == m_pause)
            {
                 m_pause = 0;

                 setState(SPEED_PAUSE);
            }
        }
        else if (SPEED_PAUSE == m_state)
        {
             setState(SPEED_STOP);
        }


    }

    //初始化
    public int init()
    {


        // Seeds Unity's random generator with the current millisecond, a value from 0 to 999.
        UnityEngine.Random.seed = System.DateTime.Now.Millisecond;

        Debug.Log("nowTime" + DateTime.Now);

        return 2;
    }

    /// <summary>
    /// 初始化所有点亮灯的颜色
    /// </summary>
    public void initLight()
    {

        for (int i = 0; i < MAX_LIGHT; i++)
        {
            if (null != mLight[i])
            {
               
                mLightAnim[i].enabled = false;


                mLightAnim[i].transform.gameObject.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }
    }

    /// <summary>
    /// 开始结果
    /// 转动的参数
    /// </summary>
    /// <param name="startPoint"></param>
    public void StartGameValue(int startPoint, int type,bool first)
    {
        //播放跑灯
        MusicMngr.GetSingleton().playRunLight();

        iResult_type = type;

        initLight();

        // −1 leaves the head where the previous run stopped.
        if (-1 == startPoint)
        {
        }
        else
        {
            m_index = startPoint;
        }

        m_iGameState = GAME_START;
        // m_getResult[0] is read here, so the list must already be filled before this call.
        tgResult target = (tgResult)m_getResult[0];
        
        Debug.Log("跑灯类获得游戏结果" + target.iElement + "位置" + target.iSynPos);
        //获得第一次的请求

        bFirstStop = first;

        if(first)
        {
           
            m_shownResults.Clear();//清空临时的数据,可以让特效出来
        }
        else
        {

        }

        startGame();  // 前半段跑灯马铃声，后半段特效马铃声
    }

 

    public void FixedUpdate()
    {

       

    }


    public void initGame()
    {
        for (int i = 0; i < MAX_LIGHT; i++)
        {
            body[i].SetActive(false);
        }
    }

    public void startGame()
    {

        m_speed = 1;
        setState(SPEED_UP);
    }

    public void setState(int state)
    {
        m_state = state;


        switch (state)
        {

            case SPEED_STOP:
                {

                }
                break;
            case SPEED_UP:
                {
                    m_len = 1;
                    m_pause = 1000;
                    m_pauseStep = -100;
                }
                break;
            case SPEED_DOWN:
                {

                    // Keeps the direction but forces a step of magnitude 1, which the 11-tick
                    // landing computed in SPEED_MAX depends on.
                    if (m_speed < 0)
                    {
                        m_speed = -1;
                    }
                    else
                    {
                        m_speed = 1;
                    }

                    m_pause = 1;
                    m_pauseStep = 50;
                }
                break;
            case SPEED_MAX:
                {
                    m_pause = 500;
                    m_pauseStep = 0;
                }
                break;
            case SPEED_PAUSE: //触发特效【此时获得的停顿的位置】
                {
                    MusicMngr.GetSingleton().stopRunLight();
                    m_pauseStep = 0;
                    m_speed = 0;

                    // Uses element 0, the same entry SPEED_MAX aimed the slowdown at.
                    tgResult target = (tgResult)m_getResult[0];
                    int index = target.iSynPos;
                    //让特效替代图片，达到更炫的目的
                    Debug.Log("-------------------------SPEED_PAUSE"+ target.iElement);
                    m_index = target.iElement;
                    body[m_index].SetActive(true);

                    mLightAnim[m_index].enabled = true;//让结果闪烁
                  

                    //为播放游戏结果的音效
                    if (iResult_type == RESULT_NORMAL)//这里播放停止的声音
                    {
                        // Twelve result sounds cover 24 cells, so cells 5 and 17 both play sound
                        // 5.
                        MusicMngr.GetSingleton().playResult(m_index % 12);

                    }
                    else if (iResult_type == RESULT_LIGHT)
                    {
                        // For the special types, this value replaces iSynPos in what
                        // runResultDispatch receives.
                        index = 12;
                        MusicMngr.GetSingleton().playResult(12);

                    }
                    else if (iResult_type == RESULT_LIGHT+1)//连续奖
                    {
                        index = 13;
                        // Lights and blinks every pending result, including the target, before the
                        // target is removed from the list.
                        for (int i = 0; i < m_getResult.Count; i++)
                        {
                            tgResult pending = (tgResult)m_getResult[i];
                            body[pending.iElement].SetActive(true);
                            mLightAnim[pending.iElement].enabled = true;

                        }
                            MusicMngr.GetSingleton().playResult(13);
                    }
                    else if (iResult_type == RESULT_LIGHT +2)//独特奖
                    {
                        index = 14;

                        for (int i = 0; i < m_getResult.Count; i++)
                        {
                            tgResult pending = (tgResult)m_getResult[i];
                            body[pending.iElement].SetActive(true);

                            mLightAnim[pending.iElement].enabled = true;

                        }

                        MusicMngr.GetSingleton().playResult(14);
                    }

                    //将运行中的灯加入到结果中的集合
                    m_shownResults.Add(target);

                    m_iGameState = GAME_END;
                    //将获得的结果移除
                    m_getResult.Remove(target);


                    // Stopping before the callback means the ring is already idle when
                    // runResultDispatch receives index and type.
                    setState(SPEED_STOP); //再将状态置为0
                    if (!System.Object.ReferenceEquals(runResultDispatch, null))
                    {


                        //发送消息，说明获得了结果值
                        runResultDispatch(index,iResult_type);
                    }
                }
                break;

        }
    }

    #endregion
}
