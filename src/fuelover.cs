using UnityEngine;
using UnityEngine.UI;

public class FuelOver : MonoBehaviour {

	public Text txtCoins;
	public Text txtDistance;

	void Start () {
	}

	void OnEnable () {
		txtCoins.text = GameManager.Instance.totalCoins.ToString ();
		txtDistance.text = GameManager.Instance.totalDistance.ToString ("##.0") + "m";
		// The best distance is only overwritten when this run beats it, so a shorter run never
		// lowers the record.
		if (PlayerPrefs.GetFloat ("MAX_DISTANCE", 0f) < GameManager.Instance.totalDistance) {
			PlayerPrefs.SetFloat ("MAX_DISTANCE", GameManager.Instance.totalDistance);
			PlayerPrefs.Save ();
		}
		// Only the run's coins that no game-over panel has banked yet are added to the saved total,
		// so a run continued through a video and ended again banks each coin once.
		PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins", 0)+ GameManager.Instance.totalCoins - GameManager.Instance.bankedCoins);
		GameManager.Instance.bankedCoins = GameManager.Instance.totalCoins;
		PlayerPrefs.Save ();
		// Time stops here and is set back to 1 only by ReSpawn, Restart or MainMenu.
		Time.timeScale = 0;
		AdsManager.ShowAd (AdsManager.AdTypeToShow.ADMOB_INST);
		AdsManager.ShowAdmobBannerAd ();
	}
	void OnDisable () {
		AdsManager.HideAdmobBanner ();
	}

	public void WatchVideo() {
		AdsManager.ShowAdUnityRewardedVideo (HandleSuccess, HandleFailed, HandleSkipped);
	}

	/// <summary>
	/// ReSpawn restores the time scale and play state before the panel hides itself.
	/// </summary>
	private void HandleSuccess() {
		GameManager.Instance.ReSpawn ();
		gameObject.SetActive (false);
	}

	private void HandleFailed() {

	}

	private void HandleSkipped() {

	}
}
