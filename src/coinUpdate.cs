using UnityEngine;

public class coinUpdate : MonoBehaviour {

    Camera cam;
	// Use this for initialization
	void Start ()
    {
        cam = FindObjectOfType<Camera>();
     
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Flies toward a screen point near the top centre, about 47% across and 95% up.
        Vector3 dest = cam.ScreenToWorldPoint(new Vector3(Screen.width / 2.15f, Screen.height * 0.95f, 0));
        transform.position = Vector3.MoveTowards(transform.position, dest, 50 * Time.deltaTime);
        // The object hides itself once within 0.01 units of the point.
        if(Vector3.Distance(dest, transform.position) < 0.01)
        {
            this.gameObject.SetActive(false);
        }
}

    /// <summary>
    /// The player picks the coin up during a run: GameManager counts it, and this script, off
    /// until then, starts flying it to the counter.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (!GameManager.Instance.isPlaying)
            return;
        if (other.tag == "Player" && !enabled)
        {
            GameManager.Instance.AddCoins();
            enabled = true;
        }
    }
}
