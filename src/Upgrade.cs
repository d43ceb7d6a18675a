/*
 * Shows one upgrade with ten levels saved under upgradeKey, displaying the level as n/10 and the
 * price of the next level from upgradeCost. UpgradePressed spends the saved coins to raise the
 * level, and OnClick changes scene through the loading screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour {

    public GameObject insufficientCoins;
    public GameObject LoadingScreen;
    public Button upgradeButton;
	public Text upgradeLabel;
	public Text costLabel;
	public string upgradeKey;
	public int[] upgradeCost;

	int upgradeIndex;
	int nextUpgradeCost;

	// Use this for initialization
	void Start () {
		upgradeIndex = PlayerPrefs.GetInt (upgradeKey, 0);
		upgradeLabel.text = (upgradeIndex+1).ToString()+"/"+10;
		
		// Index 9 is the top level (10/10), so the button is disabled and the price removed. Below
		// that, upgradeCost[index+1] is read, so the array needs ten entries; a saved 3 shows 4/10
		// and the price upgradeCost[4].
		if (upgradeIndex == 9) {
			upgradeButton.interactable = false;
			Destroy (costLabel.gameObject);
		} else {
			nextUpgradeCost = upgradeCost[upgradeIndex+1];
			costLabel.text = nextUpgradeCost.ToString()+"$";
		}
	}
	
	public void UpgradePressed () {
		int coins = PlayerPrefs.GetInt ("coins");
		// Coins come from the "coins" key, which is 0 if missing. Too few coins shows
		// insufficientCoins and leaves the level unchanged, but the labels are redrawn either way.
		if(coins >= nextUpgradeCost)
		{
			coins-=nextUpgradeCost;
			PlayerPrefs.SetInt("coins",coins);
			upgradeIndex++;
			PlayerPrefs.SetInt(upgradeKey, upgradeIndex);
			PlayerPrefs.Save();
		}else{
            insufficientCoins.SetActive (true);
		}
		upgradeLabel.text = (upgradeIndex+1).ToString()+"/"+10;
		
		if (upgradeIndex == 9) {
			upgradeButton.interactable = false;
			Destroy (costLabel.gameObject);
		} else {
			nextUpgradeCost = upgradeCost[upgradeIndex+1];
			costLabel.text = nextUpgradeCost.ToString()+"$";
		}
		CoinsDisplay.instance.CoinsUpdate();
	}

    public void OnClick(string action)
    {
        switch (action)
        {
            case "START":
                Loading.scene = "Game";
                LoadingScreen.SetActive(true);
                break;
            case "BACK":
                    Loading.scene = "MainMenu";
                LoadingScreen.SetActive(true);
                break;
        }
    }
}
