/*
 * Eases the camera toward a point that holds target at viewport x 0.35, with y 0.6 during play and
 * 0.4 otherwise. On enable it jumps straight to the 0.4 framing and turns camRendrer on; on
 * disable it turns camRendrer off.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class SmoothCamera : MonoBehaviour
{
    CarScript car;
    public Transform target;
    public Camera cam;
    public GameObject camRendrer;
    public float dampTime = 0.15f;
    private Vector3 velocity = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        
        
    }

    void OnEnable()
    {
        var viewportPosition = cam.WorldToViewportPoint(target.position);
        // delta is the gap between the target and the world point at that viewport spot, so adding
        // it to the camera position places the target there.
        var delta = target.position - cam.ViewportToWorldPoint(new Vector3(0.35f, 0.4f, viewportPosition.z));
        // Halving y closes only half the vertical gap at each step, so a 4 unit gap gives a point
        // 2 units up and vertical tracking lags behind horizontal.
        delta.y /= 2;
        Vector3 point = transform.position + delta;
        transform.position = point;
        camRendrer.SetActive(true);
    }

    void OnDisable()
    {
        camRendrer.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {



        if (target)
        {


            if (GameManager.Instance.isPlaying)
            {
                var viewportPosition = cam.WorldToViewportPoint(target.position);
                var delta = target.position - cam.ViewportToWorldPoint(new Vector3(0.35f, 0.6f, viewportPosition.z));
                delta.y /= 2;
                Vector3 point = transform.position + delta;
                transform.position = Vector3.SmoothDamp(transform.position, point, ref velocity, dampTime);
            }
            else
            {
                var viewportPosition = cam.WorldToViewportPoint(target.position);
                var delta = target.position - cam.ViewportToWorldPoint(new Vector3(0.35f, 0.4f, viewportPosition.z));
                delta.y /= 2;
                Vector3 point = transform.position + delta;
                transform.position = Vector3.SmoothDamp(transform.position, point, ref velocity, dampTime);
            }
        }
    }
}
