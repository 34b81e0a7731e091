// The four fish scenes as their scene files hold them (one builder, by game): the main camera with fishMain and
// the effect factories, the UI root with its labels and buttons, six seats, bullet and fish prefabs, the effect
// pools and the coin columns. Art is blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using FISH;
using PathologicalGames;
using UnityEngine;
using UnityNetwork;

namespace Host
{
	/// <summary>
	/// Builds the four fish scenes and also wraps Commands.Describe so the screen shows seats,
	/// fish, wins and the menu.
	/// </summary>
	static class FishScene
	{
		/// <summary>
		/// Seats sets the seat count, the seat name labels and the lock and score-back art counts.
		/// Kinds gives fish prefabs numbered 1 to 37.
		/// </summary>
		public const int Seats = 6, Kinds = 37;
		/// <summary>
		/// With an explicit static constructor, the field initializers below (and with them the
		/// Describe hook) run once, at the first use of the class or when HostApp forces class
		/// constructors.
		/// </summary>
		static FishScene() { }

		/// <summary>
		/// HostApp.Start registers each of these four methods by its Scene name; each builds the
		/// same layout for its own game.
		/// </summary>
		[Scene("game_fishfrog")] static void Frog() { Make(playShareData.GAME_FISH_JINCHAN); }
		[Scene("game_fishHappy")] static void Happy() { Make(playShareData.GAME_FISH_YULEQUAN); }
		[Scene("game_moneyTree")] static void MoneyTree() { Make(playShareData.GAME_FISH_MONEY_TREE); }
		[Scene("game_nmw")] static void Nmw() { Make(playShareData.GAME_FISH_NMW); }

		/// <summary>Odds of a fish kind, as the stand-in server pays them.</summary>
		public static int Odds(int kind) { return kind <= 10 ? kind + 1 : kind <= 16 ? 5 * (kind - 8) : 10 * (kind - 12); }

		/// <summary>The kind a same-kind chain fish of this game takes with it (fishConfig.classs), or -1.</summary>
		static int SameClass(int game, int kind)
		{
			// Only these three games have same-kind chain fish: JINCHAN kind 30 gives 4,
			// MONEY_TREE kind 25 gives 1, NMW kind 31 gives 6. Every kind in YULEQUAN gives -1.
			if (game == playShareData.GAME_FISH_JINCHAN && kind > 26 && kind < 36) return kind - 26;
			if (game == playShareData.GAME_FISH_MONEY_TREE && kind > 24 && kind < 35) return kind - 24;
			if (game == playShareData.GAME_FISH_NMW && kind > 25 && kind < 32) return kind - 25;
			return -1;
		}

		static void Make(int game)
		{
			GameObject camGo = Build.Obj("Main Camera", null, "MainCamera");
			camGo.transform.position = new Vector3(0, 0, -10);
			camGo.AddComponent<Camera>().orthographicSize = 4.8f;
			fishMain main = camGo.AddComponent<fishMain>();
			playWinNumFac winFac = camGo.AddComponent<playWinNumFac>();
			// The ten win sprites are named win0 to win9, so DigitsOf can read a digit from the
			// last character of a name.
			winFac.sp_win = Build.Art("win", 10);
			camGo.AddComponent<playFishNetFac>();
			camGo.AddComponent<shakeScreen>();
			camGo.AddComponent<AndroidTouch>();
			main.background = Build.Add<SpriteRenderer>("background");
			main.backgrounds = Build.Art("background", 3);
			GameObject back = Build.Obj("backMusic");
			back.AddComponent<AudioSource>();
			// The backMusic component also becomes main.waveMusic, and each clip array on it gets
			// 3 clips.
			Build.BlankClips(main.waveMusic = back.AddComponent<music>(), field => 3);
			Build.BlankClips(Build.Add<playMusic>("sounds"), field => 3);

			// The UI root (NGUI), its camera and the seat name labels beside it.
			GameObject ui = Build.Obj("UI Root", null, "UIROOT");
			Build.Add<Camera>("Camera", ui.transform, "uiCamera").orthographicSize = 240;
			// One name label per seat: showName0 to showName5.
			for (int i = 0; i < Seats; i++) Build.Label("showName" + i, ui.transform);
			GameObject getScore = Build.Obj("getScore", ui.transform);
			Build.Label("value_coin", getScore.transform);
			Build.Label("value_score", getScore.transform);
			Build.Button("getScoreButton", getScore.transform, "取分");
			Build.Button("saveScoreButton", getScore.transform, "存分");
			Transform chatPlane = Build.Obj("chatPlane", ui.transform).transform;
			Build.Label("netMessage", chatPlane);
			// The main UI is built before the chat panel, so the panel's button_chat can be stored
			// in it.
			fishMainUI mainUI = MainUI(ui.transform);
			main.mainUI = mainUI;
			// Chat: the chat button shows and hides its panel.
			Build.Button("chatButton", chatPlane, "chat");
			mainUI.button_chats = Build.Chat(Build.Obj("chatPanel", chatPlane));

			main.fishParent = Build.Obj("fishes").transform;
			Build.Obj("fishAllBullet", null, "fishAllBullet");
			// Kind k sits at index k-1, so fishPrefabs[0] is kind 1.
			main.fishPrefabs = Enumerable.Range(1, Kinds).Select(k => FishPrefab(game, k)).ToArray();

			// Seat assigns these by position: normal two, normal three, then the two _sp variants.
			// All seats share the same four prefabs.
			GameObject[] bullets = { Bullet("bullet2"), Bullet("bullet3"), Bullet("bullet2_sp"), Bullet("bullet3_sp") };
			main.tPlay = new player[Seats];
			for (int i = 0; i < Seats; i++) main.tPlay[i] = Seat(i, bullets);

			Pools();
			main.coinCtrl = CoinColumns();
		}

