/*
 * Leapfrogs the two env pieces during play: the first trigger entry only arms the counter, and
 * each later entry moves env[counter % 2] to 1007.75 units right of the other piece, then ignores
 * entries for ten seconds. For example, counter 0 moves env[0] ahead of env[1] and counter 1 moves
 * env[1] ahead of env[0].
 */
using UnityEngine;

public class MoveEnvScript : MonoBehaviour {

    public GameObject[] env;
    /// <summary>
    /// Static, so every instance shares one counter and one cooldown; Start resets them when the
    /// scene loads.
    /// </summary>
    private static int counter = -1;
    private static bool active = true;

    void Start () {
        counter = -1;
        active = true;
    }
	
	void OnTriggerEnter2D (Collider2D other) {
        if (!GameManager.Instance.isPlaying)
            return;
        if (active)
        {
            if (counter < 0)
            {
                counter++;
                active = false;
                Invoke("ReActive", 10f);
            }
            else
            {
                env[counter % 2].transform.position = new Vector3(env[((counter+1) % 2)].transform.position.x+ 1007.75f,
                    env[((counter+1) % 2)].transform.position.y, env[((counter+1) % 2)].transform.position.z);
                counter++;
                active = false;
                Invoke("ReActive", 10f);
            }
        }
	}

    void ReActive()
    {
        active = true;
    }
}
