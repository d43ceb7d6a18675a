/*
 * Runs the main menu. On start it applies the saved music and sound levels to the mixer, shows the
 * best distance, and schedules ads two seconds later. Buttons call OnClick with an action string
 * to open settings, rating, the loading screen or the quit panel. Escape closes the quit panel
 * first, then the settings screen, and otherwise opens the quit panel. ShareBtn sends a plain-text
 * share intent through the Android activity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class MainMenu : MonoBehaviour {
    public enum EVolumeType
    {
        Master,
        Music,
        SFX
    }


    public AudioMixer audioMixer;
    public GameObject SettingScreen;
    public GameObject LoadingScreen;
    public GameObject QuitPanel;
    private float musicVolume;
    private float soundVolume;
    public Text txtDistance;

    private string subject = "ToTo Adventure Speed Racer";
    private string body = "https://play.google.com/store/apps/details?id=com.elrolin.tractor.games.toto.race.desert";

    void Start(){
	
		// These are the keys Settings.Save writes; a missing key yields 0, which goes straight to
		// the mixer.
		musicVolume = PlayerPrefs.GetFloat("musicVolume",0);
		soundVolume = PlayerPrefs.GetFloat("soundVolume",0);
		SetVolumeByType(EVolumeType.Music, musicVolume);
		SetVolumeByType(EVolumeType.SFX, soundVolume);
		// Format "##.0" keeps one decimal, so 12.34 shows as "12.3m" and 0 as ".0m".
		txtDistance.text=PlayerPrefs.GetFloat("MAX_DISTANCE", 0).ToString("##.0")+"m";
        AdsManager.GetInstance();
        // Invoke looks the method up by name, so renaming AdsCall silently stops the delayed ads.
        Invoke("AdsCall", 2f);
	}

    void AdsCall()
    {
        AdsManager.ShowAd(AdsManager.AdTypeToShow.ADMOB_INST);
        AdsManager.ShowAdmobBannerAd();
    }

    void OnDisable()
    {
        // Hides the banner that AdsCall shows when the menu goes away.
        AdsManager.HideAdmobBanner();
    }


    public void SetVolumeByType(EVolumeType volumeType, float value){
		// The parameter name is the enum name plus "Volume", so Music gives "MusicVolume"; the
		// mixer must expose parameters with these names.
		audioMixer.SetFloat(volumeType+"Volume", value);
	}

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (QuitPanel.activeInHierarchy)
            {
                QuitPanel.SetActive(false);
            }
            else if (SettingScreen.activeInHierarchy)
            {
                SettingScreen.SetActive(false);
            }
            else
            {
                OnClick("EXIT");
            }
        }
    }
	
	public void OnClick (string action)
    {
        switch (action)
        {
            case "SETTING":
                SettingScreen.SetActive(true);
                break;

            case "RATE":
                AdsManager.ShowRate();
                break;

            // Loading.scene must be set before the loading screen is enabled, because its OnEnable
            // starts the load.
            case "GARAGE":
                Loading.scene = "Game";
                LoadingScreen.SetActive(true);
                break;

            case "EXIT":
                QuitPanel.SetActive(true);
                break;
		}
	}

	public void YesBtn(){
		Application.Quit ();
	}

	public void NoBtn(){
		QuitPanel.SetActive (false);
	}

	public void ShareBtn(){
		// Initialize share intent based on Android Platform
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		// Add the subject and the link of the app to the intent object
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
		// Get the current unity activity
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// The intent is started from the current Unity activity, so Android can pick an app to
		// receive the subject and text.
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		// Start the specified activity
		currentActivity.Call("startActivity",intentObject);
	}
}
