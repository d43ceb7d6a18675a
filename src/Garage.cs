using UnityEngine;

public class Garage : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {


    }

    /// <summary>
    /// Runs on every activation, so each garage opening shows an interstitial.
    /// </summary>
    void OnEnable()
    {
        AdsManager.ShowAd(AdsManager.AdTypeToShow.HEYZAP_INST);
        AdsManager.HideAdmobBanner();
    }

    void OnDisable()
    {
        AdsManager.HideAdmobBanner();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
