/*
 * Offers a five-second chance to resume after a crash or an empty tank, choosing its message from
 * the static dialog field, which callers set before enabling it. If the rewarded video zone is not
 * ready, the countdown ends, or CLOSE is pressed, the matching crashUI or fuelOver panel is shown
 * instead and this object turns itself off. GOLD stops the countdown and plays a rewarded video:
 * success respawns or refuels through GameManager, while failure or a skip falls back to the same
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResumeGame : MonoBehaviour {

    public Text txtTimer;
    public Text txtMsg;
    public float timer;
    public GameObject crashUI;
    public GameObject fuelOver;
    public enum DialogType
    {
        CRASH,
        FUELOVER
    }
    public static DialogType dialog;
    /// <summary>
    /// Gates the countdown in Update; it is cleared when the video starts or time runs out.
    /// </summary>
    bool isActive = true;

    // Use this for initialization
    void Start ()
    {
       
    }

    void OnEnable()
    {
        isActive = true;
        // Reset on each enable, because the same object is reused for every offer.
        timer = 5;
        if(dialog == DialogType.CRASH)
        {
            txtMsg.text = "OOPs!\n\t\t<color=red>toto CRASHED</color>\n\t\t\t<color=green>Watch Vedio to resume</color>";
            
        }else if(dialog == DialogType.FUELOVER)
        {
            txtMsg.text = "OOPs!\n\t\t<color=red>Out of Fuel</color>\n\t\t\t<color=green>Watch Vedio to resume</color>";
        }
        if (!AdsManager.IsUnityReady(AdsManager.UnityRewardedZoneID))
        {
            if (dialog == DialogType.CRASH)
                crashUI.SetActive(true);
            else if (dialog == DialogType.FUELOVER)
                fuelOver.SetActive(true);
            gameObject.SetActive(false);
        }
    }
	
	void Update ()
    {
        if (!isActive)
            return;
        timer -= Time.deltaTime;
        // Format "00" rounds, so 4.6 seconds left shows as "00:05".
        txtTimer.text = "00:" + timer.ToString("00");
        if (timer <= 0)
        {
            if (dialog == DialogType.CRASH)
                crashUI.SetActive(true);
            else if (dialog == DialogType.FUELOVER)
                fuelOver.SetActive(true);
            gameObject.SetActive(false);
            isActive = false;
        }
    }

    public void OnClick(string action)
    {
        switch (action)
        {
            case "CASH":
                break;
            case "GOLD":
                // Stops the countdown so it cannot open the fallback panel while the video plays.
                isActive = false;
                AdsManager.ShowAdUnityRewardedVideo(HandleSuccess, HandleFailed, HandleSkipped);
                break;
            case "CLOSE":
                if(dialog== DialogType.CRASH)
                    crashUI.SetActive(true);
                else if (dialog == DialogType.FUELOVER)
                    fuelOver.SetActive(true);
                gameObject.SetActive(false);
                break;
        }
    }


    void HandleSuccess()
    {
        if (dialog == DialogType.CRASH)
            GameManager.Instance.ReSpawn();
        else if (dialog == DialogType.FUELOVER)
            GameManager.Instance.Refuel();
        gameObject.SetActive(false);
    }

    void HandleFailed()
    {
        if (dialog == DialogType.CRASH)
            crashUI.SetActive(true);
        else if (dialog == DialogType.FUELOVER)
            fuelOver.SetActive(true);
        gameObject.SetActive(false);
    }

    void HandleSkipped()
    {
        if (dialog == DialogType.CRASH)
            crashUI.SetActive(true);
        else if (dialog == DialogType.FUELOVER)
            fuelOver.SetActive(true);
        gameObject.SetActive(false);
    }
}
