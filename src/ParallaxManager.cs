/*
 * Moves five background layers each frame by a fraction of the car's movement since the last
 * frame, so each layer scrolls at its own speed behind the car. The car is found at start and
 * searched for again if it goes missing.
 */
using UnityEngine;

public class ParallaxManager : MonoBehaviour
{

    public Transform[]
        layer2;

    public Transform[]
        layer3;

    public Transform[]
        layer4;

    public Transform[]
        layer5;

    public Transform[]
        layer6;

    public Transform car;

    float
    lastPositionX;

    float
    lastPositionY;

    void Start ()
    {
        car = FindObjectOfType<CarScript>().transform;
        lastPositionX = car.position.x;
        lastPositionY = car.position.y;

    }

    void Update ()
    {
        // The last position is not updated while play is stopped, so the first frame after play
        // resumes applies all the movement made meanwhile.
        if (!GameManager.Instance.isPlaying)
            return;
        if (car == null)
        {
            if (FindObjectOfType<CarScript>())
                car = FindObjectOfType<CarScript>().transform;
            return;
        }
        float
        diffX = car.position.x - lastPositionX;
        float
        diffY = car.position.y - lastPositionY;
        lastPositionX = car.position.x;
        lastPositionY = car.position.y;
        // The loop bound comes from layer2, so layers 3 to 6 need at least as many entries.
        for (int
            i = 0; i < layer2.Length; i++)
        {
            // A smaller divisor keeps a layer closer to the car: a 16 unit move shifts layer2 by
            // 10 and layer6 by about 14.5.
            layer2[i].position += new Vector3(diffX / 1.6f, diffY / 8, 0);

            layer3[i].position += new Vector3(diffX / 1.4f, diffY / 6, 0);

            layer4[i].position += new Vector3(diffX / 1.3f, diffY / 6, 0);

            layer5[i].position += new Vector3(diffX / 1.2f, diffY / 6, 0);

            layer6[i].position += new Vector3(diffX / 1.1f, diffY / 7, 0);
        }
    }

    public void Reset ()
    {
        // Reloads the current scene.
        Application.LoadLevel(Application.loadedLevel);
    }
}
