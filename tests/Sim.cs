using UnityEngine;
using Xunit;

// The scenes share the stand-in's one static engine, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Sim {
	public static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	/// <summary>Runs frames until the given unscaled time; false if the application quit first.</summary>
	public static bool RunTo(float seconds) {
		while(Engine.realTime < seconds - 1e-4f) {
			if(!Engine.Step()) { return false; }
		}
		return true;
	}

	public static System.Collections.Generic.List<GameObject> Named(string name) {
		return Engine.ActiveObjects().FindAll(go => go.name == name);
	}

	public static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) {
		Assert.True((expected - actual).magnitude <= tolerance, string.Format("expected ({0}, {1}, {2}) but was ({3}, {4}, {5})", expected.x, expected.y, expected.z, actual.x, actual.y, actual.z));
	}
}
