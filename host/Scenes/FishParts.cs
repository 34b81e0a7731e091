// The parts made for the fish scenes' objects, in one example scene until those scenes exist: the background-music
// cycler, the sound set, an FXMaker effect with a detached part, and the main camera's touch handler.
using UnityEngine;

namespace Host
{
	static class FishPartsScene
	{
		[Scene("fishParts")]
		static void Make()
		{
			GameObject cam = Build.Obj("Main Camera", null, "MainCamera");
			cam.AddComponent<Camera>();
			cam.AddComponent<AndroidTouch>();

			GameObject back = Build.Obj("backMusic");
			back.AddComponent<AudioSource>();
			Build.BlankClips(back.AddComponent<music>(), field => 3);
			Build.BlankClips(Build.Add<playMusic>("sounds"), field => 3);

			GameObject explode = Build.Obj("fishExplode");
			explode.AddComponent<EffectScriptSample>();
			explode.AddComponent<NcDisableDelayActive>();
			Build.Add<NcDontActive>("preview", explode.transform);
			GameObject trail = Build.Obj("explodeTrail");
			Build.Obj("sparks", trail.transform);
			NcDetachObject.Create(explode, trail);
		}
	}
}
