using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts from a reset engine with a temp folder as the persistent data path.</summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string persistent = Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ().ToString ("N"));

	protected EngineTest ()
	{
		StandIn.Reset ();
		StandIn.Log = TextWriter.Null;
		StandIn.PersistentDataPath = persistent;
		StandIn.BuildScenes.AddRange (new[] { "Scene_0_Menu", "scene_1_Shop", "scene_2_Cutting", "scene_3_Cake", "scene_4_Filling", "scene_5_Baking", "scene_6_Decorating", "scene_7", "scene_8_LocalGallery" });
	}

	/// <summary>A new object with the given components, under parent when one is given.</summary>
	protected static GameObject Make (string name, Transform parent = null, params Type[] components)
	{
		var go = new GameObject (name);
		if (parent != null)
			go.transform.SetParent (parent, false);
		foreach (Type t in components)
			go.AddComponent (t);
		return go;
	}

	public void Dispose ()
	{
		StandIn.Reset ();
		if (Directory.Exists (persistent))
			Directory.Delete (persistent, true);
	}
}
