/*
 * A nitro pickup: during play, the Player touching it adds nitro, hides it, and schedules it to
 * reappear after 20 seconds.
 */
using UnityEngine;

public class Nitro : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D other) {
        if (!GameManager.Instance.isPlaying)
            return;
        if (other.tag == "Player") {
			GameManager.Instance.AddNitro ();
			gameObject.SetActive (false);
			Invoke ("resetNitro", 20f);
		}
	}

	void resetNitro (){
		gameObject.SetActive (true);
	}

}
