// Test helper: a fresh engine stand-in with its own data folders for each test.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Fresh
{
	/// <summary>Resets the engine, points the data folders at a new temporary folder, registers the start's scenes.</summary>
	public static string Engine ()
	{
		EngineHost.Reset ();
		EngineHost.echo = false;
		string root = Path.Combine (Path.GetTempPath (), "gametests", Path.GetRandomFileName ());
		EngineHost.SetDataPaths (Path.Combine (root, "Data"), Path.Combine (root, "Persistent"));
		Scenes.Register ();
		return root;
	}
}
