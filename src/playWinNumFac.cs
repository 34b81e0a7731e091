/*
 * Shows a win amount as a pooled number object. showWinNum picks a scale from the amount, spawns
 * "playWin" from the "AllWinNum" pool, hands it sp_win through showNum, and starts its playWinNum
 * tween from pos at the tower angle.
 */
using UnityEngine;


public class playWinNumFac : MonoBehaviour
{
    public const int MAX_WIN_NUM = 30;
    public Sprite[] sp_win = new Sprite[10];

    public Transform fatherPoint;
    public static playWinNumFac playWinFac;
    public float m_showWinNumScale = 1.5f;

    void Awake()
    {
        playWinFac = this;
        // Overrides any inspector value, so the tiers below always start from 1.5.
        m_showWinNumScale = 1.5f;
    }

    void OnDisable()
    {

    }

    public void showWinNum(int win, Vector3 pos, float towerAngle, Vector3 killPos)
    {
        Vector3 scale = new Vector3(0, 0, 1);

        // Scale starts at 0 and each higher tier adds 0.2 more. With the 1.5 base, a win of 80
        // gives 1.5, 250 gives 1.7 and 20000 gives 2.5.
        if (win < 100)
        {
            scale.x += m_showWinNumScale;
            scale.y += m_showWinNumScale;
        }
        else if (win < 500)
        {
            scale.x += m_showWinNumScale + 0.2f;
            scale.y += m_showWinNumScale + 0.2f;
        }
        else if (win < 1000)
        {
            scale.x += m_showWinNumScale + 0.4f;
            scale.y += m_showWinNumScale + 0.4f;
        }
        else if (win < 5000)
        {
            scale.x += m_showWinNumScale + 0.6f;
            scale.y += m_showWinNumScale + 0.6f;
        }
        else if (win < 10000)
        {
            scale.x += m_showWinNumScale + 0.8f;
            scale.y += m_showWinNumScale + 0.8f;
        }
        else
        {
            scale.x += m_showWinNumScale + 1.0f;
            scale.y += m_showWinNumScale + 1.0f;
        }

        showNum show = new showNum();

        GameObject src = PathologicalGames.PoolManager.Pools["AllWinNum"].Spawn("playWin").gameObject;
        show.init(src, sp_win, false);
        show.showCenter(win);
        playWinNum playWin = src.GetComponent<playWinNum>();
        playWin.play(src, scale, pos, killPos, towerAngle);
    }
}

public class timeAddScore
{
    public int playId;
    public float times;
    public int score;
}
