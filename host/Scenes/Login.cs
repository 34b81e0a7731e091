// The login scene as its scene file holds it: LoginToServer with its widgets, getPublicId, and the three prefabs.
using UnityEngine;

namespace Host
{
	static class LoginScene
	{
		[Scene("login")]
		static void Make()
		{
			GameObject root = Build.Obj("login");
			root.AddComponent<UISprite>().spriteName = "loginBackground";
			// LoginToServer and getPublicId share the root object.
			LoginToServer login = root.AddComponent<LoginToServer>();
			root.AddComponent<getPublicId>();
			Transform t = root.transform;
			login.GamePublic = Build.Label("GamePublic", t);
			login.userName = Build.Input("username", t);
			login.passWord = Build.Input("password", t);
			login.xiaoYanMa = Build.Input("xiaoYanMa", t);
			login.checkBox = Build.Add<UIToggle>("checkbox", t);
			login.loginMsg = Build.Label("loginmessage", t);
			login.address_current = Build.Label("address_current", t);
			// The download button is kept as its GameObject, not as the UIButton.
			login.downLoadButton = Build.Button("downLoadButton", t, "下载").gameObject;
			login.currentSoundBt = Build.Button("soundButton", t, "喇叭开");
			login.loginAtlas = Build.Add<UIAtlas>("loginAtlas", t);
			foreach (string button in new[] { "loginButton", "touristButton", "registerButton", "clearButton", "clearCacheButton", "exitButton" })
				Build.Button(button, t, button);
			// These are the same three prefabs that the boot scene hands to InitLoadResource.
			login.musicServer = Prefabs.MusicServer;
			login.netServer = Prefabs.NetServer;
			login.loadProgress = Prefabs.LoadProgress;
		}
	}
}
