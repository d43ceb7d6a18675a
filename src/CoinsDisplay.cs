using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the saved coins; Upgrade calls CoinsUpdate through the static instance after a purchase.
/// </summary>
public class CoinsDisplay : MonoBehaviour {

	public static CoinsDisplay instance;
	public Text coinsText;

	void Awake () {
		instance = this;
	}

	void Start () {
		CoinsUpdate ();
	}

	public void CoinsUpdate () {
		coinsText.text = PlayerPrefs.GetInt ("coins", 0).ToString ();
	}
}
