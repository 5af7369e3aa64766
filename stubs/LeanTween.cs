// Stand-in for the LeanTween tween library, not the library: scale and move tweens and delayed
// calls over scaled time, run each frame by a hidden driver object.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInQuad, easeOutCubic, easeInBack, easeOutBack }

public class LTDescr
{
	internal GameObject target;
	internal float time;
	internal int start = Time.frameCount;
	internal double passed;
	internal LeanTweenType ease;
	internal Action<float> apply;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType ease)
	{
		this.ease = ease;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> _tweens = new List<LTDescr>();
	static GameObject _driver;

	public static LTDescr scale(GameObject go, Vector3 to, float time)
	{
		Vector3 from = go.transform.localScale;
		return Add(go, time, delegate(float e) { go.transform.localScale = Lerp(from, to, e); });
	}

	public static LTDescr move(GameObject go, Vector3 to, float time)
	{
		Vector3 from = go.transform.position;
		return Add(go, time, delegate(float e) { go.transform.position = Lerp(from, to, e); });
	}

	public static LTDescr moveX(GameObject go, float to, float time) { return MoveAxis(go, to, time, false); }
	public static LTDescr moveY(GameObject go, float to, float time) { return MoveAxis(go, to, time, true); }

	/// <summary>Moves along one axis, leaving the other to a tween of its own.</summary>
	static LTDescr MoveAxis(GameObject go, float to, float time, bool y)
	{
		float from = y ? go.transform.position.y : go.transform.position.x;
		return Add(go, time, delegate(float e)
		{
			Vector3 p = go.transform.position;
			if (y)
				p.y = Lerp(from, to, e);
			else
				p.x = Lerp(from, to, e);
			go.transform.position = p;
		});
	}

	public static LTDescr delayedCall(float seconds, Action callback)
	{
		return Add(null, seconds, null).setOnComplete(callback);
	}

	/// <summary>Drops the object's tweens without completing them.</summary>
	public static void cancel(GameObject go)
	{
		_tweens.RemoveAll(d => ReferenceEquals(d.target, go));
	}

	static LTDescr Add(GameObject target, float time, Action<float> apply)
	{
		if (!_driver)
		{
			_driver = new GameObject("LeanTween");
			_driver.AddComponent<Driver>();
			UnityEngine.Object.DontDestroyOnLoad(_driver);
		}
		LTDescr d = new LTDescr { target = target, time = time, apply = apply };
		_tweens.Add(d);
		return d;
	}

	/// <summary>The end value is set exactly.</summary>
	static float Lerp(float a, float b, float e) { return e == 1 ? b : a + (b - a) * e; }
	static Vector3 Lerp(Vector3 a, Vector3 b, float e) { return e == 1 ? b : a + (b - a) * e; }

	static float Ease(LeanTweenType ease, float t)
	{
		const float s = 1.70158f;
		switch (ease)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutCubic: t -= 1; return t * t * t + 1;
			case LeanTweenType.easeInBack: return t * t * ((s + 1) * t - s);
			case LeanTweenType.easeOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
			default: return t;
		}
	}

	class Driver : MonoBehaviour
	{
		/// <summary>
		/// A tween starts on the first frame after the one it was made in. The list is copied, so
		/// callbacks may add and cancel tweens.
		/// </summary>
		void Update()
		{
			foreach (LTDescr d in _tweens.ToArray())
			{
				if (!_tweens.Contains(d) || d.start == Time.frameCount)
					continue;
				if ((object)d.target != null && !d.target)
				{
					_tweens.Remove(d);
					continue;
				}
				d.passed += Time.deltaTime;
				// Sums of frame times miss round durations by float error, hence the slack.
				bool done = d.passed >= d.time - 1e-5;
				if (d.apply != null)
					d.apply(done ? 1 : Ease(d.ease, (float)(d.passed / d.time)));
				if (done)
				{
					_tweens.Remove(d);
					if (d.onComplete != null)
						d.onComplete();
				}
			}
		}

		void OnDestroy()
		{
			_tweens.Clear();
		}
	}
}