		static fishMainUI MainUI(Transform ui)
		{
			fishMainUI mainUI = Build.Add<fishMainUI>("fishMainUI", ui);
			Transform t = mainUI.transform;
			UIButton lockButton = Build.Button("lockButton", t), autoButton = Build.Button("autoButton", t), fastSlowButton = Build.Button("fastSlowButton", t);
			// The button* fields hold each object's UISprite and the sprite* fields hold its
			// UIButton, as the names stand.
			mainUI.buttonLock = lockButton.GetComponent<UISprite>();
			mainUI.spriteLock = lockButton;
			mainUI.buttonAuto = autoButton.GetComponent<UISprite>();
			mainUI.spriteAuto = autoButton;
			mainUI.buttonFastSlow = fastSlowButton.GetComponent<UISprite>();
			mainUI.spriteFastSlow = fastSlowButton;
			mainUI.systemmessage = Build.Label("systemMessage", t);
			mainUI.showMultis = Build.Obj("showMulti", t);
			// Shows kinds 1 to 18 with their odds: 1:2 through 10:11, then 11:15 through 16:40,
			// then 17:50 and 18:60.
			Build.Label("multiples", mainUI.showMultis.transform, string.Join(" ", Enumerable.Range(1, 18).Select(k => k + ":" + Odds(k))));
			// The menu buttons slide down out of sight (hide) and back (show); the tween rests at the shown end.
			TweenPosition menu = mainUI.tween_button_back = Build.Add<TweenPosition>("buttonBack", t);
			menu.from = new Vector3(0, -120);
			menu.duration = 0.3f;
			// Starting at factor 1 with the tween disabled keeps the menu at the shown end;
			// Describe reads 1 as shown, 0 as hidden, and anything between as sliding.
			menu.tweenFactor = 1;
			menu.enabled = false;
			mainUI.tween_button_a = Build.Button("hideButton", t, "隐藏").gameObject;
			mainUI.tween_button_b = Build.Button("showButton", t, "显示").gameObject;
			// Eight entries in all: the five menu buttons, parented under buttonBack so they slide
			// with it, then lock, auto and fastSlow.
			mainUI.ui_button = new[] { "addPowerButton", "decPowerButton", "exitButton", "scoreButton", "multiButton" }
				.Select(name => Build.Button(name, mainUI.tween_button_back.transform, name).gameObject)
				.Concat(new[] { lockButton.gameObject, autoButton.gameObject, fastSlowButton.gameObject }).ToArray();
			mainUI.spriteAtlas = Build.Add<UIAtlas>("fishAtlas", t);
			return mainUI;
		}

		/// <summary>A digit display: children num0 (ones) upward, each a sprite renderer.</summary>
		static GameObject Digits(string name, Transform parent, int count)
		{
			GameObject go = Build.Obj(name, parent);
			// Children num0 to num(count-1); DigitsOf reads them from the highest index down.
			for (int i = 0; i < count; i++) Build.Add<SpriteRenderer>("num" + i, go.transform);
			return go;
		}

