// Stand-in for the game engine's runtime services (UnityEngine), not the engine: vectors, time,
// input, application, log, random, player prefs kept in a file, resources, a local Game Center
// player, and the Android bridge as a log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }

		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public static class Mathf
	{
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		static System.Random _random = new System.Random();

		public static int seed { set { _random = new System.Random(value); } }

		/// <summary>max is left out.</summary>
		public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }

		/// <summary>max is kept in.</summary>
		public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
		public static int frameCount;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static bool pressed, released;
		internal static KeyCode? keyUp;

		public static Vector3 mousePosition;

		/// <summary>
		/// Any button other than 0 always reads false here, unlike Unity, which reports each mouse
		/// button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && released; }
		public static bool GetKeyUp(KeyCode key) { return keyUp == key; }
	}

	public enum RuntimePlatform { OSXEditor, LinuxPlayer, IPhonePlayer, Android }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform { get { return Host.platform; } }
		public static int loadedLevel = -1;

		public static NetworkReachability internetReachability
		{
			get
			{
				return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable()
					? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			}
		}

		/// <summary>The load takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) { Host.levelToLoad = name; }
		public static void LoadLevel(int index) { Host.levelToLoad = index; }

		/// <summary>Player prefs are written on quit, as the engine does.</summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			PlayerPrefs.Save();
			Host.quitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	/// <summary>Ints and strings, written by Save to a file in the folder that the host set.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		static string _file;

		public static void Load(string folder)
		{
			_values.Clear();
			_file = folder == null ? null : Path.Combine(folder, "playerprefs.txt");
			if (_file != null && File.Exists(_file))
				foreach (string line in File.ReadAllLines(_file))
				{
					string[] f = line.Split('\t');
					_values[f[1]] = f[0] == "i" ? (object)int.Parse(f[2]) : f[2];
				}
		}

		public static void Save()
		{
			if (_file == null)
				return;
			Directory.CreateDirectory(Path.GetDirectoryName(_file));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in _values)
				lines.Add((kv.Value is int ? "i" : "s") + "\t" + kv.Key + "\t" + kv.Value);
			File.WriteAllLines(_file, lines);
		}

		public static int GetInt(string key, int defaultValue) { object v; return _values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key, string defaultValue) { object v; return _values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { _values[key] = value; }
		public static void SetString(string key, string value) { _values[key] = value; }
	}

	public static class Resources
	{
		/// <summary>A prefab that the host added, else a TextAsset from the output's Resources folder.</summary>
		public static Object Load(string path)
		{
			Object prefab = Host.Prefab(path);
			if (prefab != null)
				return prefab;
			foreach (string ext in new[] { ".json", ".txt" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file))
					return new TextAsset { name = path, text = File.ReadAllText(file) };
			}
			return null;
		}
	}

	/// <summary>The local Game Center player: signing in succeeds, and the best score of each board is kept.</summary>
	public static class Social
	{
		static readonly Dictionary<string, long> _best = new Dictionary<string, long>();

		public static readonly LocalUser localUser = new LocalUser();

		public class LocalUser
		{
			public bool authenticated;

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback(true);
			}
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (localUser.authenticated)
			{
				long best;
				_best[board] = _best.TryGetValue(board, out best) ? Math.Max(best, score) : score;
			}
			callback(localUser.authenticated);
		}

		public static void ShowLeaderboardUI()
		{
			foreach (KeyValuePair<string, long> kv in _best)
				Debug.Log("Leaderboard " + kv.Key + ": " + kv.Value);
		}

		internal static void Clear()
		{
			_best.Clear();
			localUser.authenticated = false;
		}
	}

	/// <summary>The Android bridge: each call is logged.</summary>
	public class AndroidJavaObject
	{
		protected readonly string _className;

		public AndroidJavaObject(string className, params object[] args)
		{
			_className = className;
		}

		public void Call(string method, params object[] args) { Log(method, args); }

		protected void Log(string method, object[] args)
		{
			Debug.Log("AndroidJava " + _className + "." + method + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string field)
		{
			Log(field, new object[0]);
			// Whatever field is named, this returns a new logging object called after the class
			// and field, cast to T, so a T that the object cannot be cast to throws
			// InvalidCastException; Unity returns the Java field's real value.
			return (T)(object)new AndroidJavaObject(_className + "." + field);
		}

		public void CallStatic(string method, params object[] args) { Log(method, args); }

		public T CallStatic<T>(string method, params object[] args)
		{
			Log(method, args);
			// The result is always a logging object named after the call with "()" added, such as
			// android.widget.Toast.makeText(), and never a value the method produced; Unity
			// returns the Java method's result as T.
			return (T)(object)new AndroidJavaObject(_className + "." + method + "()");
		}
	}
}
