/*
 * Covers smaller parts through direct calls and the scripted Session: the fixed-layout struct
 * codec in NetStructManager, the lamp ring, the scene that runs two Lua chunks, and the music
 * volume kept in a preferences file that several sessions share.
 */
using System;
using System.IO;
using UnityEngine;
using UnityNetwork;
using Xunit;

namespace Tests
{
	public class PartsTests
	{
		[Fact]
		public void NetStructManagerStampsTheBodyLengthAndReadsTheStructBack()
		{
			NetStructManager.TestStruct sent = new NetStructManager.TestStruct { header = 0, msgid = 7, n = -42, m = 1.5f, str = "fish net" };
			byte[] bytes = NetStructManager.getBytes(sent);
			// The struct encodes to 142 bytes. Its header field is stamped with the 138 bytes that
			// follow it, replacing the 0 that was sent.
			Assert.Equal(142, bytes.Length);
			Assert.Equal(138, BitConverter.ToInt32(bytes, 0));
			NetStructManager.TestStruct back = (NetStructManager.TestStruct)NetStructManager.fromBytes(bytes, typeof(NetStructManager.TestStruct));
			Assert.Equal(138, back.header);
			Assert.Equal((ushort)7, back.msgid);
			Assert.Equal(-42, back.n);
			Assert.Equal(1.5f, back.m);
			Assert.Equal(sent.str, back.str);
			// With one byte fewer than the full size the bytes are not decoded and null comes
			// back.
			Assert.Null(NetStructManager.fromBytes(new byte[141], typeof(NetStructManager.TestStruct)));
		}

		[Fact]
		public void LampRingStopsOnEachResultInTurnAndDispatchesIt()
		{
			using (Session s = new Session(withServer: false, firstScene: "lightRing"))
			{
				s.Type("spin 0 5 20");
				// The ring sound must be playing before any result is dispatched.
				Assert.True(s.RunUntil(() => s.Shows("playing lightSounds")), s.Screen);
				Assert.True(s.RunUntil(() => s.Logged.Contains("lightMg dispatched 20"), 40), s.Logged);
				string log = s.Logged;
				Assert.Contains("lightMg dispatched 5 type 0; lit result5; flashing result5", log);
				Assert.Contains("lightMg dispatched 20 type 0; lit result20; flashing result20", log);
				// Result 5 is dispatched before result 20. Once both are done the ring sound has
				// stopped and the result sound plays at full volume.
				Assert.True(log.IndexOf("dispatched 5 ") < log.IndexOf("dispatched 20 "));
				Assert.Contains("playing showResult8 (volume 1)", s.Screen);
				Assert.DoesNotContain("playing lightSounds", s.Screen);
			}
		}

		[Fact]
		public void HelloWorldRunsBothLuaChunksInOrder()
		{
			using (Session s = new Session(withServer: false, firstScene: "helloWorld"))
			{
				string log = s.Logged;
				int first = log.IndexOf("22222hello world 世界"), second = log.IndexOf("555555555 world 世界");
				Assert.True(first >= 0 && second > first, log);
			}
		}

		[Fact]
		public void MusicVolumeIsKeptAndTheFishMusicPlaysAtIt()
		{
			string prefs = Path.GetTempFileName();
			// All three sessions share one temporary preferences file, so the volume set in the
			// second session is the one the third plays at.
			using (Session s = new Session(withServer: false, firstScene: "game_fishfrog", prefs: prefs))
			{
				s.Type("call music.playBackMusic");
				// With nothing saved yet, the background track plays at 0.1.
				Assert.Contains("playing backMusic1 (volume 0.1, loop)", s.Screen);   // none saved yet
			}
			using (Session s = new Session(prefs: prefs))
			{
				s.Type("call MusicMngr.SetGameMusicVolume 0.4");
				s.Run(0.1f);
			}
			using (Session s = new Session(withServer: false, firstScene: "game_fishfrog", prefs: prefs))
			{
				s.Type("call music.playBackMusic");
				s.Type("call music.playWaveStart");
				s.Run(0.1f);
				// Both the looping background track and the one-shot wave sound use the saved 0.4.
				Assert.Contains("playing backMusic1 (volume 0.4, loop)", s.Screen);
				Assert.Contains("playing waveStart (volume 0.4)", s.Screen);
			}
		}
	}
}
