// Stand-in for the game engine's object model (UnityEngine), not the engine: objects, components,
// scripts and coroutines as state only, driven by Host. Nothing is drawn and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>A destroyed object compares equal to null, as the engine's objects do.</summary>
		public static implicit operator bool(Object o) { return o != null; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object o) { Host.destroyQueue.Add(o); }
		public static void DestroyImmediate(Object o) { Host.Destroy(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			// A component or child marks its root here, so the whole tree is kept, unlike the
			// engine, which applies this only to root objects and warns about a child.
			GameObject go = o is Component ? ((Component)o).gameObject : (GameObject)o;
			while (go.transform.parent != null)
				go = go.transform.parent.gameObject;
			go.keepOnLoad = true;
		}

		/// <summary>Only prefabs that the host added can be instantiated.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject prefab = (GameObject)original;
			GameObject go = null;
			Host.Build(() => prefab.build(go = new GameObject(prefab.name + "(Clone)")));
			return go;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal Action<GameObject> build;
		bool _activeSelf = true;

		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			AddComponent<Transform>();
			if (inScene)
				Host.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return _activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (was != activeInHierarchy)
				Host.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component
		{
			// The component knows its object before its constructor runs, as in the engine.
			T c = (T)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(T));
			c.gameObject = this;
			components.Add(c);
			typeof(T).GetConstructor(Type.EmptyTypes).Invoke(c, null);
			Host.Added(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return (T)(object)c;
			return default(T);
		}

		/// <summary>
		/// The name is matched whole, unlike the engine, which also reads a slash-separated path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.Objects)
				if (go.name == name)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.Objects.FindAll(go => go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (this is MonoBehaviour && ((MonoBehaviour)this).awoken && gameObject.activeInHierarchy)
					Host.Send((MonoBehaviour)this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			return Host.StartCoroutine(this, (IEnumerator)Host.Send(this, methodName), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Host.coroutines)
				if (c.owner == this && c.name == methodName)
					c.stopped = true;
		}
	}

	public class Transform : Component
	{
		Vector3 _localPosition;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			// World position is the parent's position plus the local offset, and the parent's
			// scale and rotation play no part, unlike the engine's transform.
			get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
			set { _localPosition = _parent == null ? value : value - _parent.position; }
		}

		/// <summary>Setting the parent keeps the world position, and children follow their parent.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
				position = p;
			}
		}

		public Transform Find(string childName)
		{
			// Only direct children are searched, by whole name, unlike the engine, which also
			// follows a slash-separated path.
			return children.Find(c => c.name == childName && !c.destroyed);
		}
	}

	public class YieldInstruction
	{
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal float resumeAt;
		internal int frame;
		internal bool endOfFrame, stopped;
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}
}
