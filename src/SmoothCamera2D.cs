/*
 * Follows the car with SmoothDamp while the in-game GUI is active, holding the target at viewport
 * x 0.15, with y 0.6 during play and 0.4 otherwise. During play it also sets MotionBlur from the
 * car's turbo flag and widens the orthographic size with the target's height.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class SmoothCamera2D : MonoBehaviour
{

    private CarScript car;
    public Transform target;
    private Camera cam;
    GameObject inGameMenu;
    public float dampTime = 0.15f;
    private Vector3 velocity = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        cam = gameObject.GetComponent<Camera>();
        inGameMenu = FindObjectOfType<GameManager>().playGUI;
    }

    // Update is called once per frame
    void Update()
    {

        // The first frame only finds the car and takes it as target. Once found, the car is kept,
        // so a target set elsewhere, as TotoCollision does, is not overwritten.
        if (car == null)
        {
            car = FindObjectOfType<CarScript>();
            target = car.transform;
            return;
        }
        if (inGameMenu.activeInHierarchy && target)
        {


            if (GameManager.Instance.isPlaying)
            {
                var viewportPosition = cam.WorldToViewportPoint(target.position);
                var delta = target.position - cam.ViewportToWorldPoint(new Vector3(0.15f, 0.6f, viewportPosition.z));
                delta.y /= 2;
                Vector3 point = transform.position + delta;
                transform.position = Vector3.SmoothDamp(transform.position, point, ref velocity, dampTime);
                if (car.isTurbo)
                {
                    GetComponent<MotionBlur>().enabled = true;
                    GetComponent<MotionBlur>().blurAmount = .6f;
                }
                else
                    GetComponent<MotionBlur>().blurAmount = Mathf.Lerp(GetComponent<MotionBlur>().blurAmount, 0f, Time.deltaTime * 4);

                // The size grows by a quarter of the height's magnitude, so y = 8 or -8 gives 6 +
                // 2 = 8.
                cam.orthographicSize = (6f + 1f * Mathf.Abs(target.position.y / 4));

            }
            else
            {
                var viewportPosition = cam.WorldToViewportPoint(target.position);
                var delta = target.position - cam.ViewportToWorldPoint(new Vector3(0.15f, 0.4f, viewportPosition.z));
                delta.y /= 2;
                Vector3 point = transform.position + delta;
                transform.position = Vector3.SmoothDamp(transform.position, point, ref velocity, dampTime);
            }
        }
    }
}
