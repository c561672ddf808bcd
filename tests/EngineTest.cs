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
		StandIn.BuildScenes.AddRange (SceneHost.BuildList);
	}

	public void Dispose ()
	{
		StandIn.Reset ();
		if (Directory.Exists (persistent))
			Directory.Delete (persistent, true);
	}
}
