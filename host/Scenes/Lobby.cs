// The lobby scene as its scene file holds it: selectGame with its figures, the game carousel under a centre-on-child,
// the account-service, scroll, sound and exit buttons, and the share panel with its URL label.
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Builds the game-selection lobby and adds three console commands: a one-finger drag, a report
	/// on the carousel's state, and a print of the clipboard.
	/// </summary>
	static class LobbyScene
	{
		[Scene("selectGame")]
		static void Make()
		{
			GameObject root = Build.Obj("selectGame");
			root.AddComponent<UISprite>().spriteName = "selectGameBackground";
			selectGame lobby = root.AddComponent<selectGame>();
			Transform t = root.transform;
			lobby.selectGameAtlas = Build.Add<UIAtlas>("selectGameAtlas", t);
			lobby.publicAtlas = Build.Add<UIAtlas>("publicAtlas", t);
			lobby.userID = Build.Label("userID", t);
			lobby.userScore = Build.Label("userScore", t);
			lobby.userOnline = Build.Label("userOnline", t);
			lobby.warnMessage = Build.Label("warnMessage", t);
			lobby.currentSoundBt = Build.Button("soundButton", t, "喇叭开");

			lobby.playScrollBar = Build.Add<UIScrollBar>("scrollBar", t);
			Transform view = Build.Obj("scrollView", t).transform;
			// The centre-on-child sits on the grid under the scroll view, and the eight game icons
			// below become its children.
			lobby.centChild = Build.Add<UICenterOnChild>("grid", view);
			// The centre-on-child and the lobby share one UIScrollBar, so the carousel command's
			// scroll value is this bar's value.
			lobby.centChild.scrollBar = lobby.playScrollBar;
			lobby.selectGameSp = new UISprite[8];
			for (int i = 0; i < 8; i++)
			{
				UIButton icon = Build.Button("game" + i, lobby.centChild.transform, "game" + i);
				// Each icon carries its index as buttonId, so game0 has id 0 and game7 has id 7.
				icon.gameObject.AddComponent<defineId>().buttonId = i;
				lobby.selectGameSp[i] = icon.GetComponent<UISprite>();
				// The carousel command prints this width for each icon, in child order.
				lobby.selectGameSp[i].width = 160;
			}
			// These buttons are built but not stored on the lobby; each button's name is also
			// passed as its third argument.
			foreach (string button in new[] { "leftButton", "rightButton", "passwordButton", "giveScoreButton", "payScoreButton",
				"upScoreButton", "downScoreButton", "exitButton", "shareButton" })
				Build.Button(button, t, button);

			lobby.shareObj = Build.Obj("sharePanel", t);
			lobby.labelText = Build.Label("shareUrl", lobby.shareObj.transform, "http://www.caldavik.example/share");
			Build.Button("copyButton", lobby.shareObj.transform, "copyButton");
		}

		/// <summary>drag x1 y1 x2 y2: one finger goes down at the first point, moves to the second and lifts, a frame each.</summary>
		[Command("drag", "drag <x1> <y1> <x2> <y2>")]
		static double Drag(string rest)
		{
			// Splits on spaces and drops empty entries. The invariant culture makes "1.5" parse
			// the same in any locale; with fewer than four numbers, p[3] throws, and any extra
			// numbers are ignored.
			float[] p = System.Array.ConvertAll(rest.Split(' ', System.StringSplitOptions.RemoveEmptyEntries),
				x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture));
			Vector2 from = new Vector2(p[0], p[1]), to = new Vector2(p[2], p[3]);
			Input.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
			// The delta is the whole move. For example, from (100,200) to (300,200) gives (200,0).
			Input.QueueTouches(new[] { new Touch { position = to, deltaPosition = to - from, phase = TouchPhase.Moved } },
				new[] { new Touch { position = to, phase = TouchPhase.Ended } });
			return 0;
		}

		[Command("carousel", "carousel")]
		static double Carousel(string rest)
		{
			// This is null when the scene has no UICenterOnChild, as in any scene other than the
			// lobby.
			UICenterOnChild centre = (UICenterOnChild)Commands.FindComponent("UICenterOnChild");
			if (centre == null) { System.Console.WriteLine("no carousel in scene " + EngineHost.SceneName); return 0; }
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "scroll bar {0:0.00}, centred {1}, widths",
				centre.scrollBar.value, centre.centeredObject != null ? centre.centeredObject.name : "-");
			// Walks only the direct children of the grid, and each child must have a UISprite.
			foreach (Transform icon in centre.transform) sb.Append(" " + icon.GetComponent<UISprite>().width);
			System.Console.WriteLine(sb);
			return 0;
		}

		[Command("clipboard", "clipboard")]
		static double Clipboard(string rest) { System.Console.WriteLine("clipboard: " + GUIUtility.systemCopyBuffer); return 0; }
	}
}
