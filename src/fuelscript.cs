/*
 * When the player touches this pickup during play, it adds fuel, hides itself, and reappears
 * twenty seconds later.
 */
using UnityEngine;

public class FuelScript : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		if (!GameManager.Instance.isPlaying) {
			return;
		}
		if (other.tag == "Player") {
			GameManager.Instance.AddFuel ();
			gameObject.SetActive (false);
			Invoke ("resetFuel", 20f);
		}
	}

	void resetFuel() {
		gameObject.SetActive (true);
	}
}
