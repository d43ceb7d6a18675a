/*
 * Ends the run when a Player-tagged object enters this trigger: play stops, the in-game GUI gives
 * way to the totoDown object, and AdsManager is asked to show an ad.
 */
using UnityEngine;

public class GameOverScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.tag == "Player") {
            GameManager.Instance.isPlaying = false;
            FindObjectOfType<GameManager>().playGUI.SetActive(false);
            FindObjectOfType<GameManager>().totoDown.SetActive(true);
            AdsManager.ShowAd(AdsManager.AdTypeToShow.HEYZAP_INST);
		}

	}

    private void GameOver()
    {

    }
}
