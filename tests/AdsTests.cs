/*
 * Drives the example's ads, analytics, billing, sharing and dialogue code through its scenes, and
 * checks the outcome mostly from the captured console log and from the texts of DialogueBox
 * objects under the Canvas. Most cases boot through BootAds. It loads scene 0, turns named
 * AdsManager flags off by reflection before any frame runs, and waits for the main menu. A case
 * then takes a mark at the current log length, so Lines sees only the output of its own calls.
 * Cases that hook the static rewarded-video or purchase callbacks unhook them in a finally block,
 * so no handler stays on the static event.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using lansaLor.Ads;
using lansaLor.Dialogues;
using Sharing = lansaLor.Ads.AdsManager.typeOfSharing;

/// <summary>
/// Jobs 1-13 of gaps.md F, run through the example's scenes.
/// </summary>
public class AdsTests : World
{
	/// <summary>
	/// Ad log lines in the order the placement table indexes them: 0 is the AdMob interstitial, 1
	/// the Chartboost interstitial, 2 the Unity Ads video and 3 a finished Unity Ads rewarded
	/// video. Passing the whole array as keys to Lines catches whichever ad a call showed.
	/// </summary>
	static readonly string[] Shows = { "AdMob: interstitial shown", "Chartboost: interstitial shown at Default", "Unity Ads: video shown", "Unity Ads: rewardedVideo shown, result Finished" };

	/// <summary>
	/// Boots with the named AdsManager flags switched off before its services start; other words
	/// are ignored.
	/// </summary>
	AdsManager BootAds (params string[] off)
	{
		SceneManager.LoadScene (0);
		foreach (string flag in off)
		{
			// GetField with only a name finds public fields. A word that names none gets null, and
			// the ?. call skips it; examples are the empty word that "".Split(' ') gives and the
			// setup words "paid" and "owned".
			typeof(AdsManager).GetField (flag)?.SetValue (AdsManager.Instance, false);
		}
		// The flags are written before this wait lets any frame run, so the services already see
		// them off when they start. Four seconds is past the point where the boot case finds the
		// main menu loaded.
		Engine.Wait (4f);
		return AdsManager.Instance;
	}

	/// <summary>
	/// The log lines after mark that contain one of the keys.
	/// </summary>
	string[] Lines (int mark, params string[] keys)
	{
		// Reading starts at character index mark, a Log.Length taken earlier, so only output
		// written since then counts. TrimEnd drops a trailing carriage return or spaces before
		// matching. Lines keep their log order, and a line is kept once however many keys it
		// contains.
		return Log.Substring (mark).Split ('\n').Select (l => l.TrimEnd ()).Where (l => keys.Any (l.Contains)).ToArray ();
	}

	static string[] Dialogs ()
	{
		// Each dialogue box under the Canvas becomes "title: description", the form the expected
		// strings use.
		return GameObject.Find ("Canvas").GetComponentsInChildren<DialogueBox> ().Select (d => d.titleTxt.text + ": " + d.descTxt.text).ToArray ();
	}

	[Fact]
	public void Boot_StartsServicesAndOpensMainMenuAfterTwoSeconds ()
	{
		SceneManager.LoadScene (0);
		// The Loading prefab appears between 1.9 and 2.1 seconds after scene 0 loads. By 4.0
		// seconds each service below has logged its start and the main menu scene has loaded.
		Engine.Wait (1.9f);
		Assert.Null (GameObject.Find ("Loading(Clone)"));
		Engine.Wait (0.2f);
		Assert.NotNull (GameObject.Find ("Loading(Clone)"));
		Engine.Wait (1.9f);
		foreach (string started in new[] { "AdMob: init", "Unity Ads: initialized", "Firebase: enabled True", "Chartboost: created", "Billing: connected", "Toast: Store Connected", "Scene loaded: MainMenu" })
		{
			Assert.Contains (started, Log);
		}
		Assert.NotNull (GameObject.Find ("UIManager"));
	}

	[Theory]
	[InlineData ("admobAds", "AdMob")]
	[InlineData ("unityAds", "Unity Ads")]
	[InlineData ("chartboostAds", "Chartboost")]
	[InlineData ("fireBaseAnalytics", "Firebase")]
	[InlineData ("InappPurchases", "Billing")]
	public void Boot_LeavesDisabledServiceUnstarted (string flag, string service)
	{
		BootAds (flag);
		// The service's name must not appear anywhere in the log, yet boot still reaches the main
		// menu without it.
		Assert.DoesNotContain (service, Log);
		Assert.Contains ("Scene loaded: MainMenu", Log);
	}

	[Fact]
	public void LoadingScreen_ShowsProgressAndAdPastHalfWayToGameplay ()
	{
		Boot ();
		Assert.DoesNotContain ("loading:  Ads", Log);
		Find<Button> ("Play").onClick.Invoke ();
		Engine.Wait (0.4f);
		// 0.4 seconds after Play, the bar reads 38 % with a fill of 0.38 to three places, and no
		// ad has been shown since boot. By 0.7 seconds exactly one AdMob interstitial has
		// appeared, and by 1.7 seconds Gameplay is loaded.
		Assert.Equal ("38 %", Find<Text> ("Percentage").text);
		Assert.Equal (0.38f, Find<Image> ("LoadingBar").fillAmount, 3);
		Assert.Empty (Lines (0, Shows));
		Engine.Wait (0.3f);
		Assert.Equal (new[] { Shows[0] }, Lines (0, Shows));
		Engine.Wait (1f);
		Assert.Contains ("Scene loaded: Gameplay", Log);
	}

	[Fact]
	public void Placement_SettingsMenuShowsChartboostInterstitial ()
	{
		Boot ();
		int mark = Log.Length;
		// Opening Settings shows exactly one Chartboost interstitial and no other ad.
		Find<UIManager> ("UIManager").OpenMenu ("Settings");
		Assert.Equal (new[] { Shows[1] }, Lines (mark, Shows));
	}

	/// <summary>
	/// Each row names the flags to turn off and the index into Shows of the only ad expected, so
	/// the rows spell out each placement's network order. The loading screen and common buttons go
	/// AdMob, Chartboost, Unity video. The complete screen goes Unity video, AdMob, Chartboost. The
	/// failed screen goes Chartboost, AdMob, Unity rewarded video. Pause goes Chartboost, Unity
	/// video, AdMob, and settings goes Chartboost, AdMob, Unity video. A shown of -1 expects
	/// nothing.
	/// </summary>
	[Theory]
	[InlineData ("OnLoadingScreen", "", 0)]
	[InlineData ("OnLoadingScreen", "admobAds", 1)]
	[InlineData ("OnLoadingScreen", "admobAds chartboostAds", 2)]
	[InlineData ("OnCommonButtons", "", 0)]
	[InlineData ("OnCommonButtons", "admobAds", 1)]
	[InlineData ("OnCommonButtons", "admobAds chartboostAds", 2)]
	[InlineData ("OnCompleteScreen", "", 2)]
	[InlineData ("OnCompleteScreen", "unityAds", 0)]
	[InlineData ("OnCompleteScreen", "unityAds admobAds", 1)]
	[InlineData ("OnFailedScreen", "", 1)]
	[InlineData ("OnFailedScreen", "chartboostAds", 0)]
	[InlineData ("OnFailedScreen", "chartboostAds admobAds", 3)]
	[InlineData ("OnPauseScreen", "", 1)]
	[InlineData ("OnPauseScreen", "chartboostAds", 2)]
	[InlineData ("OnPauseScreen", "chartboostAds unityAds", 0)]
	[InlineData ("OnSettingScreen", "", 1)]
	[InlineData ("OnSettingScreen", "chartboostAds", 0)]
	[InlineData ("OnSettingScreen", "chartboostAds admobAds", 2)]
	[InlineData ("OnLoadingScreen", "ShowAds", -1)]
	[InlineData ("OnCommonButtons", "ShowAds", -1)]
	[InlineData ("OnCompleteScreen", "ShowAds", -1)]
	[InlineData ("OnFailedScreen", "ShowAds", -1)]
	[InlineData ("OnPauseScreen", "ShowAds", -1)]
	[InlineData ("OnSettingScreen", "ShowAds", -1)]
	public void Placement_ShowsFirstAvailableNetworkInItsOrder (string placement, string off, int shown)
	{
		AdsManager ads = BootAds (off.Split (' '));
		if (off == "ShowAds")
		{
			// BootAds finds no field for "ShowAds", so these rows store 0 under that preference
			// after boot instead, and every placement then shows nothing.
			PlayerPrefs.SetInt ("ShowAds", 0);
		}
		int mark = Log.Length;
		// Placement methods take no arguments, hence the null argument array.
		typeof(AdsManager).GetMethod (placement).Invoke (ads, null);
		Assert.Equal (shown < 0 ? new string[0] : new[] { Shows[shown] }, Lines (mark, Shows));
	}

	[Fact]
	public void Banner_ShownInMainMenuHiddenInGameplay ()
	{
		Boot ();
		// Boot leaves banner 1 shown. Two seconds after Play, with Gameplay loaded, no banner is
		// listed.
		Assert.Equal (new[] { 1 }, UM_AdManager.shownBanners);
		Find<Button> ("Play").onClick.Invoke ();
		Engine.Wait (2f);
		Assert.Contains ("Scene loaded: Gameplay", Log);
		Assert.Empty (UM_AdManager.shownBanners);
	}

	[Fact]
	public void AdmobInterstitial_ReloadsAfterEachClose ()
	{
		AdsManager ads = BootAds ();
		// Each show makes the interstitial unavailable until one engine step passes, and after
		// that step it is available again. Boot itself shows none, so three rounds give exactly
		// three AdMob lines.
		for (int i = 0; i < 3; i++)
		{
			Assert.True (ads.isAvailable_AdmobInterstitial ());
			ads.ShowAdmobInterstetials ();
			Assert.False (ads.isAvailable_AdmobInterstitial ());
			Engine.Step ();
		}
		Assert.Equal (3, Lines (0, Shows[0]).Length);
	}

	[Theory]
	[InlineData (ShowResult.Finished, RewardedVideoResult.Finished, "Get your reward: You have completed the video, collect your reward of (Unity)")]
	[InlineData (ShowResult.Skipped, RewardedVideoResult.Skipped, "Video Skipped: You have skipped the video, try again  (Unity) ")]
	[InlineData (ShowResult.Failed, RewardedVideoResult.Failed, "Video Failed: Check you internet connection (Unity)")]
	public void UnityAds_RewardedVideoReportsResultAndOptionalDialog (ShowResult result, RewardedVideoResult reported, string dialog)
	{
		AdsManager ads = BootAds ();
		// The stub's testResult decides the outcome of every Unity Ads show for the rest of this
		// case.
		Advertisement.testResult = result;
		List<string> calls = new List<string> ();
		AdsManager.OnRewardedVideo callback = (type, r, value) => calls.Add (type + " " + r + " " + value);
		AdsManager.rewardedVideoCallBack += callback;
		try
		{
			// The first show, with dialogs on, opens one result dialog. After showDialogueBox is
			// cleared, the second show opens none. The callback still receives both calls, each
			// with its own value (50, then 70) and with the ShowResult mapped to a
			// RewardedVideoResult.
			ads.ShowUnityAds_RewardedVideo (RewardType.Cash, 50);
			Assert.Equal (new[] { dialog }, Dialogs ());
			ads.showDialogueBox = false;
			ads.ShowUnityAds_RewardedVideo (RewardType.Cash, 70);
			Assert.Single (Dialogs ());
			Assert.Equal (new[] { "Cash " + reported + " 50", "Cash " + reported + " 70" }, calls);
		}
		finally
		{
			// The event is static, so the handler is removed even when an assertion throws.
			AdsManager.rewardedVideoCallBack -= callback;
		}
	}

	[Fact]
	public void Chartboost_ShowsInterstitialRewardedVideoAndMoreApps ()
	{
		AdsManager ads = BootAds ();
		int mark = Log.Length;
		ads.ShowChartBoost_Interstitial ();
		Assert.Equal (new[] { Shows[1] }, Lines (mark, Shows));
		// The Chartboost interstitial is still cached at Default after being shown.
		Assert.True (Chartboost.hasInterstitial (CBLocation.Default));
		ads.ShowChartBoost_RewardedVideo ();
		ads.ShowMoreGames ();
		// The rewarded video reports display, then completion with reward 0, all at Default,
		// before the more-apps line.
		Assert.Equal (new[] { "Chartboost: rewarded video shown at Default", "didDisplayRewardedVideo: Default", "didCompleteRewardedVideo: reward 0 at location Default", "Chartboost: more apps shown at Default" }, Lines (mark, "rewarded video shown", "didDisplay", "didComplete", "more apps"));
	}

	[Fact]
	public void Chartboost_HistoryKeepsNewestTwenty ()
	{
		AdsManager ads = BootAds ();
		for (int i = 0; i < 4; i++)
		{
			ads.ShowChartBoost_RewardedVideo ();
		}
		// The history list is private, so it is read by reflection. After four rewarded videos it
		// holds exactly twenty entries, each ending in a newline. The oldest kept entry is a cache
		// entry, and the rest shown are dismissals.
		List<string> history = (List<string>)typeof(AdsManager).GetField ("delegateHistory", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (ads);
		Assert.Equal (20, history.Count);
		Assert.Equal ("didCacheRewardedVideo: Default\n", history[0]);
		Assert.Equal ("didDismissRewardedVideo: Default\n", history[1]);
		Assert.Equal ("didDismissRewardedVideo: Default\n", history[19]);
	}

	[Fact]
	public void Analytics_LogsEachMenuOpened ()
	{
		Boot ();
		Find<UIManager> ("UIManager").OpenMenu ("Store");
		// Read from the start of the log: Firebase turns on, the main menu opened at boot logs its
		// name as an event, and then Store does.
		Assert.Equal (new[] { "Firebase: enabled True", "Firebase event: MainMenu", "Firebase event: Store" }, Lines (0, "Firebase: enabled", "Firebase event"));
	}

	[Fact]
	public void Purchases_ConnectShowsDialogAndPricesAreLocalized ()
	{
		SceneManager.LoadScene (0);
		Engine.Wait (0.1f);
		// A tenth of a second after scene 0 loads, billing is already connected and its success
		// dialog is the only one open.
		Assert.True (UM_InAppPurchaseManager.Client.IsConnected);
		Assert.Equal (new[] { "Billing Initiated Success: Successful to purchased (inapp)" }, Dialogs ());
		Assert.Equal ("$1.99", AdsManager.Instance.getLocalizedPrice ("remove_ads"));
	}

	/// <summary>
	/// state also goes to BootAds, where "InappPurchases" turns billing off, while "", "paid" and
	/// "owned" name no field and only steer the setup below. result is the bool the callback gets,
	/// as text, or null where no callback is expected.
	/// </summary>
	[Theory]
	[InlineData ("Purchase_Consumable", "coins_1000", "", "Purchase Failed: Successful purchased: coins_1000 =>Failed (Inapp)", "False")]
	[InlineData ("Purchase_Consumable", "coins_1000", "paid", "Purchase success: Successful purchased: coins_1000 =>Success (Inapp)", "True")]
	[InlineData ("Purchase_NonConsumable", "remove_ads", "paid", "Purchase success: Successful purchased: remove_ads =>Success (Inapp)", "True")]
	[InlineData ("Purchase_NonConsumable", "remove_ads", "owned", "Already purchased: You have already purchased this product: remove_ads (Inapp)", null)]
	[InlineData ("Purchase_Consumable", "coins_1000", "InappPurchases", "Error: Inapp manager not initiated (Inapp)", null)]
	[InlineData ("Purchase_NonConsumable", "remove_ads", "InappPurchases", "Error: Inapp manager not initiated (Inapp)", null)]
	public void Purchases_ReportTheirResult (string method, string id, string state, string dialog, string result)
	{
		AdsManager ads = BootAds (state);
		if (state == "paid")
		{
			UM_InAppPurchaseManager.Client.SetPaid (id);
		}
		if (state == "owned")
		{
			UM_InAppPurchaseManager.Client.SetOwned (id);
		}
		List<string> results = new List<string> ();
		AdsManager.OnItemPurchase callback = (ok, pid) => results.Add (ok + " " + pid);
		AdsManager.itemPurchasedCallBack += callback;
		try
		{
			// Two calls in a row: each opens one more dialog, as earlier ones stay open, and each
			// adds one callback result unless none is expected. Afterwards all dialogs and all
			// results must be identical.
			for (int call = 1; call <= 2; call++)
			{
				typeof(AdsManager).GetMethod (method).Invoke (ads, new object[] { id });
				Assert.Equal (call, Dialogs ().Length);
				Assert.Equal (result == null ? 0 : call, results.Count);
			}
			Assert.All (Dialogs (), d => Assert.Equal (dialog, d));
			Assert.All (results, r => Assert.Equal (result + " " + id, r));
		}
		finally
		{
			AdsManager.itemPurchasedCallBack -= callback;
		}
	}

	[Theory]
	[InlineData (Sharing.Native_Text, "Share (Game): Try this game!")]
	[InlineData (Sharing.Native_ScreenShot, "Share (Game): Try this game! with an image")]
	[InlineData (Sharing.Facebook_Text, "Share on Facebook: Try this game!")]
	[InlineData (Sharing.Facebook_ScreenShot, "Share on Facebook: Try this game! with an image")]
	[InlineData (Sharing.Facebook_Texture, "Share on Facebook: Try this game! with an image")]
	[InlineData (Sharing.WhatsApp, "Share on WhatsApp: Try this game! with an image", "Share_WhatsApp_Texture")]
	[InlineData (Sharing.Twitter_text, "Share on Twitter: Try this game!")]
	[InlineData (Sharing.Twitter_ScreenShot, "Share on Twitter: Try this game! with an image")]
	public void Share_PostsItsTypeOnlyWhenAllowedAndFromItsButton (Sharing type, string post, string button = null)
	{
		AdsManager ads = BootAds ();
		ads.ShareType = type;
		// With CanShare off, Share logs nothing. With it on, Share and then the type's own method
		// each post once, giving two identical lines.
		ads.CanShare = false;
		ads.Share ();
		Engine.Step ();
		Assert.Empty (Lines (0, "Share"));
		ads.CanShare = true;
		ads.Share ();
		Engine.Step ();
		// The WhatsApp row names its method, because that method's name is not "Share_" plus the
		// enum name.
		typeof(AdsManager).GetMethod (button ?? "Share_" + type).Invoke (ads, null);
		Engine.Step ();
		Assert.Equal (new[] { post, post }, Lines (0, "Share"));
	}

	[Fact]
	public void DialogueBox_ShowsWordsUnderCanvasAndAcceptDestroysIt ()
	{
		AdsManager ads = BootAds ();
		ads.ShowDialogueBox ("Hello", "Some words");
		Assert.Equal (new[] { "Hello: Some words" }, Dialogs ());
		DialogueBox box = Object.FindObjectOfType<DialogueBox> ();
		// The box is instantiated from a prefab, hence the "(Clone)" name. After accept, one step
		// passes before it is gone, as Unity destroys objects at the end of the frame.
		Assert.Equal ("Dialog(Clone)", box.gameObject.name);
		box.acceptBtn.onClick.Invoke ();
		Engine.Step ();
		Assert.Empty (Dialogs ());
	}

	[Fact]
	public void AdsCalling_DoActShowsEachAd ()
	{
		BootAds ();
		int mark = Log.Length;
		foreach (string act in new[] { "hide_banner", "show_banner", "show_int", "show_skip_unity", "show_int_chartboost", "show_video_chartboost", "share" })
		{
			Find<AdsCalling> ("AdsCalling").doAct (act);
		}
		// Each action word logs one line, in order. The key " shown" catches the three
		// interstitials and the rewarded video, and "banner 1" catches the hide and the show.
		Assert.Equal (new[] { "AdMob: banner 1 hidden", "AdMob: banner 1 shown", Shows[0], Shows[2], Shows[1], "Chartboost: rewarded video shown at Default", "Share (Game): Try this game!" }, Lines (mark, "banner 1", " shown", "Share"));
	}

	[Theory]
	[InlineData (ShowResult.Finished, "Great! You have rewarded 100 Cash Successfully.")]
	[InlineData (ShowResult.Skipped, "Sorry! Your rewarded of 100 Cash has been skipped.")]
	[InlineData (ShowResult.Failed, "Sorry! Your rewarded 100 Cash has been failed.")]
	public void AdsCalling_RewardedVideoShowsResultDialog (ShowResult result, string words)
	{
		BootAds ();
		Advertisement.testResult = result;
		Find<AdsCalling> ("AdsCalling").showUnityRewardedVideo ();
		// Each Unity result opens its own dialog naming the 100 Cash reward.
		Assert.Contains ("Rewarded Video: " + words, Dialogs ());
	}

	[Theory]
	[InlineData ("", "Inapp Items:  Service Error! coins_1000 :Failed.")]
	[InlineData ("paid", "Inapp Items:  You have purchased coins_1000 Successfully.")]
	[InlineData ("InappPurchases", null)]
	public void AdsCalling_ItemPurchaseShowsResultDialog (string state, string dialog)
	{
		BootAds (state);
		if (state == "paid")
		{
			UM_InAppPurchaseManager.Client.SetPaid ("coins_1000");
		}
		Find<AdsCalling> ("AdsCalling").ItemPurchase ("coins_1000");
		// Only dialogs titled "Inapp Items" are compared. With billing off, neither such a dialog
		// nor a purchase log line appears.
		Assert.Equal (dialog == null ? new string[0] : new[] { dialog }, Dialogs ().Where (d => d.StartsWith ("Inapp Items")));
		Assert.Equal (dialog == null ? 0 : 1, Lines (0, "Billing: purchase").Length);
	}

	[Fact]
	public void VideoTasks_FinishedVideoCountsPaysAndLogs ()
	{
		BootAds ();
		// No result is forced here. One tap counts a watched video, pays 100 cash, opens a
		// congratulation dialog and logs the Watched_Video event.
		Find<Button> ("WatchVideo").onClick.Invoke ();
		Assert.Equal (1, PlayerPrefs.GetInt ("AdsCounter"));
		Assert.Equal ("100", Find<Text> ("CashTxt").text);
		Assert.Contains ("Congrat!: You have successfully watched video, you have recieved 100 $ reward.", Dialogs ());
		Assert.Contains ("Firebase event: Watched_Video", Log);
	}

	[Theory]
	[InlineData ("", ShowResult.Skipped, "Video Skipped")]
	[InlineData ("", ShowResult.Failed, "Video Failed")]
	[InlineData ("unityAds", ShowResult.Finished, "Not available yet! Try again.")]
	public void VideoTasks_OtherOutcomesOnlyToast (string off, ShowResult result, string toast)
	{
		BootAds (off);
		Advertisement.testResult = result;
		int mark = Log.Length;
		Find<Button> ("WatchVideo").onClick.Invoke ();
		// A skipped or failed video, or any video with Unity Ads off, only shows its toast: no
		// Watched_Video event, no count and no cash.
		Assert.Equal (new[] { "Toast: " + toast }, Lines (mark, "Toast", "Watched_Video"));
		Assert.Equal (0, PlayerPrefs.GetInt ("AdsCounter"));
		Assert.Equal ("0", Find<Text> ("CashTxt").text);
	}
}
