/*
 * Holds the scene-wide game state that other scripts reach through Instance: the coin and distance
 * totals, the isPlaying flag and the UI panels. Awake registers the first instance and fills the
 * coin and distance labels. Start then resets the counters, records the car's start position and
 * restarts time. Button handlers forward input to whatever CarScript is found at call time. Pause,
 * finish and respawn switch panels, Time.timeScale and isPlaying together, and Update measures
 * distance only while isPlaying is true.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public AudioClip coinAudio;
	public AudioClip fuelAudio;
	public AudioClip rebarthAudio;
	public AudioClip nitroAudio;
	public AudioClip finishAudio;
	public AudioSource audioSource;

	public GameObject carPrefab;

	public GameObject playGUI;
	public GameObject pauseGUI;
	public GameObject saveMeGUI;
	public GameObject finishGUI;
	public GameObject totoDown;
	public GameObject LoadingScreen;

	public int totalCoins;
	// The part of totalCoins that a game-over panel has already added to the saved coins.
	public int bankedCoins;
	public float totalDistance;

	private Text label_coins;
	private Text label_distance;

	private Vector3 startPos;

	public bool isPlaying;

	private GameObject PlayerCar;
	private float time;

	// Use this for initialization
	void Start () {
		
		Time.timeScale = 1;
		audioSource = this.gameObject.GetComponent<AudioSource> ();
		PlayerCar = FindObjectOfType<CarScript> ().gameObject;
		// Distance is always measured from this spawn point, even after ReSpawn, which leaves
		// startPos unchanged, so a respawned run keeps its distance.
		startPos = PlayerCar.transform.position;
		totalDistance = 0;
		isPlaying = true;
		totalCoins = 0;
		AdsManager.HideAdmobBanner ();
	}

	static public GameManager manager = null;
	/// <summary>
	/// Returns null until a GameManager's Awake has run.
	/// </summary>
	static public GameManager Instance {
		get {
			return manager;
		}
	}

	/// <summary>
	/// Each control handler looks up the current CarScript on every call, so input reaches a car
	/// recreated by ReSpawn.
	/// </summary>
	public void AcceleratorPressed() {
		FindObjectOfType<CarScript> ().Accelerate ();
	}

	public void ReversePressed() {
		FindObjectOfType<CarScript> ().Reverse ();
	}

	public void AcceleratorReleased() {
		FindObjectOfType<CarScript> ().AcceleratorReleased ();
	}

	public void ReverseReleased() {
		FindObjectOfType<CarScript> ().ReverseReleased ();
	}

	public void TiltRightPress() {
		FindObjectOfType<CarScript> ().TiltRightPress ();
	}

	public void TiltLeftPress() {
		FindObjectOfType<CarScript> ().TiltLeftPress ();
	}

	public void TiltRightRelease() {
		FindObjectOfType<CarScript> ().TiltRightRelease ();
	}

	public void TiltLeftRelease() {
		FindObjectOfType<CarScript> ().TiltLeftRelease ();
	}

	public void PauseGame() {
		playGUI.SetActive (false);
		pauseGUI.SetActive (true);
		FindObjectOfType<CarScript> ().stopSounds ();
		// With time stopped and isPlaying false, Update skips the escape key and the distance
		// update until ResumeGame.
		Time.timeScale = 0;
		isPlaying = false;
		AdsManager.ShowAd (AdsManager.AdTypeToShow.UNITY_VIDEO);
		AdsManager.ShowAdmobBannerAd ();
	}

	public void ResumeGame() {
		playGUI.SetActive (true);
		pauseGUI.SetActive (false);
		Time.timeScale = 1;
		isPlaying = true;
		AdsManager.HideAdmobBanner ();
	}

	public void Restart() {
		Time.timeScale = 1;
		Loading.scene = "Game";
		LoadingScreen.SetActive (true);
	}

	public void MainMenu() {
		Time.timeScale = 1;
		Loading.scene = "MainMenu";
		LoadingScreen.SetActive (true);
	}

	void Awake() {
		Time.timeScale = 1;
		// Only the first GameManager registers itself and fills the labels; a later one leaves
		// manager unchanged.
		if (manager == null) {
			manager = GetComponent<GameManager> ();

			if (label_coins == null) {
				label_coins = GameObject.FindGameObjectWithTag("label_coins").GetComponent<Text> ();
			}
			label_coins.text = totalCoins.ToString ();

			if (label_distance == null) {
				label_distance = GameObject.FindGameObjectWithTag("label_distance").GetComponent<Text> ();
			}
			label_distance.text = totalDistance.ToString () + "m";
		}
	}

	public void AddCoins(int coins = 1){
		// The sound plays at once; the coroutine below adds exactly one coin.
		audioSource.PlayOneShot (coinAudio);
		StartCoroutine (AddCoins ());
	}
	/// <summary>
	/// Adds the coins.
	/// </summary>
	IEnumerator AddCoins()  {
		// The coin counts at once, so a fuel-out panel that stops time right after still banks it;
		// the label shows it once the coin has flown to the counter (scaled time).
		totalCoins ++ ;
		yield return new WaitForSeconds (1f);
		if (label_coins == null) {
			label_coins = GameObject.FindGameObjectWithTag ("label_coins").GetComponent<Text> ();
		}
		label_coins.text = totalCoins.ToString ();
	}

	public void Finish() {
		GameManager.Instance.isPlaying = false;
		audioSource.PlayOneShot (finishAudio);
		playGUI.SetActive (false);
		finishGUI.SetActive (true);
		Time.timeScale = 0;
	}

	public void AddFuel() {
		audioSource.PlayOneShot (fuelAudio);
		// Adds a flat 100 units to the current car's fuel.
		FindObjectOfType<CarScript> ().fuel += 100f;
	}

	public void AddNitro() {
		audioSource.PlayOneShot (nitroAudio);
		FindObjectOfType<CarScript> ().SetTurbo ();
	}

	public void Refuel() {
		FindObjectOfType<CarScript> ().Refuel ();
		GameManager.Instance.isPlaying = true;
	}

	public void ReSpawn() {
		// Every suspended stone is reset before the car is replaced.
		SuspendedStoneScript[] objects = FindObjectsOfType<SuspendedStoneScript> ();
		for (int i = 0; i < objects.Length; i++) {
			objects [i].ResetObject ();
		}
		GameObject PlayerCar = FindObjectOfType<CarScript> ().gameObject;
		Vector3 pos = PlayerCar.GetComponent<CarScript> ().lastPosition;
		// The new car appears 3 units above the old car's lastPosition; a lastPosition y of 2
		// gives y 5.
		pos.y += 3f;
		Destroy (PlayerCar);
		// A fresh prefab instance replaces the destroyed car, and this.PlayerCar is updated so
		// Update measures distance from the new car.
		PlayerCar = Instantiate (carPrefab, pos, Quaternion.identity);
		PlayerCar.GetComponent<CarScript> ().Refuel ();
		this.PlayerCar = PlayerCar;
		playGUI.SetActive (true);
		Instance.isPlaying = true;
		// Restarting time undoes the timeScale of 0 set by the pause or fuel-out screens.
		Time.timeScale = 1;
	}

	/// <summary>
	/// Unlike ReSpawn, this keeps the car's current position raised by 5, resets no stones and
	/// skips refuelling, time and the play panel.
	/// </summary>
	public void ReSpawnRotate() {
		GameObject PlayerCar = FindObjectOfType<CarScript> ().gameObject;
		Vector3 pos = PlayerCar.transform.position;
		pos.y += 5f;
		Destroy (PlayerCar);
		PlayerCar = Instantiate (carPrefab, pos, Quaternion.identity);
		this.PlayerCar = PlayerCar;
		Instance.isPlaying = true;
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
		if (!isPlaying) {
			return;
		}

		if (Input.GetKeyUp (KeyCode.Escape)) {
			PauseGame ();
		}

		// This is straight-line distance, not path length: a car 30 right and 40 up from the start
		// reads 50.0m, and the format drops a leading zero, so 0.5 shows as .5m.
		totalDistance = Vector3.Distance (startPos, PlayerCar.transform.position);
		label_distance.text = totalDistance.ToString ("##.0") + "m";


		time += Time.deltaTime;
		if (time < 1)
			return;

		time = 0;


	}
}
