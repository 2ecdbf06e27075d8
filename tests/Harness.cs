// Starts the game afresh for one test: the game's and the plug-ins' statics reset, a fresh data folder,
// the engine at the Title scene; then drives it with the host's commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class Game : IDisposable
	{
		public readonly Player Player;
		public readonly string Data;

		public Game(SystemLanguage language = SystemLanguage.Japanese, string data = null)
		{
			ResetStatics();
			Data = data ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Player = new Player(Data, language);
			Player.Start();
		}

		static System.Collections.Generic.Dictionary<FieldInfo, object> s_initial;

		// Statics outside the engine (the game's and the plug-in stand-ins') return to their first values.
		static void ResetStatics()
		{
			if (s_initial == null)
			{
				s_initial = new System.Collections.Generic.Dictionary<FieldInfo, object>();
				var types = typeof(Util).Assembly.GetTypes().Concat(typeof(FlurryManager).Assembly.GetTypes()
					.Where(t => t.Namespace == null || !t.Namespace.StartsWith("UnityEngine") || t.Namespace == "UnityEngine.Advertisements"));
				foreach (Type t in types.Where(t => !t.ContainsGenericParameters))
				{
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (!f.IsLiteral && !f.IsInitOnly) s_initial[f] = f.GetValue(null);
				}
			}
			foreach (var kv in s_initial) kv.Key.SetValue(null, kv.Value);
			Player.RemoteHandler = null;
		}

		public Game Run(params string[] commands)
		{
			foreach (string c in commands) Player.Run(c);
			return this;
		}

		public string Log { get { return string.Join("\n", Player.Output); } }

		/// <summary>Output printed since the given count of lines.</summary>
		public string Since(int line) { return string.Join("\n", Player.Output.Skip(line)); }

		public string Show()
		{
			int n = Player.Output.Count;
			Run("show");
			return Since(n);
		}

		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(g => g.name == name);
		}

		public void Dispose()
		{
			try { Directory.Delete(Data, true); } catch (IOException) { }
		}
	}
}
