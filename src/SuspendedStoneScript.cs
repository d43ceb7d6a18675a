/*
 * A stone that falls when the Player or a wheel touches it. It gains a Rigidbody2D, loses it after
 * 5 seconds, and returns to its start pose after 10; touching ground hides it.
 */
using UnityEngine;

public class SuspendedStoneScript : MonoBehaviour {

    Vector3 position;
    Quaternion rotation;
	bool disable;
	// Use this for initialization
	void Start ()
    {
        disable = false;
        position = transform.position;
        rotation = transform.rotation;
	}
	
	void OnCollisionEnter2D(Collision2D coll) {
		if(!disable)
		{
			if(coll.gameObject.tag == "Player" || coll.gameObject.name.Contains ("wheel")){
				// Physics is added only if none is present, so repeated hits while it falls don't
				// schedule more timers.
				if(gameObject.GetComponent<Rigidbody2D>() == null)
				{
	            Invoke("ResetPosition" , 10f);
		        Invoke("RemoveRigidBody" , 5f);
			    gameObject.AddComponent<Rigidbody2D>();
				}
	        }
		}
        if (coll.gameObject.tag == "ground")
        {
            gameObject.SetActive(false);
        }
	}

    void RemoveRigidBody()
    {
        Destroy(gameObject.GetComponent<Rigidbody2D>());
    }

    void ResetPosition()
    {
        transform.position = position;
        transform.rotation = rotation;
    }

	void enableCollision(){
		disable = false;
	}

	/// <summary>
	/// Restores the stone at once and ignores hits for 5 seconds.
	/// </summary>
	public void ResetObject(){
		RemoveRigidBody();
		ResetPosition ();
		disable = true;
		Invoke ("enableCollision", 5f);
	}

}
