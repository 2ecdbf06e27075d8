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

		// Statics outside the engine (the game's and the plug-in stand-ins') return to their first values.
		static void ResetStatics()
		{
			var types = typeof(Util).Assembly.GetTypes().Concat(typeof(FlurryManager).Assembly.GetTypes()
				.Where(t => t.Namespace == null || !t.Namespace.StartsWith("UnityEngine") || t.Namespace == "UnityEngine.Advertisements"));
			foreach (Type t in types.Where(t => !t.ContainsGenericParameters))
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (t.TypeInitializer != null) RunTypeInitializer(t);
			}
			Player.RemoteHandler = null;
		}

		// Reflection will not run a type initializer twice, so it is called from emitted code.
		static void RunTypeInitializer(Type t)
		{
			var run = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
			var il = run.GetILGenerator();
			il.Emit(System.Reflection.Emit.OpCodes.Call, t.TypeInitializer);
			il.Emit(System.Reflection.Emit.OpCodes.Ret);
			((Action)run.CreateDelegate(typeof(Action)))();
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
