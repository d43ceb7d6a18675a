using UnityEngine;

/// <summary>
/// The car's body. GameManager's pedal and tilt buttons drive it through its Rigidbody2D while the
/// run is on; a held pedal burns fuel, and an empty tank ends the run in the save-me dialog.
/// </summary>
public class CarScript : MonoBehaviour {

	public Rigidbody2D physicsBody;
	public WheelJoint2D frontWheelJoint;
	public WheelJoint2D backWheelJoint;
	public BackWheel backWheel;
	public AudioSource engineAudio;

	public float fuel = 100;
	public float fuelPerSecond = 2;
	public float acceleration = 10;
	public float turboAcceleration = 25;
	// The dashboard's speed needle makes its full sweep at 18.
	public float topSpeed = 17;
	public float brakeDrag = 1;
	public float tiltTorque = 200;
	public float turboTime = 3;

	public float engineRPM;
	public float velocity;
	public bool isTurbo;
	public bool isDestroying;
	public Vector3 lastPosition;

	bool accelerate;
	bool reverse;
	int tilt;

	void Start () {
		lastPosition = transform.position;
	}

	void FixedUpdate () {
		velocity = physicsBody.velocity.magnitude;
		bool driving = GameManager.Instance.isPlaying && !isDestroying;
		bool pedal = driving && (accelerate || reverse) && fuel > 0;
		engineRPM = Mathf.MoveTowards (engineRPM, pedal ? 1 : 0, Time.fixedDeltaTime);
		// Without a pedal the car rolls out.
		physicsBody.drag = pedal ? 0 : brakeDrag;
		if (!driving)
			return;

		// ReSpawn puts the new car at the last place where the back wheel was on the ground.
		if (backWheel.isGrounded)
			lastPosition = transform.position;

		if (pedal) {
			float force = isTurbo ? turboAcceleration : acceleration;
			physicsBody.AddForce (new Vector2 (accelerate ? force : -force, 0));
			fuel -= fuelPerSecond * Time.fixedDeltaTime;
			if (fuel <= 0)
				FuelOver ();
		}
		// The tilt buttons turn the car, and its spin dies down once they are released.
		physicsBody.AddTorque (tilt * tiltTorque - physicsBody.angularVelocity);
		if (velocity > topSpeed)
			physicsBody.velocity = physicsBody.velocity / velocity * topSpeed;
	}

	/// <summary>
	/// The empty tank ends the run the way TotoDown.GameOver does for a crash, in fuel mode.
	/// </summary>
	void FuelOver () {
		ResumeGame.dialog = ResumeGame.DialogType.FUELOVER;
		GameManager.Instance.isPlaying = false;
		GameManager.Instance.saveMeGUI.SetActive (true);
	}

	public void Accelerate () {
		accelerate = true;
		engineAudio.Play ();
	}

	public void Reverse () {
		reverse = true;
		engineAudio.Play ();
	}

	public void AcceleratorReleased () {
		accelerate = false;
	}

	public void ReverseReleased () {
		reverse = false;
	}

	public void TiltRightPress () {
		tilt = -1;
	}

	public void TiltRightRelease () {
		if (tilt < 0)
			tilt = 0;
	}

	public void TiltLeftPress () {
		tilt = 1;
	}

	public void TiltLeftRelease () {
		if (tilt > 0)
			tilt = 0;
	}

	public void SetTurbo () {
		isTurbo = true;
		Invoke ("TurboOff", turboTime);
	}

	void TurboOff () {
		isTurbo = false;
	}

	public void Refuel () {
		fuel = 100;
	}

	public void stopSounds () {
		engineAudio.Stop ();
	}
}
