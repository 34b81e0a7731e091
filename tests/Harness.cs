extern alias server;
using System;
using System.IO;
using System.Threading;
using Host;
using server::StandInServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>One run of the program on the stand-in engine (stepped time), against a fresh stand-in server.</summary>
	public sealed class Session : IDisposable
	{
		public readonly GameServer Server;
		public readonly Commands Commands = new Commands();
		public readonly StringWriter Log = new StringWriter();

		public Session(bool withServer = true, string firstScene = "login", string prefs = null)
		{
			if (withServer) { Server = StartServer(0); Server.Log = null; }
			EngineHost.Log = line => { lock (Log) Log.WriteLine(line); };
			HostApp.Start(new Settings { ServerPort = withServer ? Server.Port : FreePort(), PrefsFile = prefs, FirstScene = firstScene });
			Run(0.1f);
		}

		public static GameServer StartServer(int port) { return GameServer.Start(port, Path.Combine(HostApp.RepoRoot, "stubs", "Server", "accounts.txt")); }

		public static int FreePort()
		{
			var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			l.Start(); int p = ((System.Net.IPEndPoint)l.LocalEndpoint).Port; l.Stop();
			return p;
		}

		/// <summary>Steps frames of 20 ms game time; the sockets get real time between frames.</summary>
		public void Run(float seconds)
		{
			for (float t = 0; t < seconds; t += 0.02f) { EngineHost.Step(0.02f); Thread.Sleep(1); }
		}

		/// <summary>Steps frames until the condition holds; false after maxSeconds of game time.</summary>
		public bool RunUntil(Func<bool> condition, float maxSeconds = 10)
		{
			for (float t = 0; t < maxSeconds; t += 0.02f)
			{
				if (condition()) return true;
				EngineHost.Step(0.02f);
				Thread.Sleep(5);
			}
			return condition();
		}

		/// <summary>The login screen (once it is up): choose server code 1000 and wait for the connection.</summary>
		public void Connect()
		{
			Run(0.1f);
			Type("call LoginToServer.XiaoYanMa 1000");
			Assert.True(RunUntil(() => Shows("链接服务器成功")), Screen);
		}

		/// <summary>The login screen: server code, name, password, login; returns in the lobby.</summary>
		public void LogIn(string user = "13800000001", string password = "123456")
		{
			Connect();
			Type("type username " + user);
			Type("type password " + password);
			Type("call LoginToServer.LoginServer");
			Assert.True(RunUntil(() => Application.loadedLevelName == "selectGame"), Screen);
		}

		/// <summary>A typed command, as a user types it into the host.</summary>
		public void Type(string line) { Commands.Run(line); }
		public string Screen { get { return Commands.Screen(); } }
		public bool Shows(string text) { return Screen.Contains(text); }
		public string Logged { get { lock (Log) return Log.ToString(); } }

		public void Dispose()
		{
			ChatClient.GetSingleton()?._chatMgr?.client?.Disconnect(0);
			EngineHost.Reset();
			Server?.Stop();
			Thread.Sleep(20);
		}
	}
}
