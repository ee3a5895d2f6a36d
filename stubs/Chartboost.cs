// Stand-in for the Chartboost SDK (ChartboostSDK): no ads are served; it logs and keeps its state.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation ();

		public override string ToString ()
		{
			return "Default";
		}
	}

	public enum CBImpressionError
	{
		SessionNotStarted
	}

	public static class Chartboost
	{
		static bool created, interstitialCached;

		public static event Action<CBLocation> didCacheRewardedVideo, didClickRewardedVideo, didCloseRewardedVideo, didDismissRewardedVideo, didDisplayRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;

		static Chartboost ()
		{
			Engine.OnReset (() =>
			{
				created = interstitialCached = false;
				didCacheRewardedVideo = didClickRewardedVideo = didCloseRewardedVideo = didDismissRewardedVideo = didDisplayRewardedVideo = null;
				didFailToLoadRewardedVideo = null;
				didCompleteRewardedVideo = null;
				shouldDisplayRewardedVideo = null;
			});
		}

		public static void CreateWithAppId (string appId, string appSignature)
		{
			Debug.Log ("Chartboost: created with app " + appId);
			created = true;
		}

		public static void setAutoCacheAds (bool autoCache)
		{
			Debug.Log ("Chartboost: auto cache " + autoCache);
		}

		public static void cacheInterstitial (CBLocation location)
		{
			Debug.Log ("Chartboost: cache interstitial at " + location + (created ? "" : ": not created"));
			interstitialCached = created;
		}

		public static void cacheRewardedVideo (CBLocation location)
		{
			Debug.Log ("Chartboost: cache rewarded video at " + location);
			if (created)
				didCacheRewardedVideo?.Invoke (location);
			else
				didFailToLoadRewardedVideo?.Invoke (location, CBImpressionError.SessionNotStarted);
		}

		public static bool hasInterstitial (CBLocation location)
		{
			return interstitialCached;
		}

		public static void showInterstitial (CBLocation location)
		{
			Debug.Log (interstitialCached ? "Chartboost: interstitial shown at " + location : "Chartboost: no interstitial cached at " + location);
			interstitialCached = false;
		}

		/// <summary>
		/// All four callbacks fire inside this call, in the order display, complete (with reward
		/// 0), close, dismiss. The real SDK raises them as the video plays and ends, and reports
		/// the configured reward.
		/// </summary>
		public static void showRewardedVideo (CBLocation location)
		{
			if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo (location))
			{
				Debug.Log ("Chartboost: rewarded video not displayed at " + location);
				return;
			}
			Debug.Log ("Chartboost: rewarded video shown at " + location);
			didDisplayRewardedVideo?.Invoke (location);
			didCompleteRewardedVideo?.Invoke (location, 0);
			didCloseRewardedVideo?.Invoke (location);
			didDismissRewardedVideo?.Invoke (location);
		}

		public static void showMoreApps (CBLocation location)
		{
			Debug.Log ("Chartboost: more apps shown at " + location);
		}
	}
}
