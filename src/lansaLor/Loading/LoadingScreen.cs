using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
namespace lansaLor.Loading
{
	/// <summary>
	/// Loads the scene when called. Shows the loading progress
	/// while waiting for the scene to load.
	/// </summary>
	public class LoadingScreen : MonoBehaviour
	{

		public Text pecentage;
		public Image loadingBar;

		private bool showAds;

		AsyncOperation asyOperation;

		public void LoadScene(string sceneName) {
			asyOperation = Application.LoadLevelAsync(sceneName);
			if (sceneName.Equals ("Gameplay")) {
				showAds = true;
			}
		}

		void Update()
		{			
			// Null until LoadScene runs; while progress is zero, the bar and text stay unchanged.
			if (asyOperation != null && asyOperation.progress > 0) {
				loadingBar.fillAmount = asyOperation.progress;
				// Format "00" pads to two digits, so 0.05 shows "05 %" and 1.0 shows "100 %".
				pecentage.text = (asyOperation.progress * 100).ToString ("00")+" %";


				if (showAds) {
					if (asyOperation.progress > 0.5) {
						showAds = false;						
						lansaLor.Ads.AdsManager.Instance.OnLoadingScreen ();
					}
				}


			}

		}
	}
}
