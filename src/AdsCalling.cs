/*
 * Lets UI buttons drive the AdsManager singleton: command strings and public methods start ads,
 * sharing and purchases, and static callbacks return results here. Each result handler
 * unsubscribes itself on arrival and turns the result into text for the manager's dialogue box.
 */
using UnityEngine;
using lansaLor.Ads;

public class AdsCalling : MonoBehaviour {
	public GameObject CanvasObjRef;

	// Use this for initialization
	void Start () {
		if (AdsManager.Instance) {
			AdsManager.Instance.setCanvasParent(CanvasObjRef);
		}
	}
	
	public void doAct(string type)
	{
		// Each known command string runs one manager call; any other string does nothing, and a
		// null string throws here on Equals.
		if (type.Equals("show_banner"))
			AdsManager.Instance.ShowBanner();
		else if (type.Equals("hide_banner"))
			AdsManager.Instance.HideBanner();
		else if (type.Equals("show_int"))
			AdsManager.Instance.ShowAdmobInterstetials();
		else if (type.Equals("show_skip_unity"))
			AdsManager.Instance.ShowUnity_SkipableVideo();
		else if (type.Equals("show_int_chartboost"))
			AdsManager.Instance.ShowChartBoost_Interstitial();
		else if (type.Equals("show_video_chartboost"))
			AdsManager.Instance.ShowChartBoost_RewardedVideo();        
		else if (type.Equals("share"))
			AdsManager.Instance.Share();
    }

    public void showUnityRewardedVideo() {
        if (AdsManager.Instance && AdsManager.Instance.isAvailable_Unity ()) {
			// The handler is removed before it is added and again in callBack, so repeated taps
			// before a result arrives keep one handler and one result shows one dialog.
			AdsManager.rewardedVideoCallBack -= callBack;
			AdsManager.rewardedVideoCallBack += callBack;
			// Asks for a Cash reward of 100; these values come back as _type and _value in
			// callBack.
			AdsManager.Instance.ShowUnityAds_RewardedVideo(RewardType.Cash, 100);
		}
	}
	
	private void callBack(RewardType _type, RewardedVideoResult _result, int _value)
	{
		AdsManager.rewardedVideoCallBack -= callBack;
		string txt = string.Empty;
		// For Finished with Cash and 100 the text reads "Great! You have rewarded 100 Cash
		// Successfully."; a result outside these three leaves txt empty, but the dialog still
		// shows.
		if (_result == RewardedVideoResult.Finished) 
		{
			txt = "Great! You have rewarded " + _value + " " + _type + " Successfully.";
		}
		else if(_result == RewardedVideoResult.Failed)
		{
			txt = "Sorry! Your rewarded " + _value + " " + _type + " has been failed.";
		}
		else if(_result == RewardedVideoResult.Skipped)
		{
			txt = "Sorry! Your rewarded of " + _value + " " + _type + " has been skipped.";
		}
		AdsManager.Instance.ShowDialogueBox ("Rewarded Video", txt, "OK", "Accept");
	}	


    public void ItemPurchase(string id)
    {
		if (AdsManager.Instance && AdsManager.Instance.isAvailable_InappService ()) {
			AdsManager.itemPurchasedCallBack += purchaseCallBack;
			AdsManager.Instance.Purchase_Consumable (id);
		}
	}

    private void purchaseCallBack(bool _result, string pId)
    {
		// Removes one subscription per result, matching the one added in ItemPurchase.
		AdsManager.itemPurchasedCallBack -= purchaseCallBack;
		string txt = string.Empty;
		if (_result) 
		{
			txt = " You have purchased " + pId + " Successfully.";
		}
		else
		{
			txt = " Service Error! " + pId + " :Failed.";
		}
		AdsManager.Instance.ShowDialogueBox ("Inapp Items", txt, "OK", "Accept");
	}

}
