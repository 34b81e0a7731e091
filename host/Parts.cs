// Commands that play the callers absent from src: the game controller that spins the lamp ring, and FXMaker driving an effect.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Host
{
	static class PartsCommands
	{
		/// <summary>Queues the lamps as results and spins onto each in turn, printing every dispatch.</summary>
		[Command("spin", "spin <type 0..3> <lamp 0..23>...")]
		static double Spin(string rest)
		{
			lightMg ring = (lightMg)Commands.FindComponent("lightMg");
			if (ring == null) { Console.WriteLine("no lightMg in scene " + EngineHost.SceneName); return 0; }
			string[] parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 1; i < parts.Length; i++) ring.m_getResult.Add(new tgResult(int.Parse(parts[i]), int.Parse(parts[i])));
			ring.runResultDispatch = (result, type) =>
			{
				Debug.Log("lightMg dispatched " + result + " type " + type + "; lit " + Lamps(ring.mLightFather, c => c.activeSelf)
					+ "; flashing " + Lamps(ring.bodyFather, c => c.GetComponent<TweenAlpha>().enabled));
				if (ring.m_getResult.Count > 0) ring.StartGameValue(-1, type, false);
			};
			ring.StartGameValue(-1, int.Parse(parts[0]), true);
			return 0;
		}

		static string Lamps(GameObject father, Func<GameObject, bool> on)
		{
			List<string> names = new List<string>();
			foreach (Transform child in father.transform) if (on(child.gameObject)) names.Add(child.name);
			return string.Join(" ", names);
		}

		/// <summary>Shows or hides the effect, or sets its speed, as FXMaker does, and prints its objects.</summary>
		[Command("effect", "effect on|off|<speed rate>")]
		static double Effect(string rest)
		{
			Component sample = Commands.FindComponent("EffectScriptSample");
			if (sample == null) { Console.WriteLine("no effect in scene " + EngineHost.SceneName); return 0; }
			GameObject fx = sample.gameObject;
			if (rest == "on" || rest == "off") NsEffectManager.SetActiveRecursively(fx, rest == "on");
			else NsEffectManager.AdjustSpeedRuntime(fx, float.Parse(rest, CultureInfo.InvariantCulture));
			List<string> states = new List<string>();
			foreach (GameObject root in new[] { fx, fx.GetComponent<NcDetachObject>().m_LinkGameObject })
				foreach (Transform t in Tree(root.transform)) states.Add(t.name + (t.gameObject.activeSelf ? " on" : " off"));
			Console.WriteLine("effect: " + string.Join(", ", states));
			return 0;
		}

		static IEnumerable<Transform> Tree(Transform t)
		{
			yield return t;
			foreach (Transform child in t) foreach (Transform d in Tree(child)) yield return d;
		}
	}
}
