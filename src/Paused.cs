/*
 * Requests an ad and a banner each time this component is enabled, and hides the banner when it is
 * disabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Paused : MonoBehaviour
{
	public Paused(){}
	void Start ()
	{
		
	}

	private void OnEnable()
	{
		AdsManager.ShowAd( AdsManager.AdTypeToShow.HEYZAP_INST );

		AdsManager.ShowAdmobBannerAd();
	}

	private void OnDisable()
	{
		AdsManager.HideAdmobBanner();
	}
}
