// The project's prefabs as the asset folder holds them (blank clips and art), made once per start.
using UnityEngine;

namespace Host
{
	public static class Prefabs
	{
		/// <summary>
		/// Set by Make; these are the roots of the three prefabs.
		/// </summary>
		public static GameObject NetServer, MusicServer, LoadProgress;

		public static void Make()
		{
			EngineHost.Build(() =>
			{
				NetServer = Build.Obj("netServer", null, "NetMessage");
				NetServer.AddComponent<ChatClient>();

				MusicServer = Build.Obj("musicServer", null, "MusicMngr");
				MusicMngr music = MusicServer.AddComponent<MusicMngr>();
				// Array sizes by field name: mGameBgMusicClip 10, showResult 15, onePersonWinColor
				// 5, and every other clip array 4.
				Build.BlankClips(music, field => field == "mGameBgMusicClip" ? 10 : field == "showResult" ? 15 : field == "onePersonWinColor" ? 5 : 4);
				for (int i = 0; i < music.mGameBgMusicClip.Length; i++)
					music.mGameBgMusicClip[i].name = i < (int)MusicMngr.MUSIC_BG_MUSIC.GAME_BG_END ? ((MusicMngr.MUSIC_BG_MUSIC)i).ToString() : "GAME_BG_fish" + i;

				LoadProgress = Build.Obj("loadProgress", null, "loadProgress");
				LoadingScenes.ProgressBack(LoadProgress.transform);
				Transform cam = Build.Obj("Camera", LoadProgress.transform).transform;
				cam.gameObject.AddComponent<Camera>();
				// Builds loadProgress/Camera/loadProgress/progress under the prefab root.
				Build.Obj("progress", Build.Obj("loadProgress", cam).transform);
			});
			// Each root becomes a prefab only after all its children are built inside the Build
			// call.
			EngineHost.MakePrefab(NetServer);
			EngineHost.MakePrefab(MusicServer);
			EngineHost.MakePrefab(LoadProgress);
			// Makes a resource load of "MusicMngr" return the music prefab.
			Resources.Register("MusicMngr", MusicServer);
		}
	}
}
