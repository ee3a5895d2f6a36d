/*
 * Boot-scene component that hands the canvas to AdsManager and starts each service enabled on it.
 * It opens the billing connection when purchases are on, then two seconds later passes the start
 * scene name to the loading screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace lansaLor.Ads
{
	public class InitializingAds : MonoBehaviour
	{
		

		public GameObject CanvasObjRef;
		public string GameStartSceneName = "MainMenu";

  

		void Start ()
		{
			AdsManager.Instance.setCanvasParent (CanvasObjRef);
			AdsManager.Instance.PrintMessage ("Hello world! - InitializingAds");
			//--- Admob
			if (AdsManager.Instance.admobAds)
			{
				AdsManager.Instance.StartAdmob ();
			}

			//--- Unity Ads
			if (AdsManager.Instance.unityAds)
			{
				AdsManager.Instance.StartUnityAds ();
			}

			//--- Firebase Analytics
			if (AdsManager.Instance.fireBaseAnalytics)
			{
				AdsManager.Instance.StartGoogleAnalytics ();
			}
			//--- Chartboost
			if (AdsManager.Instance.chartboostAds)
			{
				AdsManager.Instance.StartChartboost ();
			}



			//--- Innap Purchase
			if (AdsManager.Instance.InappPurchases)
			{

				//---Check productsInventory Info
				UM_InAppPurchaseManager.Client.OnServiceConnected += OnConnectFinished;     
				UM_InAppPurchaseManager.Client.Connect ();
			}



		

			// LoadNext is invoked by name two seconds later, giving the services time to start
			// before the scene switch.
			Invoke ("LoadNext", 2f);
		}


		void OnConnectFinished (UM_BillingConnectionResult result)
		{

			if (result.isSuccess)
			{
				AndroidToast.ShowToastNotification ("Store Connected");
			}
			else
			{

				AndroidToast.ShowToastNotification ("Store Disonnected");
				//Unable to connect to the store
				//Try agail later
			}
              

		}

		void LoadNext ()
		{
			// Unity's null check skips loading if no AdsManager exists; CancelInvoke then clears
			// any pending invokes on this component.
			if(AdsManager.Instance)
			AdsManager.Instance.showLoading (GameStartSceneName);
			CancelInvoke ();
		}
	}
}
