/*
 * Drives the register scene's forms through the scripted Session against the test server:
 * registration, password change, giving score, point cards, and score up and down requests. A form
 * is reached either from the login screen or through Open, which sets the current game mode before
 * loading the scene. Fill types field values and calls submit methods, and Answered waits for the
 * reply in the successObj label. Client-side form checks are confirmed by the server receiving no
 * message with that form's id, and balances are read back from the test server.
 */
using UnityEngine;
using UnityNetwork;
using Xunit;

namespace Tests
{
	/// <summary>The account forms (register scene): issue 4.</summary>
	public class RegisterTests
	{
		/// <summary>Opens a form from the lobby the way its buttons do.</summary>
		static void Open(Session s, int mode)
		{
			// The mode is set before the load, and it decides which form the register scene shows.
			playShareData.getInstance().play_currentGame = mode;
			Application.LoadLevel(playShareData.FISH_GAME_REGISTER);
			Assert.True(s.RunUntil(() => Application.loadedLevelName == "register"), s.Screen);
		}

		/// <summary>Opens the register form from the login screen's register button.</summary>
		static void FromLogin(Session s)
		{
			s.Connect();
			s.Type("call LoginToServer.registerMsg");
			Assert.True(s.RunUntil(() => Application.loadedLevelName == "register"), s.Screen);
		}

		static void Fill(Session s, params string[] lines)
		{
			// A line starting with call is sent as a command; any other line is a field name and a
			// value for a type command. The short run that follows lets the form react before the
			// caller reads the screen.
			foreach (string line in lines) s.Type(line.StartsWith("call") ? line : "type " + line);
			s.Run(0.1f);
		}

		static void Answered(Session s, string text)
		{
			Assert.True(s.RunUntil(() => s.Shows("label successObj: " + text)), s.Screen);
		}