		/// <summary>
		/// Seats 1 to 3 run left to right along the bottom edge, and seats 4 to 6 run right to left
		/// along the top.
		/// </summary>
		static readonly Vector3[] seatPos =
		{
			new Vector3(-4.5f, -4.3f), new Vector3(0, -4.3f), new Vector3(4.5f, -4.3f),
			new Vector3(4.5f, 4.3f), new Vector3(0, 4.3f), new Vector3(-4.5f, 4.3f),
		};

		static player Seat(int i, GameObject[] bullets)
		{
			GameObject go = Build.Obj("player" + (i + 1));
			go.transform.position = seatPos[i];
			// The top three seats (i of 3 or more) turn 180 degrees to face down the screen.
			if (i >= Seats / 2) go.transform.eulerAngles = new Vector3(0, 0, 180);
			player p = go.AddComponent<player>();
			p.bulletObj2 = bullets[0];
			p.bulletObj3 = bullets[1];
			p.bulletObj2_SP = bullets[2];
			p.bulletObj3_SP = bullets[3];
			p.sp_bet = Build.Art("bet", 10);
			p.sp_power = Build.Art("power", 10);
			p.sp_id = Build.Art("id", 10);
			p.sp_bigWin = Build.Art("bigWin", 10);
			p.sp_win = Build.Art("win", 10);
			p.sp_fishLock = Build.Art("fishLock", Seats);
			p.scoreBackPicture = Build.Art("scoreBack", Seats);
			p.sp_warningMessage = Build.Art("warning", 4);
			Transform t = go.transform;

			Transform cannon = Build.Obj("cannon", t).transform;
			cannon.localPosition = new Vector3(0, 0.3f);
			Build.Obj("firePos", cannon).transform.localPosition = new Vector3(0, 0.8f);
			Build.Add<SpriteRenderer>("lockLine", cannon);
			Vector3[] corners = { new Vector3(-0.8f, 0), new Vector3(-0.8f, 10), new Vector3(0.8f, 10), new Vector3(0.8f, 0) };
			// Four points marking a rectangle 1.6 wide and 10 tall in front of the cannon.
			for (int k = 0; k < 4; k++) Build.Obj("killRange" + k, cannon).transform.localPosition = corners[k];
			for (int k = 1; k <= 4; k++)
			{
				GameObject barrel = Build.Obj("cannon" + k, cannon);
				barrel.AddComponent<SpriteRenderer>();
				barrel.AddComponent<Animator>();
				GameObject flash = Build.Obj("fire", barrel.transform);
				flash.AddComponent<Animator>();
				flash.AddComponent<playCannonFire>();
			}
			Build.Obj("auto_fire", t);
			Build.Obj("auto_lock", t);
			Digits("playBet", t, 6);
			Digits("playPower", t, 9);
			Digits("playId", t, 2);
			Build.Add<SpriteRenderer>("engineFlag", t);
			Build.Add<SpriteRenderer>("getJiGuang", t);
			Build.Add<SpriteRenderer>("jiGuangTime", t).transform.localPosition = new Vector3(0, 1.5f);
			Build.Obj("jiGuangParticle", cannon);
			Build.Add<SpriteRenderer>("warning", t);
			// SeatState finds this display by the path bigWin/bigWinNum.
			Digits("bigWinNum", Build.Obj("bigWin", t).transform, 7);
			showExplode explode = Build.Add<showExplode>("explode", t);
			explode.explode = Build.Art("explode");
			explode.gameObject.AddComponent<SpriteRenderer>();
			explode.gameObject.AddComponent<EffectScriptSample>();
			explode.gameObject.AddComponent<NcDisableDelayActive>();
			Build.Add<NcDontActive>("preview", explode.transform);
			// Links the explosion to its own trail object; the effect command lists this linked
			// object after the effect itself.
			NcDetachObject.Create(explode.gameObject, Build.Obj("explodeTrail" + (i + 1)));
			Build.Add<SpriteRenderer>("lockId", t);
			Build.Add<SpriteRenderer>("playScoreBack", Build.Obj("playBackground", t).transform);
			return p;
		}

