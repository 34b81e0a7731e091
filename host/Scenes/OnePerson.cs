// The card game scene (game_onePerson) as its scene file holds it: onePersong with its labels, sprites, tweens,
// buttons, history grid and score panel; the chat panel (button_chat) and the volume panel (voiceMngr).
using UnityEngine;
using UnityNetwork;

namespace Host
{
	static class OnePersonScene
	{
		/// <summary>
		/// Builds count labels named prefix plus index under parent and returns them in index
		/// order. For example, ("multi", points, 5) gives multi0 to multi4; a count of 0 gives an
		/// empty array.
		/// </summary>
		static UILabel[] Labels(string prefix, Transform parent, int count)
		{
			UILabel[] list = new UILabel[count];
			for (int i = 0; i < count; i++) list[i] = Build.Label(prefix + i, parent);
			return list;
		}

		[Scene("game_onePerson")]
		static void Make()
		{
			GameObject root = Build.Obj("game_onePerson");
			root.AddComponent<UISprite>().spriteName = "onePersonBackground";
			onePersong g = root.AddComponent<onePersong>();
			Transform t = root.transform;
			g.onePersonAtlas = Build.Add<UIAtlas>("onePersonAtlas", t);
			g.cardAtlas = Build.Add<UIAtlas>("cardAtlas", t);
			g.resultAtlas = Build.Add<UIAtlas>("resultAtlas", t);
			g.playId = Build.Label("playId", t);
			g.userScore = Build.Label("userScore", t);
			g.userOnline = Build.Label("userOnline", t);
			g.endTime = Build.Label("endTime", t);
			g.endTimeText = Build.Label("endTimeText", t);
			g.changci = Build.Label("changci", t);
			g.jushu = Build.Label("jushu", t);
			g.systemmessage = Build.Label("systemmessage", t);

			// The five stake points: spades, hearts, clubs, diamonds, joker.
			Transform points = Build.Obj("points", t).transform;
			// The three label arrays and the buttons below share the same index, so multi2,
			// stake2, total2 and betButton_2 all belong to one stake point.
			g.multiLabel = Labels("multi", points, 5);
			g.scoreLabel = Labels("stake", points, 5);
			g.totalLabel = Labels("total", points, 5);
			g.winPlaneSprite = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				UIButton b = Build.Button("betButton_" + i, points, "point" + i);
				// Steps 130 px per point with 110 px width: i=0 spans x 120 to 230 and i=4 spans x
				// 640 to 750, leaving a 20 px gap between points.
				Widgets.Place(b, 120 + 130 * i, 120, 110, 90);
				g.winPlaneSprite[i] = Build.Sprite("winPlane" + i, points, "winPlane").gameObject;
			}

			// The chips 5 / 10 / 100 / 1000.
			Transform chips = Build.Obj("chips", t).transform;
			string[] chip = { "5", "10", "100", "1000" };
			g.betIndexObj = new UIButton[chip.Length];
			// The button is stored in betIndexObj inside the Place call. The chips land at x 120,
			// 200, 280 and 360, each 70 px wide.
			for (int i = 0; i < chip.Length; i++) Widgets.Place(g.betIndexObj[i] = Build.Button("betIndex_" + chip[i], chips, "chip" + chip[i]), 120 + 80 * i, 30, 70, 70);

			Transform ops = Build.Obj("operators", t).transform;
			Widgets.Place(Build.Button("operator_continue", ops, "continue"), 500, 30, 70, 70);
			Widgets.Place(Build.Button("operator_cancel", ops, "cancel"), 580, 30, 70, 70);
			UIButton auto = Build.Button("operator_person", ops, "auto");
			Widgets.Place(auto, 660, 30, 70, 70);
			// The autoOn sprite is a child of the auto button.
			g.autoButtonChild = Build.Sprite("autoOn", auto.transform, "autoOn").gameObject;
			Widgets.Place(Build.Button("exitButton", t, "exit"), 780, 420, 70, 56);

