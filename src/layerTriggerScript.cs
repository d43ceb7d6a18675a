/*
 * When the Player enters this trigger, it moves layer2 to distance units right of the trigger at
 * the same height; the Vector2 sets z to 0.
 */
using UnityEngine;

public class layerTriggerScript : MonoBehaviour {

    public GameObject layer2;
    public float distance;
	// Use this for initialization
	
    void Start () 
	{
			
	}
	

	void OnTriggerEnter2D(Collider2D other)  
	{

		if (other.gameObject.tag == "Player") 
		{
            layer2.transform.position = 
                new Vector2(gameObject.transform.position.x + distance, 
                gameObject.transform.position.y);
        }
	}

}
