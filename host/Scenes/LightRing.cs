// The 24-lamp ring as a scene file holds it: lightMg with bodyFather/mLightFather (result0..23), lightSound, DonnotDel, and the music prefab.
using UnityEngine;

namespace Host
{
	static class LightRingScene
	{
		[Scene("lightRing")]
		static void Make()
		{
			if (MusicMngr.GetSingleton() == null) Object.Instantiate(Prefabs.MusicServer);
			GameObject root = Build.Obj("lightRing");
			lightMg ring = root.AddComponent<lightMg>();
			ring.bodyFather = Build.Obj("bodyFather", root.transform, "bodyFather");
			ring.mLightFather = Build.Obj("mLightFather", root.transform, "mLightFather");
			for (int i = 0; i < lightMg.MAX_LIGHT; i++)
			{
				// The lamps: each flashes through its TweenAlpha when the ring lands on it.
				UISprite lamp = Build.Sprite("result" + i, ring.bodyFather.transform, "lamp" + i);
				TweenAlpha flash = lamp.gameObject.AddComponent<TweenAlpha>();
				flash.style = UITweener.Style.PingPong;
				flash.duration = 0.3f;
				flash.enabled = false;
				// The lit lamps: shown as the running tail and on the result.
				Build.Sprite("result" + i, ring.mLightFather.transform, "lampLit" + i);
			}
			lightSound sound = root.AddComponent<lightSound>();
			Build.BlankClips(sound, field => 15);
			root.AddComponent<DonnotDel>().netGameObject = Prefabs.NetServer;
		}
	}
}
