/*
 * Coordinates several ad networks (AdMob settings applied through UM_AdManager, Unity Ads and
 * Chartboost), Firebase analytics, in-app purchases and social sharing from one persistent scene
 * object that callers reach through the static Instance property. Startup is driven from outside:
 * each Start method must run before that network's show or availability calls can succeed, and the
 * purchase flow needs the billing client to be connected elsewhere. The screen methods such as
 * OnLoadingScreen each show the first ready network in a fixed order for that screen. All of them
 * are gated by the "ShowAds" PlayerPrefs value, which Awake seeds to 1. Outcomes reach game code
 * through the static rewardedVideoCallBack and itemPurchasedCallBack events, and optional dialogue
 * boxes are shown under CanvasObj.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using lansaLor.Dialogues;
using lansaLor.Loading;

using UnityEngine.Advertisements;

namespace lansaLor.Ads
{
	/// <summary>
	/// Only one instance is kept: Awake keeps the first one and destroys the game object of any
	/// later copy.
	/// </summary>
	public class AdsManager : MonoBehaviour
	{
		/// <summary>
		/// Set by Awake or found lazily by Instance, and shared by every caller through that static
		/// property.
		/// </summary>
		protected static AdsManager _instance = null;
		public PlatformType platform;
		/// <summary>
		/// When true, purchase, billing and Unity video outcomes also open a DialogueBox under
		/// CanvasObj; the static events fire either way.
		/// </summary>
		public bool showDialogueBox  = false;
		/// <summary>
		/// Parent for the dialogue and loading prefabs. It must be set before ShowDialogueBox or
		/// showLoading runs, because both read its transform; InitializingAds sets it through
		/// setCanvasParent.
		/// </summary>
		public GameObject CanvasObj;
		public GameObject dialogueBoxPrefab;
		public GameObject loadingPrefab;

		/// <summary>
		/// Picks the single branch that Share takes; each of the eight values maps to one share
		/// call or screenshot coroutine.
		/// </summary>
		public enum typeOfSharing
		{
			Native_Text,
			Native_ScreenShot,
			Facebook_Text,
			Facebook_ScreenShot,
			Facebook_Texture,
			WhatsApp,
			Twitter_text,
			Twitter_ScreenShot
		}


		#region Rewarded Video CallBacks

		public delegate void OnRewardedVideo (RewardType _typeOfVideoReward, RewardedVideoResult _resultOfVideo, int _valueOfVideoReward);

		/// <summary>
		/// rewardType and rewardedVideoValue are stored by the two-argument
		/// ShowUnityAds_RewardedVideo and read back in HandleShowResult; the parameterless overload
		/// leaves whatever the last call stored.
		/// </summary>
		RewardType rewardType;
		RewardedVideoResult rewardedVideoResult;

		public static event OnRewardedVideo rewardedVideoCallBack;

		#endregion



		#region ADS Master Settings

		//X********************** Admob Ads Init ****************************************X//

		[Header ("	***Google Ads Settings***")]
		[Space (10)]
		[Tooltip ("Please enter the Banner ID ~lansaLor")]
		public bool admobAds = false;

	

		public string AdmobBannerID = string.Empty;
		[Tooltip ("Please enter the Admob interstitial ID ~lansaLor")]
		public string AdmobInterstetialID = string.Empty;
		/// <summary>
		/// Banner handle returned by CreateAdBanner. It stays 0 until StartAdmob runs, and
		/// ShowBanner and HideBanner do nothing while it is 0.
		/// </summary>
		int banner;


		//]X***********************  Admob Ads  *******************************X[//
		#endregion

		#region Unity ADS Settings


		//X********************** Unity Ads Init ****************************************X//
		bool hasAdmobInterstitial;
		[Header ("	***Unity Ads Settings***")]
		[Space (10)]
		public bool unityAds = false;
		[Tooltip ("Please enter the Unity ID according to your plateform ~lansaLor")]
		public string UnityAds_ID = string.Empty;
		/// <summary>
		/// Placement id used by isAvailable_Unity and by both rewarded shows, so availability is
		/// judged on this placement even where the default placement is shown afterwards.
		/// </summary>
		string UnityAds_zoneID = "rewardedVideo";
		/// <summary>
		/// Passed to Advertisement.Initialize only when true; otherwise the one-argument overload
		/// is used.
		/// </summary>
		public bool UnityTestAds = false;
		int rewardedVideoValue;


		//X********************** Unity Ads Init ****************************************X//
		#endregion

		#region Chartboost

		 bool showRewardedVideo = true;

		//X********************** Chartboost Ads Init ****************************************X//
		[Space (10)]
		[Header ("	***Chartboost Ads***")]
		[Tooltip ("Please enter the chartboost ads ids ~lansaLor")]
		public bool chartboostAds = false;


		public string AppID = string.Empty;
		public string AppSignature = string.Empty;


	

		/// <summary>
		/// Chartboost callback log, kept newest-first and trimmed to 20 entries by AddLog.
		/// </summary>
		List<string> delegateHistory = new List<string> ();
		//X********************** Chartboost Ads Init ****************************************X//

		#region Google Analytics Settings

		//X********************** Google Analytics Ads Init ****************************************X//

		[Space (10)]		[Header ("	***Google Analytics Settings***")]
		[Tooltip ("Please enter the Google Analytics Tracking ID ~lansaLor")]
		public bool fireBaseAnalytics = false;
		public string AnalyticsID = string.Empty;



		//X********************** Google Analytics Ads Init ****************************************X//
		#endregion

		#region Innap Purchase
		[Space (10)]		[Header ("	***In-App Purchases Settings***")]
		public bool InappPurchases = false;

		public delegate void OnItemPurchase (bool _resultOfPurchase, string _productID);

		public static event OnItemPurchase itemPurchasedCallBack;
		#endregion

		#region Social Sharing Settings
		//X********************** Social Sharing Ads Init ****************************************X//
		[Space (10)]		[Header ("	***Social Sharing Settings***")]
		public bool CanShare = true;
		[TextArea]
		public string Description = string.Empty;
		public Texture2D ShareTexture;
		public typeOfSharing ShareType;


		//X********************** Social Sharing Ads Init ****************************************X//
		#endregion

		#region Play Games Services Settings
		[Header ("	***Play Games Service***")]
		[Space (10)]
		public bool enableServices = false;
		#endregion


		#endregion

		#region random ads logic

		public void OnLoadingScreen ()
		{
			// PlayerPrefs.GetInt returns 0 for a missing key, so Awake seeding the key to 1 is
			// what keeps ads on by default; a stored 0 turns every screen method off.
			if (PlayerPrefs.GetInt ("ShowAds") == 0)
			{
				return;
			}
			
			print ("loading:  Ads");

			// Order on this screen is AdMob, then Chartboost, then Unity. Only the first ready
			// network is shown, because each branch returns. The AdMob check only reads the flag
			// set by its load event, so it stays false until StartAdmob has loaded an
			// interstitial.
			if (isAvailable_AdmobInterstitial ())
			{
				
				ShowAdmobInterstetials ();
	
				return;

			}

			// Chartboost needs both the inspector flag and a cached interstitial at the default
			// location; InitChartboost and ShowChartBoost_Interstitial request that cache.
			if (chartboostAds && Chartboost.hasInterstitial (CBLocation.Default))
			{
		
				ShowChartBoost_Interstitial ();
				return;
			}

			if (isAvailable_Unity ())
			{
		
				ShowUnity_SkipableVideo ();

				return;
			}

		}

		public void OnCompleteScreen ()
		{
			if (PlayerPrefs.GetInt ("ShowAds") == 0)
			{
				return;
			}

			// Order on this screen is Unity, then AdMob, then Chartboost.
			if (isAvailable_Unity ())
			{
				
				ShowUnity_SkipableVideo ();

				return;
			}

			if (isAvailable_AdmobInterstitial ())
			{
				
				ShowAdmobInterstetials ();

				return;
			}

			if (chartboostAds && Chartboost.hasInterstitial (CBLocation.Default))
			{
				
				ShowChartBoost_Interstitial ();
				return;
			}
		}

		public void OnFailedScreen ()
		{
			if (PlayerPrefs.GetInt ("ShowAds") == 0)
			{
				return;
			}

			print ("Failed:  Ads");
			// Order here is Chartboost, then AdMob, then the Unity rewarded placement instead of
			// the skippable video.
			if (chartboostAds && Chartboost.hasInterstitial (CBLocation.Default))
			{
			
				ShowChartBoost_Interstitial ();
				return;
			}

			if (isAvailable_AdmobInterstitial ())
			{
			
				ShowAdmobInterstetials ();

				return;
			}

			if (isAvailable_Unity ())
			{
				
				// The parameterless overload means the event raised afterwards carries the reward
				// type and value stored by the last two-argument call, or the field defaults if
				// there was none.
				ShowUnityAds_RewardedVideo ();

				return;
			}
		}




		public void OnPauseScreen ()
		{
			if (PlayerPrefs.GetInt ("ShowAds") == 0)
			{
				return;
			}
			
			print ("Pause Menu:  Ads");

			// Order on this screen is Chartboost, then Unity, then AdMob.
			if (chartboostAds && Chartboost.hasInterstitial (CBLocation.Default))
			{
				
				ShowChartBoost_Interstitial ();
				return;
			}

			if (isAvailable_Unity ())
			{
				
				ShowUnity_SkipableVideo ();

				return;
			}

			if (isAvailable_AdmobInterstitial ())
			{
				
				ShowAdmobInterstetials ();

				return;
			}

		}

		public void OnCommonButtons ()
		{
			if (PlayerPrefs.GetInt ("ShowAds") == 0)
			{
				return;
			}

			print ("Common:  Ads");


			// Order here is AdMob, then Chartboost, then Unity.
			if (isAvailable_AdmobInterstitial ())
			{
				
				ShowAdmobInterstetials ();

				return;
			}



			if (chartboostAds && Chartboost.hasInterstitial (CBLocation.Default))
			{
			
				ShowChartBoost_Interstitial ();
				return;
			}

			if (isAvailable_Unity ())
			{
				
				ShowUnity_SkipableVideo ();

				return;
			}

		}


		public void OnSettingScreen ()
		{
			if (PlayerPrefs.GetInt ("ShowAds") == 0)
			{
				return;
			}

			print ("Settings Menu:  Ads");
			// Order on this screen is Chartboost, then AdMob, then Unity.
			if (chartboostAds && Chartboost.hasInterstitial (CBLocation.Default))
			{
				ShowChartBoost_Interstitial ();
				return;
			}

			if (isAvailable_AdmobInterstitial ())
			{
				ShowAdmobInterstetials ();
				return;
			}

			if (isAvailable_Unity ())
			{
				ShowUnity_SkipableVideo ();
				return;
			}

		}

		#endregion

		public static AdsManager Instance
		{
			get
			{
				// The lazy lookup lets callers reach the manager before its Awake has set the
				// field; it returns null when no AdsManager exists in the loaded scenes.
				if (_instance == null)
				{
					_instance = FindObjectOfType (typeof(AdsManager)) as AdsManager;
				}
				
				return _instance;
			}
		}

		void Awake ()
		{
			//if the singleton hasn't been initialized yet
			if (_instance == null)
			{
				_instance = this;
				// Keeps the manager alive across scene loads, so OnLevelWasLoaded and the SDK
				// subscriptions stay with one object.
				DontDestroyOnLoad (this);
			}
			
			else if (_instance != this)
			{
				// Destroy is deferred and Awake carries on, so the ShowAds seeding below still
				// runs for a duplicate.
				Destroy (gameObject);
			}

			if (!PlayerPrefs.HasKey ("ShowAds"))
			{
				PlayerPrefs.SetInt ("ShowAds", 1);
			}

			print (PlayerPrefs.GetInt ("ShowAds") + " Ads Show Value");
		}




		#region Main Ads Methodss

		void Start ()
		{

			
			if (InappPurchases)
			{
				// This only subscribes. The connection itself is opened by InitializingAds, which
				// also listens to the same event.
				UM_InAppPurchaseManager.Client.OnServiceConnected += OnConnectFinished;
			}


		}

		public void PrintMessage (string value)
		{
			print (value);
		}


		public void setCanvasParent (GameObject go)
		{
			CanvasObj = go;
		}


		void OnLevelWasLoaded (int level)
		{
				print ("Level Loaded: " + level);
			// Scene build index 1 shows the banner, and every other scene hides it.
			if (level == 1)
				{
						ShowBanner ();

				}
				else
				{
						HideBanner ();

			}

		}


 


		#region Custom Methods
		public void ShowDialogueBox (string _title, string _description, string _btnText = "OK", string _btnAction = "Accept")
		{
			GameObject go = Instantiate (dialogueBoxPrefab);
			// Passing false keeps the prefab's local layout instead of preserving its world
			// position, which suits UI under a canvas.
			go.transform.SetParent (CanvasObj.transform, false);
			go.GetComponent<DialogueBox> ().ShowDialogueBox (_title, _description);
		}

		public void showLoading (string sceneName)
		{
			GameObject go = Instantiate (loadingPrefab);
			go.transform.SetParent (CanvasObj.transform, false);
			// From here on, LoadingScreen handles the scene change.
			go.GetComponent<LoadingScreen> ().LoadScene (sceneName);
		}
		#endregion


#endregion


#region AdmobAds
#region Getting Events START
		public void StartAdmob ()
		{
			// StartAdmob also honours ShowAds, so with ads off no banner is created and banner
			// stays 0.
			if (PlayerPrefs.GetInt ("ShowAds") == 0)
			{
				return;
			}
			//---Banner & Interstertial Ids must be set
			GoogleMobileAdSettings.Instance.Android_BannersUnitId = AdmobBannerID;
			GoogleMobileAdSettings.Instance.Android_InterstisialsUnitId = AdmobInterstetialID;
		

			// Handlers are reset, then the manager is initialised, then the load and close
			// listeners are attached before the first interstitial request, so the first load
			// reaches admobInterstitialLoaded.
			UM_AdManager.ResetActions ();
			UM_AdManager.Init ();


			

			UM_AdManager.OnInterstitialLoaded += admobInterstitialLoaded;
			UM_AdManager.OnInterstitialClosed += admobInterstitialClosed;



			UM_AdManager.StartInterstitialAd ();

			UM_AdManager.LoadInterstitialAd ()
						;
			//---SmartBanner
			banner = UM_AdManager.CreateAdBanner (TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
		}

		public void ShowBanner ()
		{
			if(banner != 0)
			UM_AdManager.ShowBanner (banner);
		}

		public void HideBanner ()
		{
			if (banner != 0)
			UM_AdManager.HideBanner (banner);
		}

		public bool isAvailable_AdmobInterstitial ()
		{
			
	
			// Reflects the load and close cycle below instead of querying the SDK: it is true from
			// a load until the next close.
			return hasAdmobInterstitial;
		}


		void admobInterstitialLoaded ()
		{
			hasAdmobInterstitial = true;
			// Unsubscribing after each load and resubscribing in admobInterstitialClosed keeps one
			// load handler attached per cycle.
			UM_AdManager.OnInterstitialLoaded -= admobInterstitialLoaded;

		}


		void admobInterstitialClosed ()
		{
			hasAdmobInterstitial = false;
			// A new interstitial is requested as soon as one closes, so a later screen call can
			// find one ready.
			UM_AdManager.LoadInterstitialAd ();


			UM_AdManager.OnInterstitialLoaded += admobInterstitialLoaded;

		}


		public void ShowAdmobInterstetials ()
		{
			UM_AdManager.ShowInterstitialAd ();
		}

		#region Rewarded Video Area
		public void ShowAdmobRewardedVideo ()
		{
			// Goes to the controller singleton directly and raises no rewardedVideoCallBack.
			SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.ShowRewardedVideo ();
		}
		#endregion
		#endregion

#endregion
#region Unity Ads Events
		public void StartUnityAds ()
		{
			string gameId = UnityAds_ID;
			// Checks run in order: missing id, unsupported platform, already initialised.
			// Initialize is called only when all of them pass, so a second call only logs.
			if (string.IsNullOrEmpty (gameId))
			{
				Debug.LogError ("Failed to initialize Unity Ads. Game ID is null or empty.");
			}
			else if (!Advertisement.isSupported)
			{
				Debug.LogWarning ("Unable to initialize Unity Ads. Platform not supported.");
			}
			else if (Advertisement.isInitialized)
			{
				Debug.Log ("Unity Ads is already initialized.");
			}

			else
			{
				Debug.Log (string.Format ("Initialize Unity Ads using Game ID {0} with Test Mode {1}.", gameId, (UnityTestAds ? "enabled" : "disabled")));
				if (UnityTestAds)
				{
					Advertisement.Initialize (gameId, UnityTestAds);
				}
				else
				{
					Advertisement.Initialize (gameId);
				}
			}

		}


		public void ShowUnity_SkipableVideo ()
		{
			// Checks and shows the default placement, not UnityAds_zoneID.
			if (Advertisement.IsReady ())
			{
				
				Advertisement.Show ();
			}

		}

		public bool isAvailable_Unity ()
		{

			
			return Advertisement.IsReady (UnityAds_zoneID);

		}
#region Rewarded Video Area
		/// <summary>
		/// For RewardedVideo on Unity
		/// </summary>
		public void ShowUnityAds_RewardedVideo (RewardType typeOfReward, int valueOfReward)
		{
			rewardType = typeOfReward;
			rewardedVideoValue = valueOfReward;
			// If the placement is not ready, nothing is shown and no event fires, but the reward
			// type and value are still stored.
			if (Advertisement.IsReady (UnityAds_zoneID))
			{
				// HandleShowResult runs when the video ends and turns the outcome into the
				// rewardedVideoCallBack event.
				var options = new ShowOptions { resultCallback = HandleShowResult };
				Advertisement.Show (UnityAds_zoneID, options);
			}
		}


		public void ShowUnityAds_RewardedVideo ()
		{
			if (Advertisement.IsReady (UnityAds_zoneID))
			{
				var options = new ShowOptions { resultCallback = HandleShowResult };
				Advertisement.Show (UnityAds_zoneID, options);
			}
		}

		private void HandleShowResult (ShowResult result)
		{
			// Maps Unity's ShowResult onto RewardedVideoResult. For example, Skipped gives
			// RewardedVideoResult.Skipped and, with showDialogueBox on, a "Video Skipped" box.
			switch (result)
			{
				case ShowResult.Finished:
					Debug.Log ("Video completed. User rewarded credits.");
					if (showDialogueBox)
					{
						ShowDialogueBox ("Get your reward", "You have completed the video, collect your reward of (Unity)", "Collect", "ok");
					}
					rewardedVideoResult = RewardedVideoResult.Completed;
				break;
				case ShowResult.Skipped:
					Debug.LogWarning ("Video was skipped.");
					if (showDialogueBox)
					{
						ShowDialogueBox ("Video Skipped", "You have skipped the video, try again " + " (Unity) ", "OK", "ok");
					}
					rewardedVideoResult = RewardedVideoResult.Skipped;
				break;
				case ShowResult.Failed:
					Debug.LogError ("Video failed to show.");
					if (showDialogueBox)
					{
						ShowDialogueBox ("Video Failed", "Check you internet connection (Unity)", "OK", "ok");
					}

					rewardedVideoResult = RewardedVideoResult.Failed;
				break;
			}


			// Fires for every outcome, so listeners receive skips and failures as well as
			// completions.
			if (rewardedVideoCallBack != null)
				rewardedVideoCallBack (rewardType, rewardedVideoResult,rewardedVideoValue);
			
		}
		#endregion
#endregion

#region Chartboost Ads

		public void StartChartboost ()
		{
			// Each call adds these handlers again, so calling StartChartboost twice would log
			// every Chartboost event twice. The handlers only log through AddLog.
			Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
			Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
			Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
			Chartboost.didClickRewardedVideo += didClickRewardedVideo;
			Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
			Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
			Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
			Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
			Chartboost.CreateWithAppId (AppID, AppSignature);
			// Caching starts two seconds after CreateWithAppId and is invoked by method name, so
			// renaming InitChartboost would stop it without a compile error.
			Invoke ("InitChartboost", 2f);
		}


		void InitChartboost ()
		{
			// Auto-caching plus explicit cache requests for both ad types at the default location
			// are what let hasInterstitial in the screen methods return true.
			Chartboost.setAutoCacheAds (true);
			Chartboost.cacheInterstitial (CBLocation.Default);
			Chartboost.cacheRewardedVideo (CBLocation.Default);
		}

		public void ShowChartBoost_Interstitial ()
		{
				Chartboost.showInterstitial (CBLocation.Default);
			// Requests the next interstitial right after showing one.
			Chartboost.cacheInterstitial (CBLocation.Default);

		}

		public void ShowChartBoost_RewardedVideo ()
		{
			Chartboost.showRewardedVideo (CBLocation.Default);
			Chartboost.cacheRewardedVideo (CBLocation.Default);
		}


		// Shows the MoreGames screen.
		public void ShowMoreGames ()
		{
			Chartboost.showMoreApps (CBLocation.Default);
		}

		//============================================================================================

		#region CALLBACKS

		void didFailToLoadRewardedVideo (CBLocation location, CBImpressionError error)
		{
			AddLog (String.Format ("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
		}


		void didDismissRewardedVideo (CBLocation location)
		{
			AddLog ("didDismissRewardedVideo: " + location);
		}


		void didCloseRewardedVideo (CBLocation location)
		{
			AddLog ("didCloseRewardedVideo: " + location);
		}


		void didClickRewardedVideo (CBLocation location)
		{
			AddLog ("didClickRewardedVideo: " + location);
		}


		void didCacheRewardedVideo (CBLocation location)
		{
			AddLog ("didCacheRewardedVideo: " + location);
		}


		bool shouldDisplayRewardedVideo (CBLocation location)
		{
			AddLog ("shouldDisplayRewardedVideo @" + location + " : " + showRewardedVideo);
			// Nothing in this class changes showRewardedVideo, so this always allows Chartboost to
			// display.
			return showRewardedVideo;
		}


		void didCompleteRewardedVideo (CBLocation location, int reward)
		{
			AddLog (String.Format ("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
		}


		void didDisplayRewardedVideo (CBLocation location)
		{
			AddLog ("didDisplayRewardedVideo: " + location);
		}
#endregion

		void AddLog (string text)
		{
			Debug.Log (text);
			// Newest entries go first. For example, a 21st entry makes count 21, and
			// RemoveRange(20, 1) drops the oldest, leaving 20.
			delegateHistory.Insert (0, text + "\n");
			int count = delegateHistory.Count;
			if (count > 20)
			{
				delegateHistory.RemoveRange (20, count - 20);
			}
		}
#endregion

#region Google Analytics Current

		public void StartGoogleAnalytics ()
		{

			FirebaseAnalytics.Init ();
			FirebaseAnalytics.SetEnabled (true);
			// The products are 10,000 and 1,800,000; read as milliseconds, these are a 10-second
			// minimum session and a 30-minute timeout.
			FirebaseAnalytics.SetMinimumSessionDuration (1000 * 10);
			FirebaseAnalytics.SetSessionTimeoutDuration (30 * 1000 * 60);
		}

		public void UpdateAnalytics (string ScreenName)
		{
		
			// The screen name becomes the event name, with no parameters.
			FirebaseAnalytics.LogEvent (ScreenName, null);
		}
#endregion


#region Custom Innapp Hack

		public bool isAvailable_InappService ()
		{
			// Reports the state of the billing connection that InitializingAds opens.
			return UM_InAppPurchaseManager.Client.IsConnected;
		}

		private void OnConnectFinished (UM_BillingConnectionResult result)
		{
			// Only informs the player; no event is raised for the connection result.
			if (result.isSuccess)
			{
				if (showDialogueBox)
				{
					ShowDialogueBox ("Billing Initiated Success", "Successful to purchased (inapp)", "OK", "ok");
				}
			
			}
			else
			{
				//Unable to connect to the store
				//Try agail later

				if (showDialogueBox)
				{
					ShowDialogueBox ("Billing Initiated Failed", "Failed to purchased (inapp)", "OK", "ok");
				}

			}
		}

		private void OnPurchaseFlowFinishedAction (UM_PurchaseResult result)
		{
			// Detached first so each purchase request delivers one result; both Purchase methods
			// attach it again before every Purchase call.
			UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;

			if (result.isSuccess)
			{
				
				if (showDialogueBox)
				{
					string message = "Successful purchased: " + result.product.id + " =>Success (Inapp)";
					ShowDialogueBox ("Purchase success", message, "OK", "ok");
				}
			}

			else
			{
				
				if (showDialogueBox)
				{
					string message = "Successful purchased: " + result.product.id + " =>Failed (Inapp)";
					ShowDialogueBox ("Purchase Failed", message, "OK", "ok");
				}
			}

			// Raised on success and failure alike, with the product id taken from the result.
			if (itemPurchasedCallBack != null)
				itemPurchasedCallBack (result.isSuccess, result.product.id);
		}

		public void Purchase_NonConsumable (string InAppID)
		{
			

			if (UM_InAppPurchaseManager.Client.IsConnected)
			{
				// For a product already owned, only a dialogue is shown; the purchase event is not
				// raised in this branch.
				if (UM_InAppPurchaseManager.Client.IsProductPurchased (InAppID))
				{
					if (showDialogueBox)
					{
						string message = "You have already purchased this product: " + InAppID + " (Inapp)";
						ShowDialogueBox ("Already purchased", message, "OK", "ok");
					}
				}

				else
				{

					UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
					UM_InAppPurchaseManager.Client.Purchase (InAppID);
				}



			}
			else
			{
				if (showDialogueBox)
				{
					string message = "Inapp manager not initiated (Inapp)";
					ShowDialogueBox ("Error", message, "OK", "ok");
				}
			}
		}

		public void Purchase_Consumable (string InAppID)
		{


			// Consumables skip the ownership check and go straight to purchase.
			if (UM_InAppPurchaseManager.Client.IsConnected)
			{
				UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
				UM_InAppPurchaseManager.Client.Purchase (InAppID);


			}
			else
			{
				if (showDialogueBox)
				{
					string message = "Inapp manager not initiated (Inapp)";
					ShowDialogueBox ("Error", message, "OK", "ok");
				}
			}
		}

		public string getLocalizedPrice (string pID)
		{
			// Reads from the Android purchase client's inventory rather than from the
			// UM_InAppPurchaseManager client used for buying.
			return AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails (pID).LocalizedPrice;
		}

			
		#endregion

		#region Share Facility

		
		public void Share ()
		{
			// With CanShare off nothing happens. Otherwise the ShareType value picks exactly one
			// of the eight branches, because each if tests a different enum value.
			if (CanShare)
			{
				if (ShareType == typeOfSharing.Facebook_Text)
				{
					UM_ShareUtility.FacebookShare (Description);	
				}

				if (ShareType == typeOfSharing.Facebook_ScreenShot)
				{
					StartCoroutine (PostFBScreenshot ());
				}

				if (ShareType == typeOfSharing.Facebook_Texture)
				{
					UM_ShareUtility.FacebookShare (Description, ShareTexture);
				}

				if (ShareType == typeOfSharing.Native_Text)
				{
					UM_ShareUtility.ShareMedia (Application.productName, Description);
				}

				if (ShareType == typeOfSharing.Native_ScreenShot)
				{
					StartCoroutine (PostScreenshot ());	
				}

				if (ShareType == typeOfSharing.Twitter_text)
				{

					UM_ShareUtility.TwitterShare (Description);

				}

				if (ShareType == typeOfSharing.Twitter_ScreenShot)
				{
					StartCoroutine (PostTwitterScreenshot ());
				}

				if (ShareType == typeOfSharing.WhatsApp)
				{

					UM_ShareUtility.WhatsappShare (Description, ShareTexture);

				}
			}

		}

		//X***************** Called User own button **** ***********************************X//
		#region Calling from button
		//========================== All kind of sharing=====================================
		//**********************Facebook***************************************

		public void Share_Facebook_Text ()
		{

			UM_ShareUtility.FacebookShare (Description);

		}
		public void Share_Facebook_ScreenShot ()
		{

			StartCoroutine (PostFBScreenshot ());

		}

		public void Share_Facebook_Texture ()
		{

			UM_ShareUtility.FacebookShare (Description, ShareTexture);

		}
		//**********************Native Sharing***************************************

		public void Share_Native_Text ()
		{

			UM_ShareUtility.ShareMedia (Application.productName, Description);
		}


		public void Share_Native_ScreenShot ()
		{
	
			StartCoroutine (PostScreenshot ());	
		}
		//**********************Twitter Share***************************************

		public void Share_Twitter_text ()
		{

			UM_ShareUtility.TwitterShare (Description);

		}


		public void Share_Twitter_ScreenShot ()
		{
			StartCoroutine (PostTwitterScreenshot ());
		}

		//**********************WhatsApp Share*************************************

		public void Share_WhatsApp_Texture ()
		{

			UM_ShareUtility.WhatsappShare (Description, ShareTexture);
		}
		#endregion
		IEnumerator PostScreenshot ()
		{
			// ReadPixels has to run after the frame has finished rendering, so the capture waits
			// for the end of the frame.
			yield return new WaitForEndOfFrame ();



			int width = Screen.width;
			int height = Screen.height;
			// Full-screen RGB24 texture without mipmaps, so alpha is dropped.
			Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);
			// Read screen contents into the texture
			tex.ReadPixels (new Rect (0, 0, width, height), 0, 0);
			// Apply uploads the read pixels before the texture is handed to the share call.
			tex.Apply ();
			UM_ShareUtility.ShareMedia (Application.productName, Description, tex);
			// The texture is destroyed as soon as the share call returns.
			Destroy (tex);
		}


		/// <summary>
		/// Same capture as PostScreenshot; only the share target differs.
		/// </summary>
		IEnumerator PostTwitterScreenshot ()
		{
			yield return new WaitForEndOfFrame ();

			int width = Screen.width;
			int height = Screen.height;
			Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);
			// Read screen contents into the texture
			tex.ReadPixels (new Rect (0, 0, width, height), 0, 0);
			tex.Apply ();
			UM_ShareUtility.TwitterShare (Description, tex);
			Destroy (tex);
		}

		/// <summary>
		/// Same capture as PostScreenshot, shared to Facebook instead.
		/// </summary>
		IEnumerator PostFBScreenshot ()
		{
			yield return new WaitForEndOfFrame ();

			int width = Screen.width;
			int height = Screen.height;
			Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);
			// Read screen contents into the texture
			tex.ReadPixels (new Rect (0, 0, width, height), 0, 0);
			tex.Apply ();
			UM_ShareUtility.FacebookShare (Description, tex);
			Destroy (tex);
		}
		#endregion
	}
}
