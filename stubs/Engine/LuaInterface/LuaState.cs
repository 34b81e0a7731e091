// Stand-in for LuaInterface's LuaState: a Lua interpreter (MoonSharp) whose print goes to Debug.Log.
using System;
using System.IO;
using MoonSharp.Interpreter;
using UnityEngine;

namespace LuaInterface
{
	public class LuaState
	{
		readonly Script script = new Script();

		static LuaState()
		{
			// The interpreter takes this assembly (named UnityEngine) for the engine and fails to list its script assets,
			// printing that on its first use; nothing here loads scripts from assets, so that print is kept off the console.
			TextWriter console = Console.Out;
			Console.SetOut(TextWriter.Null);
			try { Script.WarmUp(); }
			finally { Console.SetOut(console); }
		}

		public LuaState()
		{
			script.Options.DebugPrint = line => Debug.Log(line);
		}

		/// <summary>Runs one chunk in this state; its globals stay for the next chunk.</summary>
		public object[] DoString(string chunk)
		{
			DynValue result = script.DoString(chunk);
			return result.IsNil() ? null : new object[] { result.ToObject() };
		}

		/// <summary>The plug-in's closes the native Lua state; this interpreter is managed, so nothing is left to free.</summary>
		public void Dispose() { }
	}
}
