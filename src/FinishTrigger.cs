/*
 * Calls GameManager.Instance.Finish when a collider tagged Player enters this 2D trigger during
 * play.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FinishTrigger : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        // Any entry while isPlaying is false returns here, before the tag is checked.
        if (!GameManager.Instance.isPlaying)
            return;

        if(other.tag == "Player")
        {
            GameManager.Instance.Finish();
        }
    }
}
