// Stand-in for the game engine (UnityEngine), not the engine: the host API of this stand-in's own,
// used only by the example and the tests. It adds scenes and prefabs, runs frames (messages,
// physics, coroutines, scene loads) and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<KeyValuePair<string, Action>> _scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static List<MonoBehaviour> _pendingAwake;
		static GameObject _mouseTarget;
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static object levelToLoad;

		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool quitRequested;

		/// <summary>Scenes are loaded by name, or by index in the order they were added.</summary>
		public static void AddScene(string name, Action build)
		{
			_scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static void AddPrefab(string name, Action<GameObject> build)
		{
			_prefabs[name] = new GameObject(name, false) { build = build };
		}

		internal static GameObject Prefab(string name)
		{
			GameObject p;
			return _prefabs.TryGetValue(name, out p) ? p : null;
		}

		/// <summary>The live objects that are active in the hierarchy.</summary>
		public static List<GameObject> Objects
		{
			get { lock (_objects) return _objects.FindAll(go => go.activeInHierarchy); }
		}

		internal static void Register(GameObject go)
		{
			lock (_objects) _objects.Add(go);
		}

		public static void Frame()
		{
			Time.frameCount++;
			// Each frame lasts one sixtieth of a second of scaled time, unlike the engine, where
			// deltaTime follows the real time between frames.
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			if (Input.pressed)
			{
				Collider2D hit = Physics2D.OverlapPoint(Camera.ToWorld(Input.mousePosition));
				_mouseTarget = hit == null ? null : hit.gameObject;
				SendAll(_mouseTarget, "OnMouseDown");
			}
			else if (Input.released && _mouseTarget != null)
			{
				SendAll(_mouseTarget, "OnMouseUp");
				Collider2D hit = Physics2D.OverlapPoint(Camera.ToWorld(Input.mousePosition));
				if (hit != null && hit.gameObject == _mouseTarget)
					SendAll(_mouseTarget, "OnMouseUpAsButton");
				_mouseTarget = null;
			}
			// Physics steps once per frame and FixedUpdate is never sent, unlike the engine, which
			// runs physics and FixedUpdate on a fixed timestep, zero or more times a frame.
			Physics2D.Step();
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && Live(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			// LateUpdate is never sent, unlike the engine, which calls it on each live script
			// after the frame's Updates.
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Live(b))
					Send(b, "Update");
			StepCoroutines(false);
			StepCoroutines(true);
			Input.pressed = Input.released = false;
			Input.keyUp = null;
			foreach (Object o in destroyQueue.ToArray())
				Destroy(o);
			destroyQueue.Clear();
			if (levelToLoad != null)
				LoadLevel();
		}

		public static void Press(Vector3 worldPoint)
		{
			Input.mousePosition = worldPoint - Camera.corner;
			Input.pressed = true;
		}

		public static void Release(Vector3 worldPoint)
		{
			Input.mousePosition = worldPoint - Camera.corner;
			Input.released = true;
		}

		public static void KeyUp(KeyCode key)
		{
			Input.keyUp = key;
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours())
				Send(b, "OnApplicationPause", paused);
		}

		public static void ApplicationFocus(bool focused)
		{
			foreach (MonoBehaviour b in Behaviours())
				Send(b, "OnApplicationFocus", focused);
		}

		/// <summary>Destroys every object and forgets scenes, prefabs, time, input and player prefs.</summary>
		public static void Clear()
		{
			GameObject[] all;
			lock (_objects) all = _objects.ToArray();
			foreach (GameObject go in all)
				Destroy(go);
			_scenes.Clear();
			_prefabs.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			levelToLoad = null;
			_mouseTarget = null;
			Application.loadedLevel = -1;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.pressed = Input.released = false;
			Input.keyUp = null;
			platform = RuntimePlatform.LinuxPlayer;
			quitRequested = false;
			Physics2D.Clear();
			PlayerPrefs.Load(null);
			Social.Clear();
		}

		static void LoadLevel()
		{
			int index = levelToLoad is int ? (int)levelToLoad : _scenes.FindIndex(s => s.Key == (string)levelToLoad);
			levelToLoad = null;
			foreach (GameObject go in _objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad)
					Destroy(go);
			Application.loadedLevel = index;
			// This log line comes with every load here, unlike the engine, which writes nothing
			// when a level loads.
			Debug.Log("Loaded level " + _scenes[index].Key);
			Build(_scenes[index].Value);
		}

		/// <summary>
		/// Objects made inside build are set up whole before any of their scripts wake, as when the
		/// engine loads a scene or a prefab.
		/// </summary>
		internal static void Build(Action build)
		{
			List<MonoBehaviour> outer = _pendingAwake, pending = new List<MonoBehaviour>();
			_pendingAwake = pending;
			build();
			_pendingAwake = outer;
			if (outer != null)
				outer.AddRange(pending);
			else
				foreach (MonoBehaviour b in pending)
					if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
						Awake(b);
		}

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null)
				return;
			if (_pendingAwake != null)
				_pendingAwake.Add(b);
			else if (c.gameObject.activeInHierarchy)
				Awake(b);
		}

		static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Send(b, "Awake");
			if (b.enabled && !b.destroyed)
				Send(b, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed)
					continue;
				if (active && !b.awoken)
				{
					if (_pendingAwake == null)
						Awake(b);
				}
				else if (b.awoken && b.enabled)
					Send(b, active ? "OnEnable" : "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					ActiveChanged(child.gameObject, active);
		}

		internal static void Destroy(Object o)
		{
			if (o == null)
				return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				Destroyed(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
				Destroy(child.gameObject);
			foreach (Component c in go.components.ToArray())
				Destroyed(c);
			go.destroyed = true;
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			lock (_objects) _objects.Remove(go);
		}

		static void Destroyed(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken)
			{
				if (b.enabled && b.gameObject.activeInHierarchy)
					Send(b, "OnDisable");
				Send(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour)
						list.Add((MonoBehaviour)c);
			return list;
		}

		static bool Live(MonoBehaviour b)
		{
			return b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
		}

		static void SendAll(GameObject go, string message)
		{
			if (go != null)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && Live((MonoBehaviour)c))
						Send((MonoBehaviour)c, message);
		}

		internal static void SendAll(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					Send((MonoBehaviour)c, message, arg);
		}

		/// <summary>
		/// Calls the message by name on the script's class or its base classes, private ones too. An
		/// exception is logged and the frame goes on, as in the engine.
		/// </summary>
		internal static object Send(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = Method(b.GetType(), message, args.Length);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static MethodInfo Method(Type type, string name, int argCount)
		{
			string key = type.FullName + "." + name + "/" + argCount;
			MethodInfo m;
			lock (_methods)
			{
				if (_methods.TryGetValue(key, out m))
					return m;
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == name && candidate.GetParameters().Length == argCount)
							m = candidate;
				return _methods[key] = m;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			if (Resume(c))
				coroutines.Add(c);
			return c;
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.stopped || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
					coroutines.Remove(c);
				else if (c.endOfFrame == endOfFrame && (endOfFrame || c.frame != Time.frameCount) && Time.time >= c.resumeAt && !Resume(c))
					coroutines.Remove(c);
			}
		}

		/// <summary>Runs the coroutine to its next yield and notes what it waits for.</summary>
		static bool Resume(Coroutine c)
		{
			c.frame = Time.frameCount;
			try
			{
				if (!c.routine.MoveNext() || c.stopped)
					return false;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
			c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
			return true;
		}
	}
}
