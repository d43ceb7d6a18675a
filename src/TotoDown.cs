/*
 * When enabled, it hides the play GUI. Three seconds later it freezes the car's body, sets the
 * dialog to CRASH, stops play and opens saveMeGUI, then turns itself off.
 */
using UnityEngine;

public class TotoDown : MonoBehaviour
{
    public GameObject gamePlayUI;

    void OnEnable()
    {
        GameManager.Instance.playGUI.SetActive(false);
        Invoke("GameOver", 3f);
    }

    void GameOver()
    {
        FindObjectOfType<CarScript>().physicsBody.isKinematic = true;
        FindObjectOfType<CarScript>().physicsBody.velocity = Vector2.zero;
        FindObjectOfType<CarScript>().physicsBody.angularVelocity = 0;
        ResumeGame.dialog = ResumeGame.DialogType.CRASH;
        GameManager.Instance.isPlaying = false;
        GameManager.Instance.saveMeGUI.SetActive(true);
        gameObject.SetActive(false);
    }
}
