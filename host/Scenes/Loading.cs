// The loading scenes as their scene files hold them: the boot scene (InitLoadResource, Loading) and loadProgress
// (setProgressBack, or InitLoadGame with --preloader); InitLogin at the head of every game scene; the bundles' prefabs and
// the loading bar's textures as the asset folder holds them.
using System;
using System.IO;
using System.Xml;
using UnityEngine;

namespace Host
{
	public static class LoadingScenes
	{
		/// <summary>The game scenes setProgressBack opens for GAME_LOAD_GAME 1..8; each one's bundle and XML share its name.</summary>
		public static readonly string[] Games = { "game_fishfrog", "game_fishHappy", "game_horse", "game_onePerson", "game_cattles", "game_moneyTree", "game_luckLion", "game_nmw" };

		static LoadingScenes()
		{
			Func<Component, string> describe = Commands.Describe;
			Commands.Describe = c =>
			{
				if (c is Camera && c.transform.parent != null && c.transform.parent.tag == "loadProgress")
					return "loading overlay, progress " + c.transform.FindChild("loadProgress/progress").localScale.x.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
				return describe(c);
			};
		}

		/// <summary>After the scenes are registered: each game scene begins with InitLogin; the assets the loaders find.</summary>
		public static void Register()
		{
			foreach (string game in Games)
			{
				Action scene = EngineHost.SceneBuilder(game) ?? (() => { });
				EngineHost.RegisterScene(game, () =>
				{
					Build.Add<InitLogin>("InitLogin").modleName = game;
					scene();
				});
			}
			foreach (string file in Directory.GetFiles(Path.Combine(Application.streamingAssetsPath, "AllXml"), "*.xml"))
			{
				XmlDocument xml = new XmlDocument();
				xml.Load(file);
				foreach (XmlNode node in xml.SelectNodes("//gameObject"))
				{
					string name = node.Attributes["objectAsset"].Value;
					GameObject prefab = null;
					EngineHost.Build(() => prefab = Build.Obj(name));
					AssetBundle.RegisterPrefab(name, EngineHost.MakePrefab(prefab));
				}
			}
			Resources.Register("LoadingProgress/WinBackground", new Texture2D(1, 1) { name = "WinBackground" });
			Resources.Register("LoadingProgress/OptionItemBack", new Texture2D(1, 1) { name = "OptionItemBack" });
		}

		[Scene("boot")]
		static void Boot()
		{
			InitLoadResource init = Build.Add<InitLoadResource>("InitLoadResource");
			init.musicServer = Prefabs.MusicServer;
			init.netServer = Prefabs.NetServer;
			init.loadProgress = Prefabs.LoadProgress;
			Build.Add<Loading>("Loading");
		}

		[Scene("loadProgress")]
		static void LoadProgress()
		{
			Transform root = Build.Obj("loadProgress").transform;
			if (HostApp.Settings.Preloader)
			{
				InitLoadGame load = root.gameObject.AddComponent<InitLoadGame>();
				load.progressBar = Build.Add<UISlider>("progressBar", root);
				load.lblStatus = Build.Label("lblStatus", root);
				return;
			}
			ProgressBack(root);
		}

		/// <summary>setProgressBack with its two renderers, 8 logos and 2 backgrounds.</summary>
		public static void ProgressBack(Transform root)
		{
			setProgressBack back = root.gameObject.AddComponent<setProgressBack>();
			back.loadBack = Build.Add<SpriteRenderer>("loadBack", root);
			back.loadLogo = Build.Add<SpriteRenderer>("loadLogo", root);
			back.backLogo = Build.Art("logo", 8);
			back.backSprite = Build.Art("background", 2);
		}
	}
}
