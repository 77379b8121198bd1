// The host's part: `demo|game [KEY@T | KEY@T1-T2 ...]` builds that scene and runs it in simulated
// time until Application.Quit, printing one screen line a simulated second.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		if(args.Length == 0 || (args[0] != "demo" && args[0] != "game")) {
			Console.Error.WriteLine("usage: demo|game [KEY@T | KEY@T1-T2 ...]");
			return 2;
		}
		if(args[0] == "demo") { Scenes.Demo(); } else { Scenes.Game(); }
		foreach(string arg in args.Skip(1)) {
			string[] parts = arg.Split('@');
			float[] times = parts[1].Split('-').Select(t => float.Parse(t, CultureInfo.InvariantCulture)).ToArray();
			Input.Hold(Enum.Parse<KeyCode>(parts[0]), times[0], times[times.Length - 1]);
		}
		Engine.Run(float.PositiveInfinity, () => Console.WriteLine(Screen()));
		return 0;
	}
	
	/// <summary>The time; the main camera and where it is; the active root objects that show an
	/// enabled renderer; the texts on show.</summary>
	public static string Screen() {
		List<GameObject> active = Engine.ActiveObjects();
		Camera cam = Camera.main;
		string shown = string.Join(", ", active
			.Where(go => go.transform.parent == null && go.GetComponentsInChildren<Renderer>().Any(r => r.enabled))
			.GroupBy(go => go.name)
			.Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key));
		List<string> texts = new List<string>();
		foreach(GameObject go in active) {
			GUIText g = go.GetComponent<GUIText>();
			TextMesh t = go.GetComponent<TextMesh>();
			if(g != null && g.enabled) { texts.Add(g.text); }
			if(t != null) { texts.Add(t.text); }
		}
		return string.Format("{0,3:F0}s | {1} {2} | {3} | {4}", Engine.realTime,
			cam == null ? "no camera" : cam.gameObject.name, cam == null ? "" : cam.transform.position.ToString(),
			shown, string.Join(" ", texts.Select(t => "\"" + t.Replace("\n", "\\n") + "\"")));
	}
}
