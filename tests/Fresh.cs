// Test helper: a fresh engine stand-in with its own data folders for each test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Fresh
{
	/// <summary>Resets the engine, points the data folders at a new temporary folder, registers the start's scenes.</summary>
	public static string Engine ()
	{
		GameStatics ();
		EngineHost.Reset ();
		EngineHost.echo = false;
		UnityEngine.Random.seed = 1;
		string root = Path.Combine (Path.GetTempPath (), "gametests", Path.GetRandomFileName ());
		EngineHost.SetDataPaths (Path.Combine (root, "Data"), Path.Combine (root, "Persistent"));
		Scenes.Register ();
		return root;
	}

	/// <summary>Steps frames until done holds, at most the given number of them, and asserts that it does.</summary>
	public static void StepUntil (Func<bool> done, int frames)
	{
		for (int i = 0; i < frames && !done (); i++)
			EngineHost.Step ();
		Assert.True (done ());
	}

	static List<KeyValuePair<FieldInfo, object>> firstValues;

	/// <summary>
	/// Puts the static fields of the game and its libraries back to their values at the first
	/// test, as a new run of the program would have them.
	/// </summary>
	static void GameStatics ()
	{
		if (firstValues == null) {
			firstValues = new List<KeyValuePair<FieldInfo, object>> ();
			foreach (Type t in typeof(Singleton).Assembly.GetTypes ()) {
				if (t.ContainsGenericParameters)
					continue;
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor (t.TypeHandle);
				foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						firstValues.Add (new KeyValuePair<FieldInfo, object> (f, Copy (f.GetValue (null))));
			}
		}
		foreach (KeyValuePair<FieldInfo, object> v in firstValues)
			v.Key.SetValue (null, Copy (v.Value));
	}

	static object Copy (object value)
	{
		if (value is Array)
			return ((Array)value).Clone ();
		if (value is IList || value is IDictionary)
			return Activator.CreateInstance (value.GetType (), value);
		return value;
	}
}
