/*
 * Offers a rewarded video for cash. WatchVideo checks that an ad is ready, subscribes
 * videoCallBack to AdsManager's static event and asks for a 100-cash reward. The callback
 * unsubscribes itself. After a finished video it raises the saved "AdsCounter", credits the store
 * and shows a confirmation; Failed and Skipped results show a toast instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoTasks : MonoBehaviour {
    public GameObject watchVideoObj;
    public Button watchBtn;
    public Text rewardTxt;
    /// <summary>
    /// Mirrors the saved "AdsCounter"; it is read in Start and refreshed after each finished video.
    /// </summary>
    public int counterValue;
    public int currentTask = 0;
	// Use this for initialization
	void Start () 
    {
        if(!PlayerPrefs.HasKey("AdsCounter"))
        {
            PlayerPrefs.SetInt("AdsCounter",0);
        }
        counterValue = PlayerPrefs.GetInt("AdsCounter");
	}

    public void WatchVideo()
    {
        if (lansaLor.Ads.AdsManager.Instance.isAvailable_Unity())
        {
            // Removed before subscribing and again in the callback, so repeated taps before a
            // result keep one handler and one finished video pays once.
            lansaLor.Ads.AdsManager.rewardedVideoCallBack -= videoCallBack;
            lansaLor.Ads.AdsManager.rewardedVideoCallBack +=  videoCallBack;
            lansaLor.Ads.AdsManager.Instance.ShowUnityAds_RewardedVideo(lansaLor.Ads.RewardType.Cash, 100);
        }
        else
        {
            AndroidToast.ShowToastNotification("Not available yet! Try again.");
        }
       
    }

    void videoCallBack(lansaLor.Ads.RewardType typeOfReward, lansaLor.Ads.RewardedVideoResult resultOfVideo, int valueOfReward)
    {
        lansaLor.Ads.AdsManager.rewardedVideoCallBack -= videoCallBack;
        if(resultOfVideo == lansaLor.Ads.RewardedVideoResult.Finished)
        {
            PlayerPrefs.SetInt("AdsCounter", PlayerPrefs.GetInt("AdsCounter") + 1);
            counterValue = PlayerPrefs.GetInt("AdsCounter");
            if (FindObjectOfType<StoreUIManager>())
            {
                // The credit is a fixed 100, while the dialog shows valueOfReward from the
                // callback; the two agree as long as WatchVideo requests 100.
                FindObjectOfType<StoreUIManager>().UpdateCash(100);
            }
            lansaLor.Ads.AdsManager.Instance.ShowDialogueBox("Congrat!","You have successfully watched video, you have recieved "+valueOfReward+" $ reward.","OK","Accept");
            lansaLor.Ads.AdsManager.Instance.UpdateAnalytics("Watched_Video");
        }
        else if (resultOfVideo == lansaLor.Ads.RewardedVideoResult.Failed)
        {
            AndroidToast.ShowToastNotification("Video Failed");
        }
        else if (resultOfVideo == lansaLor.Ads.RewardedVideoResult.Skipped)
        {
            AndroidToast.ShowToastNotification("Video Skipped");
        }
    }
}