		static GameObject Bullet(string name)
		{
			GameObject b = Build.Obj(name, null, "bullet");
			b.AddComponent<SpriteRenderer>();
			// Gravity is off so bullets move only as the code drives them.
			b.AddComponent<Rigidbody2D>().gravityScale = 0;
			b.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
			b.AddComponent<bullet>();
			return EngineHost.MakePrefab(b);
		}

		static GameObject FishPrefab(int game, int kind)
		{
			GameObject f = Build.Obj("fish" + kind, null, "fish");
			f.AddComponent<SpriteRenderer>();
			f.AddComponent<Animator>();
			// The collider grows with the kind: kind 1 is 0.52 by 0.312, kind 37 is 4.84 by 2.904.
			float size = 0.4f + 0.12f * kind;
			f.AddComponent<BoxCollider2D>().size = new Vector2(size, size * 0.6f);
			f.AddComponent<Rigidbody2D>().gravityScale = 0;
			fishConfig config = f.AddComponent<fishConfig>();
			config.ID = kind;
			config.names = "鱼" + kind;
			// Min and max odds are equal, so kind 20 always pays 80.
			config.minOdds = config.maxOdds = Odds(kind);
			config.classs = SameClass(game, kind);
			return EngineHost.MakePrefab(f);
		}

		static SpawnPool Pool(string name, string tag, params GameObject[] prefabs)
		{
			SpawnPool pool = Build.Add<SpawnPool>(name, null, tag);
			pool.poolName = name;
			// Each object becomes a prefab first, and the pool stores that prefab's transform.
			foreach (GameObject p in prefabs) pool.prefabs.Add(EngineHost.MakePrefab(p).transform);
			return pool;
		}

		static GameObject Pooled(string name, string pool, float delTime, int sprites)
		{
			GameObject go = Build.Obj(name);
			for (int i = 0; i < sprites; i++) Build.Add<SpriteRenderer>("part" + i, go.transform);
			deletePoolObj del = go.AddComponent<deletePoolObj>();
			del.poolName = pool;
			del.delTime = delTime;
			return go;
		}

		static void Pools()
		{
			GameObject[] nets = new[] { "fishNet2_1", "fishNet3_1", "fishNet2_2", "fishNet3_2" }.Select(n => Pooled(n, "AllFishNet", 0.6f, 2)).ToArray();
			Pool("AllFishNet", "All_FishNet", nets);
			// The nets can also be loaded under AllPrefab/prefeb_fish/ by their names.
			foreach (GameObject net in nets) Resources.Register("AllPrefab/prefeb_fish/" + net.name, net);

			GameObject win = Digits("playWin", null, 6);
			win.AddComponent<playWinNum>();
			Pool("AllWinNum", null, win);

			GameObject gold = Build.Obj("gold");
			gold.AddComponent<SpriteRenderer>();
			Pool("AllGold", null, gold);

			// Removed from its pool after 1 second; the nets stay 0.6 seconds.
			GameObject light = Pooled("killSameFishLight", "AllSameLight", 1f, 0);
			light.AddComponent<SpriteRenderer>();
			light.AddComponent<BoxCollider2D>().size = new Vector2(1, 0.3f);
			Pool("AllSameLight", null, light);
		}

