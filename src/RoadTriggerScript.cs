/*
 * When the Player enters, half a second later RoadFirst's collider becomes a trigger and
 * RoadSecond's becomes solid, and sixty seconds later they swap back. The sorting order of the
 * upper sprites changes with each swap, so the car passes in front of or behind them.
 */
using UnityEngine;

public class RoadTriggerScript : MonoBehaviour
{

    public Transform RoadFirst;
    public Transform RoadSecond;
    public SpriteRenderer[] upper;

    void Start ()
    {
	
	}
	

	void Update ()
    {
	
	}

    void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.tag == "Player"){
			Invoke("Activate", 0.5f);
			Invoke("Reset", 60f);
		}
	}

	void Activate(){
        RoadFirst.GetComponent<Collider2D>().isTrigger = true;
        RoadSecond.GetComponent<Collider2D>().isTrigger = false;
        if (upper != null)
        {
            for (int i = 0; i < upper.Length; i++)
            {
                // The sorting depends on this object's name: one containing "Second" sets upper to
                // 3 on Activate and 18 on Reset, and any other name sets 18 and 0.
                if (gameObject.name.Contains("Second"))
                {
                    upper[i].sortingOrder = 3;
                }
                else
                {
                    upper[i].sortingOrder = 18;
                }
            }
        }
    }

	void Reset(){
        RoadFirst.GetComponent<Collider2D>().isTrigger = false;
        RoadSecond.GetComponent<Collider2D>().isTrigger = true;
        if (upper != null)
        {
            for (int i = 0; i < upper.Length; i++)
            {
                if (gameObject.name.Contains("Second"))
                {
                    upper[i].sortingOrder = 18;
                }
                else
                {
                    upper[i].sortingOrder = 0;
                }
            }
        }
    }
}
