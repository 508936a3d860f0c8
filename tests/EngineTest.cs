using System;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world, and hosts build their scenes as a scene file
/// would: objects inactive while their fields are set, then activated.</summary>
public abstract class EngineTest : IDisposable
{
	protected EngineTest() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); }

	protected static T Make<T>(string name, GameObject parent = null) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	/// <summary>Adds T to a new inactive object, lets the caller set its fields, then activates
	/// it so Awake and OnEnable see them.</summary>
	protected static T Scene<T>(string name, Action<T> setup) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		setup(c);
		go.SetActive(true);
		return c;
	}
}
