/*
 * Animates a pooled win-number object from a small start scale to a target scale over three
 * seconds with an elastic ease, then returns it to the "AllWinNum" pool.
 */
using System.Collections;
using UnityEngine;


public class playWinNum : MonoBehaviour
{
    GameObject mc_winNum;
    float m_showWinNumScale;
    Vector3 m_killFishPos;

    public void play(GameObject winNum, Vector3 scale, Vector3 from, Vector3 to, float angle)
    {
        mc_winNum = winNum;
        m_killFishPos = to;
        winNum.transform.position = from;
        winNum.transform.localScale = new Vector3(0.5f, 0.5f, 5);
        winNum.transform.eulerAngles = new Vector3(0, 0, angle);
        Hashtable ht = new Hashtable();
        ht.Add("easeType", iTween.EaseType.easeOutElastic);
        ht.Add("scale", scale);
        ht.Add("time", 3f);
        // iTween calls showWinNumEnd on this GameObject when the tween ends. That method despawns
        // this component's own transform, which playWinNumFac also passes in as winNum.
        ht.Add("oncomplete", "showWinNumEnd");
        ht.Add("oncompleteparams", winNum);
        ht.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(winNum, ht);
    }

    void showWinNumEnd(GameObject obj)
    {
        PathologicalGames.PoolManager.Pools["AllWinNum"].Despawn(gameObject.transform);
    }
}