			// The card: its back or face, flipped by a rotation whose finish reveals the result.
			g.showCard = Build.Obj("showCard", t);
			g.showCarSprite = Build.Sprite("cardSprite", g.showCard.transform);
			g.showCardRotate = g.showCard.AddComponent<TweenRotation>();
			g.showCardRotate.to = new Vector3(0, 180, 0);
			g.showCardRotate.duration = 0.5f;
			// The rotation, and the result tween below, start disabled so nothing moves when the
			// scene loads.
			g.showCardRotate.enabled = false;
			// When the half-turn to 180 on y completes, changeCard runs.
			g.showCardRotate.onFinished.Add(g.changeCard);
			GameObject result = Build.Obj("showResult", t);
			g.showResultTween = result.AddComponent<TweenPosition>();
			g.showResultTween.from = new Vector3(0, -300, 0);
			g.showResultTween.duration = 0.3f;
			g.showResultTween.enabled = false;
			g.showResultSprite = Build.Sprite("resultSprite", result.transform);
			g.showResultScore = Build.Label("resultScore", result.transform);

			// History: 17 columns of 6 cells.
			g.ft_historyColor = Build.Obj("ft_historyColor", t);
			// Makes 17 columns named array0 to array16, each holding 6 labels named huase0 to
			// huase5, for 102 labels in all. The child names repeat from column to column.
			for (int i = 0; i < 17; i++)
			{
				Transform column = Build.Obj("array" + i, g.ft_historyColor.transform).transform;
				for (int j = 0; j < 6; j++) Build.Label("huase" + j, column);
			}
			g.ft_historyCards = Build.Obj("ft_historyCards", t);

			// The players at the table.
			Transform players = Build.Obj("players", t).transform;
			// Both arrays are sized by MAX_PLAY, and each seat gets a head sprite and a name label
			// at the same index.
			g.playHead = new UISprite[onePersong.MAX_PLAY];
			g.playName = new UILabel[onePersong.MAX_PLAY];
			for (int i = 0; i < onePersong.MAX_PLAY; i++)
			{
				g.playHead[i] = Build.Sprite("head" + i, players, "head");
				g.playName[i] = Build.Label("name" + i, players);
			}

			// The score panel: bank and game score, get and save.
			UIButton scoreButton = Build.Button("button_ShowScorePlane", t, "scorePlane");
			Widgets.Place(scoreButton, 10, 420, 70, 56);
			g.go_getScore = Build.Obj("go_getScore", t);
			// The panel's own rect covers x 277 to 577 and y 140 to 340. Its two buttons are
			// placed after it, at x 300 and x 450, so At (which searches the last placed first)
			// returns a button over the panel's rect.
			Widgets.Place(g.go_getScore.transform, 277, 140, 300, 200);
			Build.Label("value_coin", g.go_getScore.transform);
			Build.Label("value_score", g.go_getScore.transform);
			Widgets.Place(Build.Button("button_getScore", g.go_getScore.transform, "getScore"), 300, 150, 100, 40);
			Widgets.Place(Build.Button("button_saveScore", g.go_getScore.transform, "saveScore"), 450, 150, 100, 40);

			// Chat: the chat button shows and hides the panel.
			GameObject chat = Build.Obj("chat", t);
			Widgets.Place(Build.Button("chatButton", chat.transform, "chat"), 90, 420, 70, 56);
			GameObject chatPlane = Build.Obj("chatPlane", chat.transform);
			// The chat panel's rect, like the score panel's, is placed before its contents, so
			// clicks inside it fall to the panel only where no later rect holds the point.
			Widgets.Place(chatPlane.transform, 560, 240, 290, 170);
			g.button_chats = Build.Chat(chatPlane);

			// Volume.
			GameObject voice = Build.Obj("voice", t);
			voiceMngr v = voice.AddComponent<voiceMngr>();
			Widgets.Place(Build.Button("voiceButton", voice.transform, "voice"), 170, 420, 70, 56);
			v.setPlaneObj = Build.Obj("setPlane", voice.transform);
			Widgets.Place(v.setPlaneObj.transform, 250, 300, 300, 110);
			v.music_Slider = Build.Add<UISlider>("musicSlider", v.setPlaneObj.transform);
			// Each slider's onChange is wired to the voiceMngr method for its own channel, music
			// or voice.
			v.music_Slider.onChange.Add(v.Update_music);
			v.voice_Slider = Build.Add<UISlider>("voiceSlider", v.setPlaneObj.transform);
			v.voice_Slider.onChange.Add(v.Update_voice);
		}
	}
}
