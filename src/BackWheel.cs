/*
 * Tracks whether the wheel touches a collider tagged "ground", using Unity's 2D collision
 * callbacks.
 */
using UnityEngine;

public class BackWheel : MonoBehaviour {

    public bool isGrounded;

    void OnCollisionEnter2D (Collision2D coll)  
    {
        if (coll.gameObject.tag == "ground")
        {
            isGrounded = true;  
        }
    }

    void OnCollisionStay2D (Collision2D coll)  
    {
        if (coll.gameObject.tag == "ground")
        {
            isGrounded = true;  
        }
    }

    void OnCollisionExit2D (Collision2D coll)  
    {
        // Clears the flag when leaving any collider; the next Stay callback with ground sets it
        // again.
        isGrounded = false;  
    }



}