		[Fact]
		public void RegisterFromLoginThenTheNewAccountLogsIn()
		{
			using (Session s = new Session())
			{
				FromLogin(s);
				Assert.True(s.RunUntil(() => s.Shows("input registerObject/register_username")), s.Screen);
				// Coming from login, only the registration form is shown.
				Assert.DoesNotContain("passwordObject", s.Screen);
				// 13800000009 is not an account yet, and 13900000000 is accepted as the inviter.
				Fill(s, "register_username 13800000009", "register_funsName 王五", "register_password abc", "register_repsword 13900000000", "call register.registerSubmit");
				Answered(s, " 恭喜你注册成功,请退出登录");
				s.Type("call register.onExit");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "login"), s.Screen);
				s.LogIn("13800000009", "abc");
				// The nickname given at registration comes back from the server on login.
				Assert.Equal("王五", playShareData.getInstance().play_funs_name);
			}
		}

		[Fact]
		public void RegisterFormChecks()
		{
			using (Session s = new Session())
			{
				FromLogin(s);
				// The checks run one at a time in a fixed order: password, inviter, user name,
				// nickname. Each step fixes the field just flagged to reach the next one, and the
				// ten-digit 1380000000 fails where the eleven-digit number passes.
				Fill(s, "call register.registerSubmit");
				Assert.Contains("register_password_msg: 密码输入错误", s.Screen);
				Fill(s, "register_password abc", "call register.registerSubmit");
				Assert.Contains("register_repsword_msg: 邀请帐号输入错误", s.Screen);
				Fill(s, "register_repsword 13900000000", "register_username 1380000000", "call register.registerSubmit");
				Assert.Contains("register_username_msg: 用户名输入不对", s.Screen);
				Fill(s, "register_username 13800000009", "call register.registerSubmit");
				Assert.Contains("register_funsName_msg: 昵称输入不对", s.Screen);
				// No message 39 has gone out, so all four checks ran on the client.
				Assert.Equal(0, s.Server.Received(39));
				// The server's reasons: number taken, nickname taken, inviter no manager.
				Fill(s, "register_username 13800000001", "register_funsName 王五", "call register.registerSubmit");
				Assert.True(s.RunUntil(() => s.Shows("register_username_msg: 该号码已经存在")), s.Screen);
				Fill(s, "register_username 13800000009", "register_funsName 李四", "call register.registerSubmit");
				Assert.True(s.RunUntil(() => s.Shows("register_funsName_msg: 该昵称已经存在")), s.Screen);
				Fill(s, "register_funsName 王五", "register_repsword 13800000002", "call register.registerSubmit");
				Assert.True(s.RunUntil(() => s.Shows("register_repsword_msg: 该管理帐号不存在")), s.Screen);
			}
		}

		[Fact]
		public void ChangePasswordThenLogInWithTheNewOne()
		{
			using (Session s = new Session())
			{
				s.LogIn("13800000001", "123456");
				Open(s, playShareData.GAME_FISH_password);
				// In this form password_funsName holds the old password.
				Fill(s, "password_username 13800000001", "password_funsName 123456", "password_password 777777", "password_repsword 777777", "call register.passwordSubmit");
				Answered(s, "修改密码成功，请重新登录");
				Application.LoadLevel(playShareData.FISH_LOGIN);
				s.RunUntil(() => Application.loadedLevelName == "login");
				s.LogIn("13800000001", "777777");
				// The new password is stored at the server, not only accepted by the form.
				Assert.Equal("777777", s.Server.Accounts["13800000001"].Password);
			}
		}

		[Fact]
		public void PasswordFormChecks()
		{
			using (Session s = new Session())
			{
				s.LogIn("13800000001", "123456");
				Open(s, playShareData.GAME_FISH_password);
				// Differing new and repeated passwords are flagged before the user name or the old
				// password are checked.
				Fill(s, "password_password 777777", "password_repsword 777778", "call register.passwordSubmit");
				Assert.Contains("password_password_msg: 密码输入错误", s.Screen);
				Fill(s, "password_repsword 777777", "password_username 138", "call register.passwordSubmit");
				Assert.Contains("password_username_msg: 用户名输入不对", s.Screen);
				Fill(s, "password_username 13800000001", "call register.passwordSubmit");
				Assert.Contains("password_funsName_msg: 原密码输入不对", s.Screen);
				Assert.Equal(0, s.Server.Received(40));
				// A well-formed but wrong old password does reach the server, which refuses it and
				// leaves the stored password unchanged.
				Fill(s, "password_funsName 000000", "call register.passwordSubmit");
				Answered(s, "修改密码失败！");
				Assert.Equal("123456", s.Server.Accounts["13800000001"].Password);
			}
		}

		[Fact]
		public void GiveScoreMovesItAtTheServer()
		{
			using (Session s = new Session())
			{
				s.LogIn("13800000001", "123456");
				s.Type("call selectGame.giveScore");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "register"), s.Screen);
				Fill(s, "giveScore_funsName 13800000002", "giveScore_password 1000", "call register.giveScoreSubmit");
				Answered(s, "赠分成功！");
				// The 1000 leaves the sender's 100000, and the receiver's bank goes from 50000 to
				// 51000.
				Assert.Equal(99000, s.Server.Accounts["13800000001"].Bank);
				Assert.Equal(51000, s.Server.Accounts["13800000002"].Bank);
				s.Type("call register.onExit");
				// Back in the lobby, the score shown is the new balance.
				Assert.True(s.RunUntil(() => s.Shows("label userScore: 99000")), s.Screen);
			}
		}

		[Fact]
		public void GiveScoreFormChecks()
		{
			using (Session s = new Session())
			{
				s.LogIn("13800000001", "123456");
				Open(s, playShareData.GAME_FISH_giveScore);
				Fill(s, "giveScore_funsName 1380000000", "call register.giveScoreSubmit");
				Assert.Contains("giveScore_funsName_msg: 收分人帐号错误", s.Screen);
				Fill(s, "giveScore_funsName 13800000002", "giveScore_password abc", "call register.giveScoreSubmit");
				Assert.Contains("giveScore_password_msg: 分数错误", s.Screen);
				Assert.Equal(0, s.Server.Received(41));
				// From here the inputs pass the client checks and the server refuses them: first
				// an unknown receiver, then 100001 against a balance of 100000.
				Fill(s, "giveScore_funsName 13800000008", "giveScore_password 10", "call register.giveScoreSubmit");
				Answered(s, "接收人不存在！");
				Fill(s, "giveScore_funsName 13800000002", "giveScore_password 100001", "call register.giveScoreSubmit");
				Answered(s, "分数不够！");
				Assert.Equal(100000, s.Server.Accounts["13800000001"].Bank);
			}
		}

		[Fact]
		public void PointCardChecksThenIsNotPaid()
		{
			using (Session s = new Session())
			{
				s.LogIn("13800000001", "123456");
				Open(s, playShareData.GAME_FISH_pointScore);
				// An empty card number is caught first, then the missing card password. Message 43
				// goes out only when both are given.
				Fill(s, "call register.pointScoreSubmit");
				Assert.Contains("pointCard_msg: 卡号错误", s.Screen);
				Fill(s, "pointCard 8888", "call register.pointScoreSubmit");
				Assert.Contains("pswdCard_msg: 密码错误", s.Screen);
				Assert.Equal(0, s.Server.Received(43));
				Fill(s, "pswdCard 1234", "call register.pointScoreSubmit");
				Answered(s, "卡号不存在！");
				// Nothing is paid for an unknown card.
				Assert.Equal(100000, s.Server.Accounts["13800000001"].Bank);
			}
		}

		[Fact]
		public void ScoreRequestsArePendingOnASecondRequest()
		{
			using (Session s = new Session())
			{
				s.LogIn("13800000001", "123456");
				Open(s, playShareData.GAME_FISH_playUpScore);
				// The up-score form comes prefilled with the logged-in account.
				Assert.Contains("input playUpScoreObject/idUpScore: 13800000001", s.Screen);
				Fill(s, "playUpScore 1000", "upScoreNote 上分", "call register.playUpScoreSubmit");
				Answered(s, "申请成功 请等待服务器处理消息！");
				// Submitting again at once gets a different reply. After 30 seconds a third submit
				// is told a request is still pending, and the server counts only two messages 45
				// for the three submits.
				Fill(s, "call register.playUpScoreSubmit");
				Answered(s, "申请消息发送成功，请等待服务器处理");
				s.Run(30f);
				Fill(s, "call register.playUpScoreSubmit");
				Answered(s, "有未处理的申请，请等待处理结果！");
				Assert.Equal(2, s.Server.Received(45));
				// Requests only wait at the server, so no balance moves, here or in the down-score
				// case below.
				Assert.Equal(100000, s.Server.Accounts["13800000001"].Bank);
			}
			using (Session s = new Session())
			{
				s.LogIn("13800000002", "654321");
				Open(s, playShareData.GAME_FISH_PlayDownScore);
				Fill(s, "playDownScore 50000", "downScoreNote 下分", "call register.playDownScoreSubmit");
				Answered(s, "申请成功 请等待服务器处理消息！");
				Assert.Equal(50000, s.Server.Accounts["13800000002"].Bank);
			}
		}

		[Fact]
		public void UpScoreFormChecks()
		{
			using (Session s = new Session())
			{
				s.LogIn("13800000001", "123456");
				Open(s, playShareData.GAME_FISH_playUpScore);
				// 20 is too small and 2000000 too large, while 1999999 passes the amount check and
				// fails only on the empty note.
				Fill(s, "playUpScore 20", "call register.playUpScoreSubmit");
				Assert.Contains("successObj: 分数太小,申请失败，请重新输入", s.Screen);
				Fill(s, "playUpScore 2000000", "call register.playUpScoreSubmit");
				Assert.Contains("successObj: 分数太大,申请失败，请重新输入", s.Screen);
				Fill(s, "playUpScore 1999999", "call register.playUpScoreSubmit");
				Assert.Contains("successObj: 请输入申请的备注信息", s.Screen);
				Assert.Equal(0, s.Server.Received(45));
			}
		}

		[Fact]
		public void DownScoreFormChecks()
		{
			using (Session s = new Session())
			{
				s.LogIn("13800000002", "654321");
				Open(s, playShareData.GAME_FISH_PlayDownScore);
				// A value that is not a number counts as too small, and 50001 is too large for an
				// account holding 50000. 21 passes the amount check.
				Fill(s, "playDownScore x", "call register.playDownScoreSubmit");
				Assert.Contains("successObj: 分数太小,申请失败，请重新输入", s.Screen);
				Fill(s, "playDownScore 50001", "call register.playDownScoreSubmit");
				Assert.Contains("successObj: 分数太大,申请失败，请重新输入", s.Screen);
				Fill(s, "playDownScore 21", "call register.playDownScoreSubmit");
				Assert.Contains("successObj: 请输入申请的备注信息", s.Screen);
				Assert.Equal(0, s.Server.Received(46));
			}
		}

		[Fact]
		public void CancelClearsTheFormAndLeavingGoesBack()
		{
			using (Session s = new Session())
			{
				FromLogin(s);
				// Submitting the bad values first puts _msg labels on screen, so the cancel below
				// is seen clearing them as well as the inputs.
				Fill(s, "register_username 1", "register_funsName 2", "register_password 3", "register_repsword 4", "call register.registerSubmit");
				Fill(s, "call register.registerCancle");
				Assert.DoesNotContain("registerObject/register_username: 1", s.Screen);
				Assert.DoesNotContain("_msg", s.Screen);
				s.Type("key Escape");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "login"), s.Screen);
				s.LogIn("13800000001", "123456");
				// Each row holds the mode passed to Open, a field to fill, that form's cancel
				// method, and the key or call that leaves the form.
				string[][] forms = {
					new[] { "207", "password_username", "passwordCancle", "key Home" },
					new[] { "208", "giveScore_funsName", "giveScoreCancle", "call register.onExit" },
					new[] { "210", "pointCard", "pointScoreCancle", "key Escape" },
				};
				foreach (string[] f in forms)
				{
					Open(s, int.Parse(f[0]));
					Fill(s, f[1] + " 1", "call register." + f[2]);
					// After cancel, the field's line shows its name with an empty value.
					Assert.Contains(f[1] + ": " + System.Environment.NewLine, s.Screen);
					s.Type(f[3]);
					Assert.True(s.RunUntil(() => Application.loadedLevelName == "selectGame"), s.Screen);
					// Leaving any of these forms returns to the lobby with the current game mode
					// reset to 0.
					Assert.Equal(0, playShareData.getInstance().play_currentGame);
				}
			}
		}
	}
}
