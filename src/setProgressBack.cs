/*
 * Drives the loading screen. In Awake it picks the background and logo sprites from the current
 * game id in the shared playShareData instance, and in Start it loads the next scene straight
 * away. The scene choice reads static playShareData flags, and the leave-game flag takes priority
 * over the GAME_LOAD_GAME number. Awake runs before Start, so shareData is still null when the
 * sprites are chosen, and each helper fetches it on demand.
 */
using UnityEngine;
using System.Collections;
using UnityNetwork;

public class setProgressBack : MonoBehaviour {

    /// <summary>
    /// Shared game state, fetched from playShareData.getInstance() by whichever method needs it
    /// first.
    /// </summary>
    private playShareData shareData;

    public SpriteRenderer loadBack;

    public SpriteRenderer loadLogo;

    /// <summary>
    /// Logos are indexed in updateLogo's order: JINCHAN 0, YULEQUAN 1, 3dHORSE 2, PERSON 3, CATTLE
    /// 4, MONEY_TREE 5, LUCK_LION 6, NMW 7.
    /// </summary>
    public Sprite[] backLogo = new Sprite[5];

    /// <summary>
    /// Index 0 serves the JINCHAN, YULEQUAN, 3dHORSE, PERSON, CATTLE and NMW games; index 1 serves
    /// every other game id.
    /// </summary>
    public Sprite[] backSprite = new Sprite[2];


	// Use this for initialization
    void Awake() {
        // Sprites are set in Awake so the screen shows the right art before Start switches scenes.
        updateValue();
    }

    /// <summary>
    /// Waits the given number of seconds, then loads the FISH_HALL_FROG scene.
    /// </summary>
    IEnumerator NcDelayActive(float times)
    {
        yield return new WaitForSeconds(times);

        // 加载场景  （马上注销退出）
        Application.LoadLevel(playShareData.FISH_HALL_FROG);

        yield break;
    }

	// Use this for initialization
	void Start () {

        if (shareData == null)
        {
            shareData = playShareData.getInstance();
        }

        // OUT_GAME is cleared before loading the hall, so the next pass through this screen falls
        // back to the choice by GAME_LOAD_GAME.
        if (playShareData.OUT_GAME)
        {
            playShareData.OUT_GAME = false;

            Application.LoadLevel(playShareData.FISH_HALL_FROG);

        }
        else if (playShareData.GAME_LOAD_GAME == 0)
        {
            // GAME_LOAD_GAME 0 returns to login, and 1 to 8 each map to one game scene. Any other
            // value loads nothing and leaves this screen up.
            Application.LoadLevel("login");

        }else if (playShareData.GAME_LOAD_GAME == 1)
        {
            Application.LoadLevel("game_fishfrog");

        }
        else if (playShareData.GAME_LOAD_GAME == 2)
        {
            Application.LoadLevel("game_fishHappy");

        }
        else if (playShareData.GAME_LOAD_GAME == 3)
        {
            Application.LoadLevel("game_horse");

        }
        else if (playShareData.GAME_LOAD_GAME == 4)
        {
            Application.LoadLevel("game_onePerson");
        }
        else if (playShareData.GAME_LOAD_GAME == 5)
        {
            Application.LoadLevel("game_cattles");

        }
        else if (playShareData.GAME_LOAD_GAME == 6)
        {
            Application.LoadLevel("game_moneyTree");

        }
        else if (playShareData.GAME_LOAD_GAME == 7)
        {
            Application.LoadLevel("game_luckLion");

        }
        else if (playShareData.GAME_LOAD_GAME == 8)
        {

            Application.LoadLevel("game_nmw");
        }
    }


    // 背景颜色修改
    public void updateValue()
    {
        // Background is set first, then logo. Each helper resolves shareData itself, so either one
        // can also be called alone.
        updateBack();
        updateLogo();
    }

