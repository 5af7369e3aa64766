// Stand-in for the Chartboost ad SDK, not the SDK: interstitials and the More Apps page are cached
// (always with success) and shown as state only. Answers come as CBManager events on a later frame,
// from a hidden driver object. A shown impression closes on the back key or the next click.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Chartboost
{
	public class CBManager : MonoBehaviour
	{
		public static event Action<string> didFailToLoadInterstitialEvent, didDismissInterstitialEvent,
			didCloseInterstitialEvent, didClickInterstitialEvent, didCacheInterstitialEvent, didShowInterstitialEvent;
		public static event Action didFailToLoadMoreAppsEvent, didDismissMoreAppsEvent, didCloseMoreAppsEvent,
			didClickMoreAppsEvent, didCacheMoreAppsEvent, didShowMoreAppsEvent;

		internal static void Raise(string e, bool moreApps, string location)
		{
			Action m = e == "cache" ? didCacheMoreAppsEvent : e == "show" ? didShowMoreAppsEvent
				: e == "fail" ? didFailToLoadMoreAppsEvent : e == "dismiss" ? didDismissMoreAppsEvent : didCloseMoreAppsEvent;
			Action<string> i = e == "cache" ? didCacheInterstitialEvent : e == "show" ? didShowInterstitialEvent
				: e == "fail" ? didFailToLoadInterstitialEvent : e == "dismiss" ? didDismissInterstitialEvent : didCloseInterstitialEvent;
			if (moreApps && m != null)
				m();
			else if (!moreApps && i != null)
				i(location);
		}
	}

	public static class CBBinding
	{
		class Pending
		{
			public string e, location;
			public bool moreApps;
			public int frame;
		}

		// More Apps is cached under the null key, interstitials under their location or "".
		static readonly HashSet<string> _cached = new HashSet<string>();
		static readonly List<Pending> _queue = new List<Pending>();
		static GameObject _driver;
		static int _shownFrame;
		static bool _visible, _visibleMoreApps;
		static string _visibleLocation;

		public static void init() { Debug.Log("Chartboost init"); }
		public static void cacheInterstitial(string location) { Cache(false, location); }
		public static void showInterstitial(string location) { Show(false, location); }
		public static bool hasCachedInterstitial(string location) { return _cached.Contains(Key(false, location)); }
		public static void cacheMoreApps() { Cache(true, null); }
		public static void showMoreApps() { Show(true, null); }
		public static bool hasCachedMoreApps() { return _cached.Contains(null); }
		public static bool isImpressionVisible() { return _visible; }

		public static bool onBackPressed()
		{
			if (!_visible)
				return false;
			Close();
			return true;
		}

		static string Key(bool moreApps, string location) { return moreApps ? null : location ?? ""; }
		static string Name(bool moreApps, string location) { return moreApps ? "More Apps" : "interstitial " + location; }

		static void Cache(bool moreApps, string location)
		{
			Debug.Log("Chartboost caches " + Name(moreApps, location));
			Later("cache", moreApps, location);
		}

		/// <summary>Shows only what is cached, and uses the cache up.</summary>
		static void Show(bool moreApps, string location)
		{
			if (!_cached.Remove(Key(moreApps, location)))
			{
				Later("fail", moreApps, location);
				return;
			}
			Debug.Log("Chartboost shows " + Name(moreApps, location));
			_visible = true;
			_visibleMoreApps = moreApps;
			_visibleLocation = location;
			_shownFrame = Time.frameCount;
			Later("show", moreApps, location);
		}

		static void Close()
		{
			Debug.Log("Chartboost closes " + Name(_visibleMoreApps, _visibleLocation));
			_visible = false;
			Later("dismiss", _visibleMoreApps, _visibleLocation);
			Later("close", _visibleMoreApps, _visibleLocation);
		}

		static void Later(string e, bool moreApps, string location)
		{
			if (!_driver)
			{
				_driver = new GameObject("Chartboost");
				_driver.AddComponent<Driver>();
				UnityEngine.Object.DontDestroyOnLoad(_driver);
			}
			_queue.Add(new Pending { e = e, moreApps = moreApps, location = location, frame = Time.frameCount });
		}

		class Driver : MonoBehaviour
		{
			/// <summary>What was queued in an earlier frame arrives now.</summary>
			void Update()
			{
				foreach (Pending p in _queue.ToArray())
					if (p.frame < Time.frameCount)
					{
						_queue.Remove(p);
						if (p.e == "cache")
							_cached.Add(Key(p.moreApps, p.location));
						CBManager.Raise(p.e, p.moreApps, p.location);
					}
				// A click here only closes the impression, so the click events declared on
				// CBManager are never raised in this stub, unlike Chartboost, which raises its
				// click events when the user taps the ad.
				if (_visible && Input.GetMouseButtonDown(0) && _shownFrame < Time.frameCount)
					Close();
			}

			void OnDestroy()
			{
				_queue.Clear();
				_cached.Clear();
				_visible = false;
			}
		}
	}
}
