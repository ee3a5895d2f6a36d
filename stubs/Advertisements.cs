// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no ads are served; it logs and keeps its state.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// Test-only: the result Show(placement, options) reports; nothing else sets it.
		public static ShowResult testResult = ShowResult.Finished;

		public static bool isSupported => true;

		public static bool isInitialized { get; private set; }

		static Advertisement ()
		{
			Engine.OnReset (() =>
			{
				isInitialized = false;
				testResult = ShowResult.Finished;
			});
		}

		public static void Initialize (string gameId)
		{
			Initialize (gameId, false);
		}

		public static void Initialize (string gameId, bool testMode)
		{
			Debug.Log ("Unity Ads: initialized with game " + gameId + (testMode ? " in test mode" : ""));
			isInitialized = true;
		}

		public static bool IsReady ()
		{
			return isInitialized;
		}

		public static bool IsReady (string placementId)
		{
			return isInitialized;
		}

		public static void Show ()
		{
			Debug.Log ("Unity Ads: video shown");
		}

		public static void Show (string placementId, ShowOptions options)
		{
			Debug.Log ("Unity Ads: " + placementId + " shown, result " + testResult);
			options?.resultCallback?.Invoke (testResult);
		}
	}
}
