using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Example;
using UnityEngine;

namespace Tests
{
	/// <summary>
	/// Starts the game for a test exactly as the example does, through the scene builder, from a
	/// fresh engine and fresh game statics, on a data folder of the test's own.
	/// </summary>
	public sealed class GameHarness : IDisposable
	{
		/// <summary>
		/// The test's own folder for the saved data (PlayerPrefs).
		/// </summary>
		public readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// What the game logged as errors or exceptions since the last Launch.
		/// </summary>
		public readonly List<string> errors = new List<string>();

		bool running;

		public GameHarness()
		{
			Directory.CreateDirectory(dataFolder);
			Application.logMessageReceived += OnLog;
		}

		/// <summary>
		/// A fresh engine on the test's data folder, as a new start of the app; seed may then write
		/// saved data (PlayerPrefs) before the game starts.
		/// </summary>
		public Main Launch(Action seed = null)
		{
			if (running) Close();
			UnityHost.persistentDataPath = dataFolder;
			UnityHost.Reset();
			if (seed != null)
			{
				seed();
				PlayerPrefs.Save();
			}
			ResetGameStatics();
			errors.Clear();
			running = true;
			return SceneBuilder.Build();
		}

		/// <summary>
		/// The app goes to the background and quits, as at the end of the example.
		/// </summary>
		public void Close()
		{
			if (!running) return;
			running = false;
			SceneBuilder.Close();
		}

		public void Dispose()
		{
			Close();
			Application.logMessageReceived -= OnLog;
			UnityHost.persistentDataPath = null;
			Directory.Delete(dataFolder, true);
		}

		void OnLog(string condition, string stackTrace, LogType type)
		{
			if (type == LogType.Exception || type == LogType.Error) errors.Add(type + ": " + condition + "\n" + stackTrace);
		}

		/// <summary>
		/// The game keeps its state in statics, so each start of the app needs them fresh: every
		/// static field of the game's assembly goes back to its default, then each static
		/// constructor runs again. The runtime runs a type initializer once (invoking it through
		/// reflection does nothing afterwards), so its body is called through its code pointer.
		/// </summary>
		static void ResetGameStatics()
		{
			const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			Type[] types = typeof(Main).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToArray();
			foreach (Type type in types)
				foreach (FieldInfo field in type.GetFields(statics))
					if (!field.IsInitOnly && !field.IsLiteral)
						field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);

			foreach (Type type in types)
			{
				if (type.TypeInitializer == null) continue;
				var call = new DynamicMethod("cctor", null, Type.EmptyTypes, typeof(GameHarness).Module, true);
				ILGenerator il = call.GetILGenerator();
				il.Emit(OpCodes.Ldc_I8, type.TypeInitializer.MethodHandle.GetFunctionPointer().ToInt64());
				il.Emit(OpCodes.Conv_I);
				il.EmitCalli(OpCodes.Calli, CallingConventions.Standard, null, Type.EmptyTypes, null);
				il.Emit(OpCodes.Ret);
				((Action)call.CreateDelegate(typeof(Action)))();
			}
		}
	}
}
