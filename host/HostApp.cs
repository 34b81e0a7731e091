// The start's engine part: settings that point the code at this machine, the scenes, a fresh program state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityNetwork;

namespace Host
{
	public class Settings
	{
		/// <summary>Where the stand-in server listens; every ip_port row is pointed here.</summary>
		public string ServerHost = "127.0.0.1";
		public int ServerPort = 45683;
		/// <summary>The stand-in web folder (public.xml, bundles), read through a file URL.</summary>
		public string WebFolder = Path.Combine(HostApp.RepoRoot, "stubs", "web");
		/// <summary>The PlayerPrefs file; null keeps prefs in memory.</summary>
		public string PrefsFile = Path.Combine(HostApp.RepoRoot, "host", "run", "prefs.txt");
		public string FirstScene = "boot";
		/// <summary>loadProgress holds the bundle preloader InitLoadGame in place of setProgressBack.</summary>
		public bool Preloader;

		public static Settings FromArgs(string[] args)
		{
			Settings s = new Settings();
			for (int i = 0; i < args.Length; i += 2)
				switch (args[i])
				{
					case "--port": s.ServerPort = int.Parse(args[i + 1]); break;
					case "--web": s.WebFolder = Path.GetFullPath(args[i + 1]); break;
					case "--prefs": s.PrefsFile = Path.GetFullPath(args[i + 1]); break;
					case "--scene": s.FirstScene = args[i + 1]; break;
					case "--preloader": s.Preloader = true; i--; break;
				}
			return s;
		}
	}

	/// <summary>Marks a static method that builds a scene's objects the way its scene file would.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class SceneAttribute : Attribute
	{
		public readonly string Name;
		public SceneAttribute(string name) { Name = name; }
	}

	public static class HostApp
	{
		public static Settings Settings { get; private set; }
		static Dictionary<FieldInfo, object> initialStatics;

		public static string RepoRoot
		{
			get
			{
				string dir = AppContext.BaseDirectory;
				while (dir != null && !Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
				return dir ?? Directory.GetCurrentDirectory();
			}
		}

		/// <summary>Starts the program afresh: engine, program statics, settings, scenes, and the first scene.</summary>
		public static void Start(Settings settings)
		{
			Settings = settings;
			EngineHost.Reset();
			ResetProgramStatics();
			if (settings.PrefsFile != null) Directory.CreateDirectory(Path.GetDirectoryName(settings.PrefsFile));
			PlayerPrefs.FilePath = settings.PrefsFile;
			Application.streamingAssetsPath = Path.Combine(RepoRoot, "src", "StreamingAssets");

			playShareData share = playShareData.getInstance();
			for (int p = 0; p < playShareData.IP_COUNT; p++)
			{
				share.ip_port[p, 0] = settings.ServerHost;
				share.ip_port[p, 1] = settings.ServerPort.ToString();
			}
			string web = new Uri(Path.GetFullPath(settings.WebFolder) + Path.DirectorySeparatorChar).AbsoluteUri;
			playShareData.IP_web = web;
			playShareData.IP_local = web;

			foreach (FieldInfo f in typeof(playShareData).GetFields(BindingFlags.Static | BindingFlags.Public))
				if (f.Name.StartsWith("FISH_") && f.FieldType == typeof(string)) EngineHost.RegisterScene((string)f.GetValue(null), () => { });
			EngineHost.RegisterScene("game_cattles", () => { });
			foreach (Type t in typeof(HostApp).Assembly.GetTypes())
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					SceneAttribute a = m.GetCustomAttribute<SceneAttribute>();
					if (a != null) EngineHost.RegisterScene(a.Name, (Action)Delegate.CreateDelegate(typeof(Action), m));
				}
			LoadingScenes.Register();
			Prefabs.Make();
			EngineHost.LoadSceneNow(settings.FirstScene);
		}

		/// <summary>A new run of the program starts with its static fields as the program first had them.</summary>
		static void ResetProgramStatics()
		{
			Assembly program = typeof(playShareData).Assembly;
			if (initialStatics == null)
			{
				initialStatics = new Dictionary<FieldInfo, object>();
				foreach (Type t in program.GetTypes())
				{
					if (t.ContainsGenericParameters) continue;
					RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null);
				}
				return;
			}
			// The last run's connection is closed first, so none of its packets (or its loss) reach this run.
			ChatClient.GetSingleton()?._chatMgr?.client?.Disconnect(0);
			foreach (KeyValuePair<FieldInfo, object> kv in initialStatics)
				kv.Key.SetValue(null, kv.Value is Array a ? a.Clone() : kv.Value);
			if (NetworkManager.Instance != null) while (NetworkManager.Instance.GetPacket() != null) { }
		}
	}
}
