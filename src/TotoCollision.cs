/*
 * Runs the crash sequence on a collision. It removes the car's HingeJoint2D and wheel joints,
 * hides the play GUI, turns on fcam and points SmoothCamera2D at fw. Three seconds later it shows
 * totoDown and removes this component. If play was running, time slows to 0.1 and Bloom turns on.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class TotoCollision : MonoBehaviour {

	public GameObject fcam;
	public GameObject fw;
	void OnCollisionEnter2D (Collision2D coll) {

        foreach (ContactPoint2D  contact in coll.contacts)
        {
            {
                CarScript carScript = FindObjectOfType<CarScript>();
                HingeJoint2D destroyJoint = carScript.gameObject.GetComponent<HingeJoint2D>();
                // The hinge acts as the guard: once it is destroyed, collisions in later frames
                // find null and skip the sequence.
                if (destroyJoint != null)
                {
                    Destroy(destroyJoint);
                    Destroy(carScript.frontWheelJoint);
                    Destroy(carScript.backWheelJoint);
                    FindObjectOfType<GameManager>().playGUI.SetActive(false);
                    fcam.SetActive(true);
                    if (FindObjectOfType<SmoothCamera>())
                        FindObjectOfType<SmoothCamera>().cam.enabled = true;
                    FindObjectOfType<SmoothCamera2D>().target = fw.transform;
                    // Invoke runs on scaled time, so at a timeScale of 0.1 this 3 second delay
                    // lasts about 30 real seconds.
                    Invoke("GameOver", 3);
                    if (GameManager.Instance.isPlaying)
                    {
                        carScript.isDestroying = true;
                        Time.timeScale = 0.1f;
                        Camera.main.gameObject.transform.GetComponent<Bloom>().enabled = true;
                    }
                    GameManager.Instance.isPlaying = false;
                    carScript.isTurbo = false;

                }
                // Only the first contact is looked at; with no contacts nothing happens.
                break;                
            }
        }

    }

	void GameOver(){
        GameObject totoDown = FindObjectOfType<GameManager>().totoDown;
        totoDown.SetActive(true);
        Destroy(this);
    }

	void zoomOut (){
		Camera.main.orthographicSize = Mathf.Lerp (Camera.main.orthographicSize, 8f, Time.deltaTime);
	}
}