		static CoinCylinderArrayCtrl CoinColumns()
		{
			GameObject column = Build.Obj("CoinCylinder");
			column.AddComponent<UISprite>().spriteName = "coinColumn";
			GameObject fly = Build.Obj("FlyCoin", column.transform);
			fly.AddComponent<UISprite>().spriteName = "flyCoin";
			fly.AddComponent<TweenFlyCoin>().tweenCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.3f, 1));
			fly.SetActive(false);
			Build.Label("Value", column.transform);
			column.AddComponent<CylinderMoveUp>();
			GameObject one = Build.Obj("CoinCylinderOnePlyCtrl");
			// This chains three levels: the array controller's prefab is the per-player
			// controller, and its prefab is the coin column.
			one.AddComponent<CoinCylinderOnePlyCtrl>().coinCylinderPrefab = EngineHost.MakePrefab(column).transform;
			Build.Add<Factory>("Factory");
			CoinCylinderArrayCtrl ctrl = Build.Add<CoinCylinderArrayCtrl>("CoinCylinderArray");
			ctrl.coinCylinderPrefab = EngineHost.MakePrefab(one).transform;
			return ctrl;
		}

		// ---- what the screen shows of a fish scene ----

		static readonly Func<Component, string> describeOthers = Commands.Describe;
		/// <summary>
		/// Initializers run in text order, so describeOthers holds Describe as it was before Hook
		/// replaces it.
		/// </summary>
		static readonly bool described = Hook();
		static bool Hook()
		{
			// Seats, fishMain, win displays and the buttonBack tween get their own lines; any
			// other component falls through to the earlier Describe.
			Commands.Describe = c => c is player p ? DescribeSeat(p) : c is fishMain m ? DescribeMain(m) : c is playWinNum w ? "win " + DigitsOf(w.gameObject)
				: c is TweenPosition tp && c.name == "buttonBack" ? "menu " + (tp.tweenFactor >= 1 ? "shown" : tp.tweenFactor <= 0 ? "hidden" : "sliding") : describeOthers(c);
			return true;
		}

		/// <summary>The number a digit display shows, read from its sprites (blank art named by digit).</summary>
		public static string DigitsOf(GameObject display)
		{
			string s = "";
			// Reads from the highest child index down, skipping missing children and blank
			// sprites. If num2, num1 and num0 show bet1, bet0 and bet5, the result is "105".
			for (int i = display.transform.childCount - 1; i >= 0; i--)
			{
				Transform num = display.transform.Find("num" + i);
				SpriteRenderer r = num == null ? null : num.GetComponent<SpriteRenderer>();
				if (r != null && r.sprite != null) s += r.sprite.name[r.sprite.name.Length - 1];
			}
			return s;
		}

		static string DescribeSeat(player p)
		{
			Transform t = p.transform;
			// Seats are numbered from 1 (m_id + 1), and the cannon angle is rounded to whole
			// degrees.
			return string.Format("seat {0} {1}: id {2}, bet {3}, score {4}, cannon {5}, angle {6:F0}, bullets {7}",
				p.m_id + 1, p.m_playNames == null ? "" : "[" + p.m_playNames.text + "]", DigitsOf(t.Find("playId").gameObject),
				DigitsOf(t.Find("playBet").gameObject), DigitsOf(t.Find("playPower").gameObject), p.mCurrentCannon + 1,
				t.Find("cannon").eulerAngles.z, p.bulletCount) + SeatState(p);
		}

		/// <summary>What else a seat shows: its lock, the engine cannon, the laser and its countdown, the big-win banner.</summary>
		static string SeatState(player p)
		{
			Transform t = p.transform;
			string s = "";
			if (t.Find("lockId").gameObject.activeSelf && p.m_fishLocked != null) s += ", locked on fish " + p.m_fishLocked.m_fishConfig.netId;
			if (p.m_engineFlag) s += ", engine cannon";
			// The countdown is the laser time sprite's name with its first three characters
			// dropped.
			if (p.bJiGuangFire) s += ", laser" + (t.Find("jiGuangTime").gameObject.activeSelf ? " " + t.Find("jiGuangTime").GetComponent<SpriteRenderer>().sprite.name.Substring(3) : "");
			if (t.Find("bigWin").gameObject.activeSelf) s += ", big win " + DigitsOf(t.Find("bigWin/bigWinNum").gameObject);
			if (p.playGirlFishCannotFire) s += ", cannot fire";
			return s;
		}

		static string DescribeMain(fishMain m)
		{
			// fManager is private and is read by reflection; while it is null, fishMain adds no
			// screen line.
			fishManager fm = (fishManager)typeof(fishMain).GetField("fManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m);
			if (fm == null) return null;
			int groups = fm.m_fishPool.m_fishGroupList.Count, inGroups = fm.m_fishPool.m_fishGroupList.Cast<fishGroup>().Sum(g => g.m_groupList.Count);
			int coins = EngineHost.SceneObjects.Count(g => g.name == "gold" && g.activeInHierarchy);
			bool still = (bool)typeof(fishMain).GetField("bLockScreen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m);
			// The swimming total adds the fish in the pool list to the fish held in groups.
			return string.Format("fish {0} swimming, {1} in {2} group(s); coins flying {3}", fm.m_fishPool.m_fishPoolList.Count + inGroups, inGroups, groups, coins)
				+ (still ? "; screen locked" : "") + (m.bAutoFire ? "; auto fire" : "") + (m.bAcanAllFire ? "; lock mode" : "");
		}
	}
}
