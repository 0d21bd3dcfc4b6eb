using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine, with its own save folder.</summary>
public abstract class EngineTest : IDisposable
{
	protected EngineTest()
	{
		Engine.Reset();
		UnityEngine.Random.seed = 1;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	public virtual void Dispose() { Engine.Reset(); }

	/// <summary>An inactive object with the components, so that fields can be set before Awake,
	/// as a scene sets them; call Activate (SetActive(true)) when ready.</summary>
	protected static GameObject Make(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	protected static void Frames(int n, float dt = 1f / 60f) { for (int i = 0; i < n; i++) Engine.Step(dt); }
}
