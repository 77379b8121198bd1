// Stand-in for the Unity host: objects, components and the transform hierarchy. Objects join the
// scene when made; Engine runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only GameObjects can be copied here, and any other Object, such as a component, fails
		/// the cast; Unity instead clones the component's object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Copy((GameObject)original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Engine.Copy((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }
		/// <summary>Components of the type on active objects, disabled ones too.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.Components<Component>().FindAll(type.IsInstanceOfType).ToArray();
		}
		/// <summary>
		/// Gives the bare name, while Unity's ToString adds the type in brackets after it.
		/// </summary>
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value && activeInHierarchy) Engine.AwakeTree(this);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T) return (T)c;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (Engine.running && activeInHierarchy) Engine.Awake(c);
			return c;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>This object's and its active children's components of the type.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T) found.Add((T)c);
			foreach (Transform child in transform.children)
				if (child.gameObject.activeSelf) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		/// <summary>
		/// Compares whole names only; Unity also reads a name containing slashes as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.ActiveObjects())
				if (go.name == name) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.ActiveObjects().FindAll(go => go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }
		public Collider collider { get { return gameObject.collider; } }
		public Animation animation { get { return gameObject.animation; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		/// <summary>A copy for another object; the copy of a renderer gets its own material.</summary>
		internal virtual Component CopyFor(GameObject go)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>
		/// Writes to standard error, while Unity's print logs through Debug.Log to the console and
		/// log file.
		/// </summary>
		public static void print(object message) { Console.Error.WriteLine(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		internal override Component CopyFor(GameObject go)
		{
			MonoBehaviour c = (MonoBehaviour)base.CopyFor(go);
			c.awoken = c.started = false;
			return c;
		}
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world pose.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				SetParent(value);
				position = pos;
				rotation = rot;
				Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
		}

		/// <summary>Moves this transform under another, keeping its local pose.</summary>
		internal void SetParent(Transform value)
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = value;
			if (value != null) value.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return _parent == null ? local : _parent.localToWorldMatrix * local;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
}
