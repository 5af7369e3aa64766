// Stand-in for the game engine's built-in components and assets (UnityEngine), not the engine:
// state only, with a very small 2D physics (gravity, forces, box overlaps and trigger enter).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>No animation is played.</summary>
	public class Animator : Behaviour
	{
		public void SetBool(string name, bool value) { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { }
	}

	/// <summary>The screen maps to the world box x -130..130, y -91..115, one unit a pixel.</summary>
	public class Camera : Behaviour
	{
		internal static readonly Vector3 corner = new Vector3(-130, -91, 0);

		public static Camera main
		{
			// The first active object with any camera is the main one, unlike the engine, which
			// picks the enabled camera tagged MainCamera.
			get
			{
				foreach (GameObject go in Host.Objects)
					if (go.GetComponent<Camera>() != null)
						return go.GetComponent<Camera>();
				return null;
			}
		}

		/// <summary>
		/// The mapping is a fixed offset that ignores this camera's position, size and settings,
		/// unlike the engine, which projects the point through the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ToWorld(p); }

		internal static Vector3 ToWorld(Vector3 p) { return p + corner; }
	}

	public class Collider2D : Component
	{
		public bool enabled = true;

		internal virtual bool Contains(Vector2 p) { return false; }
		internal virtual bool Overlaps(Collider2D other) { return false; }
	}

	/// <summary>A box of size times scale, centred on the object.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		float Half(bool y) { return (y ? size.y * transform.localScale.y : size.x * transform.localScale.x) / 2; }

		internal override bool Contains(Vector2 p)
		{
			Vector3 c = transform.position;
			return Math.Abs(p.x - c.x) <= Half(false) && Math.Abs(p.y - c.y) <= Half(true);
		}

		internal override bool Overlaps(Collider2D other)
		{
			BoxCollider2D b = (BoxCollider2D)other;
			Vector3 c = transform.position, o = b.transform.position;
			return Math.Abs(c.x - o.x) < Half(false) + b.Half(false) && Math.Abs(c.y - o.y) < Half(true) + b.Half(true);
		}
	}

	public class Rigidbody2D : Component
	{
		Vector2 _force;

		public Vector2 velocity;
		public bool isKinematic;

		public void AddForce(Vector2 force) { _force = _force + force; }

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				velocity = velocity + (Physics2D.gravity + _force) * dt;
				transform.position += (Vector3)(velocity * dt);
			}
			_force = new Vector2(0, 0);
		}
	}

	public static class Physics2D
	{
		static readonly HashSet<KeyValuePair<Collider2D, Collider2D>> _touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		public static Vector2 gravity = new Vector2(0, -9.81f);

		/// <summary>The nearest enabled collider under the point, by depth.</summary>
		public static Collider2D OverlapPoint(Vector2 p)
		{
			Collider2D best = null;
			foreach (Collider2D c in Colliders())
				if (c.Contains(p) && (best == null || c.transform.position.z < best.transform.position.z))
					best = c;
			return best;
		}

		internal static void Clear()
		{
			_touching.Clear();
			gravity = new Vector2(0, -9.81f);
		}

		/// <summary>
		/// Moves the bodies, then sends OnTriggerEnter2D to both sides of each pair of boxes that
		/// starts to overlap, at least one of them with a body.
		/// </summary>
		internal static void Step()
		{
			List<Collider2D> colliders = Colliders();
			foreach (Collider2D c in colliders)
				if (c.rigidbody2D != null)
					c.rigidbody2D.Step(Time.deltaTime);
			HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			foreach (Collider2D a in colliders)
				foreach (Collider2D b in colliders)
					if (a.rigidbody2D != null && a.gameObject != b.gameObject && a.Overlaps(b)
						&& !(b.rigidbody2D != null && now.Contains(new KeyValuePair<Collider2D, Collider2D>(b, a))))
						now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
			foreach (KeyValuePair<Collider2D, Collider2D> pair in now)
				if (!_touching.Contains(pair) && pair.Key.enabled && pair.Value.enabled)
				{
					// Every overlap counts as a trigger here, and solid bodies are never pushed
					// apart, unlike the engine, which sends OnTriggerEnter2D only when one of the
					// pair is a trigger and sends collision messages otherwise.
					Host.SendAll(pair.Key.gameObject, "OnTriggerEnter2D", pair.Value);
					Host.SendAll(pair.Value.gameObject, "OnTriggerEnter2D", pair.Key);
				}
			_touching.Clear();
			_touching.UnionWith(now);
		}

		static List<Collider2D> Colliders()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (GameObject go in Host.Objects)
			{
				Collider2D c = go.GetComponent<Collider2D>();
				if (c != null && c.enabled)
					list.Add(c);
			}
			return list;
		}
	}
}
