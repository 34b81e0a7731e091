// Stand-in for the game server: console entry point.
using System;
using System.Threading;

namespace StandInServer
{
	/// <summary>
	/// dotnet run --project stubs/Server -- &lt;port&gt; [datafile]
	/// Listens on 127.0.0.1 only and prints every message it gets. Lines on standard input are
	/// operator commands (see GameServer.Operator); "quit" stops. Without a usable standard input
	/// it runs until killed.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 10001;
			if (args.Length > 0 && !int.TryParse(args[0], out port)) {
				Console.Error.WriteLine("usage: StandInServer <port> [datafile]");
				return 2;
			}
			GameServer server = GameServer.Start(port, args.Length > 1 ? args[1] : null);
			ManualResetEvent done = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set(); };
			Thread input = new Thread(() => {
				string line;
				while ((line = Console.ReadLine()) != null) {
					if (line.Trim() == "quit") { done.Set(); return; }
					server.Operator(line);
				}
			}) { IsBackground = true };
			input.Start();
			done.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