    private void updateLogo()
    {
        if (shareData == null)
        {
            shareData = playShareData.getInstance();
        }

        // Each game matches both its id and its id + 100. For example, if GAME_FISH_CATTLE were 5,
        // then both 5 and 105 would pick backLogo[4].
        if (shareData.play_currentGame == playShareData.GAME_FISH_JINCHAN || shareData.play_currentGame == playShareData.GAME_FISH_JINCHAN + 100)
        {
            Debug.Log("进入金蟾捕鱼游戏。。。。。");

            loadLogo.sprite = backLogo[0];

        }
        else if (shareData.play_currentGame == playShareData.GAME_FISH_YULEQUAN || shareData.play_currentGame == playShareData.GAME_FISH_YULEQUAN + 100)
        {
            Debug.Log("进入娱乐圈游戏。。。。。");

            loadLogo.sprite = backLogo[1];

        }
        else if (shareData.play_currentGame == playShareData.GAME_FISH_3dHORSE || shareData.play_currentGame == playShareData.GAME_FISH_3dHORSE + 100)
        {
            Debug.Log("进入3D宝马游戏。。。。。");

            loadLogo.sprite = backLogo[2];

        }
        else if (shareData.play_currentGame == playShareData.GAME_FISH_PERSON || shareData.play_currentGame == playShareData.GAME_FISH_PERSON + 100)
        {
            Debug.Log("进入单挑游戏。。。。。");

            loadLogo.sprite = backLogo[3];

        }
        else if (shareData.play_currentGame == playShareData.GAME_FISH_CATTLE || shareData.play_currentGame == playShareData.GAME_FISH_CATTLE + 100)
        {
            Debug.Log("进入牛牛游戏。。。。。");

            loadLogo.sprite = backLogo[4];

        }
        else if (shareData.play_currentGame == playShareData.GAME_FISH_MONEY_TREE || shareData.play_currentGame == playShareData.GAME_FISH_MONEY_TREE + 100)
        {
            Debug.Log("进入摇钱树游戏。。。。。");

            loadLogo.sprite = backLogo[5];

        }
        else if (shareData.play_currentGame == playShareData.GAME_FISH_LUCK_LION || shareData.play_currentGame == playShareData.GAME_FISH_LUCK_LION + 100)
        {
            Debug.Log("进入幸运六狮游戏。。。。。");

            loadLogo.sprite = backLogo[6];

        }
        else if (shareData.play_currentGame == playShareData.GAME_FISH_NMW || shareData.play_currentGame == playShareData.GAME_FISH_NMW + 100)
        {
            Debug.Log("进入牛魔王游戏。。。。。");

            loadLogo.sprite = backLogo[7];

        }
        else
        {
            // Unknown game ids clear the logo instead of keeping the previous sprite.
            loadLogo.sprite = null;
        }
    }

    private void updateBack()
    {
        if (shareData == null)
        {
            shareData = playShareData.getInstance();
        }


        // Matching works the same way as in updateLogo, but MONEY_TREE and LUCK_LION have no
        // branch here and fall through to backSprite[1].
        if (shareData.play_currentGame == playShareData.GAME_FISH_JINCHAN || shareData.play_currentGame == playShareData.GAME_FISH_JINCHAN + 100)
        {
            Debug.Log("进入金蟾捕鱼游戏。。。。。");

            loadBack.sprite = backSprite[0];

        } else if (shareData.play_currentGame == playShareData.GAME_FISH_YULEQUAN || shareData.play_currentGame == playShareData.GAME_FISH_YULEQUAN + 100)
        {
            Debug.Log("进入娱乐圈游戏。。。。。");

            loadBack.sprite = backSprite[0];

        } else if (shareData.play_currentGame == playShareData.GAME_FISH_3dHORSE || shareData.play_currentGame == playShareData.GAME_FISH_3dHORSE+100)
        {
            Debug.Log("进入3D宝马游戏。。。。。");

            loadBack.sprite = backSprite[0];

        } else if (shareData.play_currentGame == playShareData.GAME_FISH_PERSON || shareData.play_currentGame == playShareData.GAME_FISH_PERSON + 100)
        {
            Debug.Log("进入单挑游戏。。。。。");

            loadBack.sprite = backSprite[0];

        }else if (shareData.play_currentGame == playShareData.GAME_FISH_CATTLE || shareData.play_currentGame == playShareData.GAME_FISH_CATTLE + 100)
        {
            Debug.Log("进入牛牛游戏。。。。。");

            loadBack.sprite = backSprite[0];

        } 
        else if (shareData.play_currentGame == playShareData.GAME_FISH_NMW || shareData.play_currentGame == playShareData.GAME_FISH_NMW + 100)
        {
            Debug.Log("进入牛魔王游戏。。。。。");

            loadBack.sprite = backSprite[0];

        }
        else
        {
            // Fallback background for any game id not matched above.
            loadBack.sprite = backSprite[1];
        }

    }


}
