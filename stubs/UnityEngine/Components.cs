// Stand-in for the Unity host: the built-in components. They keep their state and draw, sound and
// animate nothing; audio and animation time run with the frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetVector(string propertyName, Vector4 value) { vectors[propertyName] = value; }
		public Vector4 GetVector(string propertyName) { Vector4 v; vectors.TryGetValue(propertyName, out v); return v; }
	}

	/// <summary>Its bounds are a box at the object's world position, the size of its world scale.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		internal override Component CopyFor(GameObject go)
		{
			Renderer r = (Renderer)base.CopyFor(go);
			r.material = new Material { name = material.name, colors = new Dictionary<string, Color>(material.colors), vectors = new Dictionary<string, Vector4>(material.vectors) };
			return r;
		}
	}

	/// <summary>The same box as the renderer's; enabled colliders that overlap get OnTriggerStay.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class Mesh : Object
	{
		Color[] _colors = new Color[0];
		/// <summary>A copy, as in Unity: changes show once it is assigned back.</summary>
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class Light : Behaviour { }

	/// <summary>Counts the particles it is told to emit.</summary>
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public int particleCount;
		public void Emit(int count) { particleCount += count; }
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float farClipPlane = 1000;

		/// <summary>The first enabled camera, on an active object, tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.camera;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
	}

	/// <summary>A blank placeholder for a sound: it has only a length.</summary>
	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float time;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; time = 0; }
		public void Stop() { isPlaying = false; time = 0; }

		/// <summary>Runs the clip on by a frame's unscaled time; at its end it stops.</summary>
		internal void Advance(float dt)
		{
			if (!isPlaying || !enabled) return;
			time += dt;
			if (clip == null || time >= clip.length) Stop();
		}
	}

	public class AnimationState
	{
		public float time;
		public float speed = 1;
		public bool enabled;
	}

	/// <summary>A state for each clip name, made on first use; the clips are blank, so playing only
	/// runs a state's time.</summary>
	public class Animation : Behaviour
	{
		internal List<KeyValuePair<string, AnimationState>> states = new List<KeyValuePair<string, AnimationState>>();

		public AnimationState this[string name]
		{
			get
			{
				foreach (var s in states)
					if (s.Key == name) return s.Value;
				AnimationState state = new AnimationState();
				states.Add(new KeyValuePair<string, AnimationState>(name, state));
				return state;
			}
		}

		/// <summary>Plays the default clip: the first state made.</summary>
		public bool Play()
		{
			if (states.Count == 0) return false;
			return Play(states[0].Key);
		}

		public bool Play(string name)
		{
			foreach (var s in states) s.Value.enabled = false;
			this[name].enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (var s in states) { s.Value.enabled = false; s.Value.time = 0; }
		}

		internal void Advance(float dt)
		{
			if (!enabled) return;
			foreach (var s in states)
				if (s.Value.enabled) s.Value.time += dt * s.Value.speed;
		}

		internal override Component CopyFor(GameObject go)
		{
			Animation a = (Animation)base.CopyFor(go);
			a.states = new List<KeyValuePair<string, AnimationState>>();
			return a;
		}
	}
}
