// The start: does the engine's part (scenes, settings, frames) and takes typed commands, one a line.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Settings settings = Settings.FromArgs(args);
			HostApp.Start(settings);
			Commands commands = new Commands();
			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null) lines.Add(line);
				lines.CompleteAdding();
			}) { IsBackground = true };
			reader.Start();

			Stopwatch clock = Stopwatch.StartNew();
			double last = 0, waitUntil = 0.3; // the screen is up (the loading overlay routes to login once) before typing starts
			while (!Application.isQuitting)
			{
				double now = clock.Elapsed.TotalSeconds;
				EngineHost.Step((float)Math.Min(now - last, 0.1));
				last = now;
				while (now >= waitUntil && lines.TryTake(out string line))
				{
					Console.WriteLine("> " + line);
					double wait = commands.Run(line);
					if (wait < 0) return 0;
					waitUntil = now + wait;
				}
				if (lines.IsCompleted && now >= waitUntil) break;
				Thread.Sleep(15);
			}
			return 0;
		}
	}
}
