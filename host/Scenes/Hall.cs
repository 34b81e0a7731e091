// The table hall as its scene file holds it: fishHall with its widgets, the scroll view with three table rows,
// and the row prefabs (6 and 8 seats) under the Resources paths fishHall loads.
using UnityEngine;

namespace Host
{
	static class HallScene
	{
		static GameObject atlas;

		[Scene("hallScene")]
		static void Make()
		{
			MakePrefabs();
			GameObject root = Build.Obj("hallScene");
			Transform t = root.transform;
			fishHall hall = root.AddComponent<fishHall>();
			hall.hallAtlas = atlas.GetComponent<UIAtlas>();
			hall.userID = Build.Label("userID", t);
			hall.userScore = Build.Label("userScore", t);
			hall.userOnline = Build.Label("userOnline", t);
			hall.warnMessage = Build.Label("warnMessage", t);
			hall.logoSprite = Build.Sprite("logo", t);
			hall.playScrollBar = Build.Add<UIScrollBar>("scrollBar", t);
			hall.currentSoundBt = Build.Button("soundButton", t, "喇叭开");
			foreach (string button in new[] { "exitButton", "leftButton", "rightButton" })
				Build.Button(button, t, button);
			hall.corssSetObj = Resources.Load("AllPrefab/hall/corssSet") as GameObject;
			hall.corssSetObj2 = Resources.Load("AllPrefab/hall/corssSet2") as GameObject;

			Transform view = Build.Add<UIScrollView>("scrollView", t).transform;
			Transform rows = Build.Add<UIWrapContent>("All_corssSet", view, "All_corssSet").transform;
			for (int i = 0; i < 3; i++) Row("corssSet" + i, rows, 8);
			Commands.DescribeHall();
		}

		/// <summary>The row prefabs, made once a start (Resources is emptied by each start).</summary>
		static void MakePrefabs()
		{
			if (Resources.Load("AllPrefab/hall/corssSet") != null) return;
			atlas = EngineHost.MakePrefab(Build.Obj("hallAtlas"));
			atlas.AddComponent<UIAtlas>();
			GameObject six = EngineHost.MakePrefab(Row("corssSet", null, 6));
			GameObject eight = EngineHost.MakePrefab(Row("corssSet2", null, 8));
			Resources.Register("AllPrefab/hall/corssSet", six);
			Resources.Register("AllPrefab/hall/corssSet2", eight);
			Resources.Register("AllPrefab/hall/corssSett", eight);
		}

		/// <summary>One table row: updateSeat and the children it looks up under Label1.</summary>
		static GameObject Row(string name, Transform parent, int seats)
		{
			GameObject row = Build.Obj(name, parent);
			row.AddComponent<updateSeat>().atlasSprite = atlas.GetComponent<UIAtlas>();
			Transform label1 = Build.Obj("Label1", row.transform).transform;
			for (int i = 0; i < seats; i++)
			{
				Build.Button("Button" + i, label1, "小箭头").gameObject.AddComponent<fishHallButton>();
				Build.Label("name" + i, label1);
				Build.Sprite("Sprite" + i, label1, "head").gameObject.SetActive(false);
			}
			Build.Label("Label", label1);
			Build.Sprite("Sprite", label1);
			return row;
		}
	}
}
