// Stand-in for the AdMob plugin (UM_AdManager, GoogleMobileAdSettings, AndroidAdMobController): no ads are served; it logs and keeps its state.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
	public class Singleton<T> where T : new()
	{
		public static readonly T Instance = new T ();
	}
}

public enum GADBannerSize
{
	SMART_BANNER
}

public class GoogleMobileAdSettings
{
	public static GoogleMobileAdSettings Instance { get; private set; } = new GoogleMobileAdSettings ();
	public string Android_BannersUnitId = string.Empty;
	public string Android_InterstisialsUnitId = string.Empty;

	static GoogleMobileAdSettings ()
	{
		Engine.OnReset (() => Instance = new GoogleMobileAdSettings ());
	}
}

public class AndroidAdMobController : SA.Common.Pattern.Singleton<AndroidAdMobController>
{
	public void ShowRewardedVideo ()
	{
		Debug.Log ("AdMob: rewarded video shown");
	}
}

public static class UM_AdManager
{
	public static event Action OnInterstitialLoaded, OnInterstitialClosed;
	public static readonly HashSet<int> shownBanners = new HashSet<int> ();
	static bool interstitialLoaded;
	static int bannerCount;

	static UM_AdManager ()
	{
		Engine.OnReset (() =>
		{
			ResetActions ();
			shownBanners.Clear ();
			interstitialLoaded = false;
			bannerCount = 0;
		});
	}

	public static void ResetActions ()
	{
		OnInterstitialLoaded = null;
		OnInterstitialClosed = null;
	}

	public static void Init ()
	{
		Debug.Log ("AdMob: init, banner unit " + GoogleMobileAdSettings.Instance.Android_BannersUnitId + ", interstitial unit " + GoogleMobileAdSettings.Instance.Android_InterstisialsUnitId);
	}

	public static void StartInterstitialAd ()
	{
		Debug.Log ("AdMob: interstitial started");
	}

	public static void LoadInterstitialAd ()
	{
		Debug.Log ("AdMob: loading an interstitial");
		Engine.Later (() =>
		{
			interstitialLoaded = true;
			Debug.Log ("AdMob: interstitial loaded");
			OnInterstitialLoaded?.Invoke ();
		});
	}

	/// <summary>
	/// Here the interstitial closes at once and fires OnInterstitialClosed inside this call. A real
	/// interstitial stays on screen until the user dismisses it.
	/// </summary>
	public static void ShowInterstitialAd ()
	{
		if (!interstitialLoaded)
		{
			Debug.Log ("AdMob: no interstitial loaded");
			return;
		}
		Debug.Log ("AdMob: interstitial shown");
		interstitialLoaded = false;
		OnInterstitialClosed?.Invoke ();
	}

	public static int CreateAdBanner (TextAnchor anchor, GADBannerSize size)
	{
		bannerCount++;
		Debug.Log ("AdMob: banner " + bannerCount + " created, " + size + " at " + anchor);
		return bannerCount;
	}

	public static void ShowBanner (int id)
	{
		Debug.Log ("AdMob: banner " + id + " shown");
		shownBanners.Add (id);
	}

	public static void HideBanner (int id)
	{
		Debug.Log ("AdMob: banner " + id + " hidden");
		shownBanners.Remove (id);
	}
}
