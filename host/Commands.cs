// Typed commands, one a line: press a handler, type into an input, set a toggle, press keys, wait, show the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
	/// <summary>Marks a command method: (Commands self, string rest) → seconds to wait before the next line.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class CommandAttribute : Attribute
	{
		/// <summary>
		/// Name is the verb a typed line starts with, and Help is the usage text that Run lists
		/// when a verb is unknown.
		/// </summary>
		public readonly string Name, Help;
		public CommandAttribute(string name, string help) { Name = name; Help = help; }
	}

	public partial class Commands
	{
		/// <summary>
		/// Maps each verb to its static command method. The constructor fills it once and Run only
		/// reads it.
		/// </summary>
		readonly Dictionary<string, MethodInfo> table = new Dictionary<string, MethodInfo>();

		public Commands()
		{
			// Scans every type in the host assembly, public or not, so commands marked in other
			// classes (PartsCommands, Pointer, the partial Commands files) are found too; when two
			// methods share a verb, the one found later overwrites the earlier.
			foreach (Type t in typeof(Commands).Assembly.GetTypes())
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					CommandAttribute a = m.GetCustomAttribute<CommandAttribute>();
					if (a != null) table[a.Name] = m;
				}
		}

		/// <summary>Runs one line; returns the seconds to wait before the next, or -1 to quit.</summary>
		public double Run(string line)
		{
			line = line.Trim();
			// Blank lines and lines starting with # return 0, so the next line runs in the same
			// frame.
			if (line.Length == 0 || line.StartsWith("#")) return 0;
			int sp = line.IndexOf(' ');
			// The first space splits the verb from the rest: "type chatInput hello there" gives
			// verb "type" and rest "chatInput hello there".
			string verb = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			// This is checked before the table, so a command registered as quit can never run.
			if (verb == "quit") return -1;
			if (!table.TryGetValue(verb, out MethodInfo m))
			{
				// Lists the Help text of every registered command, then quit.
				Console.WriteLine("commands: " + string.Join(", ", table.Values.Select(x => x.GetCustomAttribute<CommandAttribute>().Help)) + ", quit");
				return 0;
			}
			// Only exceptions thrown inside the command arrive wrapped in
			// TargetInvocationException; those are printed and the run goes on with no wait.
			try { return (double)m.Invoke(null, new object[] { rest }); }
			catch (TargetInvocationException e) { Console.WriteLine("command failed: " + e.InnerException.Message); return 0; }
		}

		/// <summary>Live objects first, then inactive ones: the first component of that type name.</summary>
		public static Component FindComponent(string typeName, string objectName = null)
		{
			// Keeps the first inactive match while the scan goes on for an active one. If an
			// inactive chatInput comes before an active one, the active one is returned.
			Component fallback = null;
			foreach (GameObject go in EngineHost.SceneObjects)
				foreach (Component c in go.GetComponents<Component>())
					if (c.GetType().Name == typeName && (objectName == null || go.name == objectName))
					{
						if (go.activeInHierarchy) return c;
						if (fallback == null) fallback = c;
					}
			return fallback;
		}

		[Command("call", "call <Component>.<method> [arg]")]
		static double Call(string rest)
		{
			int sp = rest.IndexOf(' ');
			// The target ends at the first space and anything after it is one argument, so "call
			// fishMainUI.Set 0.5" passes "0.5".
			string target = sp < 0 ? rest : rest.Substring(0, sp), arg = sp < 0 ? null : rest.Substring(sp + 1);
			// The split is at the last dot. A target with no dot makes Substring throw, and Run
			// reports that as a failed command.
			int dot = target.LastIndexOf('.');
			Component c = FindComponent(target.Substring(0, dot));
			if (c == null) { Console.WriteLine("no " + target.Substring(0, dot) + " in scene " + EngineHost.SceneName); return 0; }
			string name = target.Substring(dot + 1);
			// Takes the first public instance method with that name and with 0 or 1 parameters,
			// matching whether an argument was given.
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1));
			if (m == null) { Console.WriteLine("no method " + target); return 0; }
			// Converts with the invariant culture, so "0.5" parses as a float in any locale.
			object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
			EngineHost.CallPublic(c, m, args);
			return 0;
		}

		[Command("type", "type <input> <text>")]
		static double TypeText(string rest)
		{
			int sp = rest.IndexOf(' ');
			string name = sp < 0 ? rest : rest.Substring(0, sp);
			UIInput input = (UIInput)FindComponent("UIInput", name);
			if (input == null) { Console.WriteLine("no input " + name); return 0; }
			// Everything after the first space is kept as typed, inner spaces included. With no
			// text the input is set to empty.
			input.value = sp < 0 ? "" : rest.Substring(sp + 1);
			return 0;
		}

		[Command("toggle", "toggle <name> on|off")]
		static double Toggle(string rest)
		{
			string[] parts = rest.Split(' ');
			UIToggle toggle = (UIToggle)FindComponent("UIToggle", parts[0]);
			if (toggle == null) { Console.WriteLine("no toggle " + parts[0]); return 0; }
			// Anything but "on", including no second word, turns the toggle off.
			toggle.value = parts.Length > 1 && parts[1] == "on";
			return 0;
		}

		[Command("key", "key <KeyCode>")]
		static double Key(string rest) { Input.PressKey(ParseKey(rest)); return 0; }
		[Command("hold", "hold <KeyCode>")]
		static double Hold(string rest) { Input.HoldKey(ParseKey(rest), true); return 0; }
		[Command("release", "release <KeyCode>")]
		static double Release(string rest) { Input.HoldKey(ParseKey(rest), false); return 0; }
		/// <summary>
		/// The match ignores case ("space" finds KeyCode.Space); an unknown name throws, and Run
		/// reports that.
		/// </summary>
		static KeyCode ParseKey(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name.Trim(), true); }

		[Command("wait", "wait <seconds>")]
		static double Wait(string rest) { return double.Parse(rest, CultureInfo.InvariantCulture); }

		[Command("show", "show")]
		static double Show(string rest) { Console.Write(Screen()); return 0; }

		/// <summary>What the screen shows: scene, active labels, inputs, toggles, button sprites, and what plays.</summary>
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("== scene " + EngineHost.SceneName + " ==");
			foreach (GameObject go in EngineHost.SceneObjects)
			{
				// Only objects active in the hierarchy are described, in the order SceneObjects
				// gives them.
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.GetComponents<Component>())
				{
					string line = Describe(c);
					if (line != null) sb.AppendLine("  " + line);
				}
			}
			foreach (string drawn in GUI.Drawn) sb.AppendLine("  gui " + drawn);
			// Audio sources are checked on every scene object, active or not, and only playing
			// ones are listed.
			foreach (AudioSource a in EngineHost.SceneObjects.SelectMany(g => g.GetComponents<AudioSource>()))
				if (a.isPlaying) sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  playing {0} (volume {1}{2})", a.clip.name, a.volume, a.loop ? ", loop" : ""));
			return sb.ToString();
		}

		internal static string Path(GameObject go)
		{
			string p = go.name;
			// The loop stops before the top object, so a path leaves out the root: lockButton
			// under fishMainUI under UI Root gives "fishMainUI/lockButton", and a root object
			// gives just its own name.
			for (Transform t = go.transform.parent; t != null && t.parent != null; t = t.parent) p = t.name + "/" + p;
			return p;
		}

		/// <summary>One screen line for a component the screen shows, or null.</summary>
		public static Func<Component, string> Describe = c =>
		{
			if (c is UILabel l) return l.text.Length == 0 ? null : "label " + Path(c.gameObject) + ": " + l.text;
			if (c is UIInput i) return "input " + Path(c.gameObject) + ": " + i.value;
			if (c is UIToggle g) return "toggle " + Path(c.gameObject) + ": " + (g.value ? "on" : "off");
			if (c is UIButton b) return "button " + Path(c.gameObject) + " [" + b.normalSprite + "]" + (b.isEnabled ? "" : " (disabled)");
			return null;
		};
	}
}
