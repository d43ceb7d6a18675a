/*
 * Rotates speed, RPM and fuel needles to follow the first CarScript found, easing each needle
 * every physics step from its rest angle recorded at Start.
 */
using UnityEngine;

public class CarDashboard : MonoBehaviour {
	
	public Transform speedNeedle;
	public Transform rpmNeedle;
	public Transform fuelNeedle;

	public float speedNeedleCalibration;
	public float rpmNeedleCalibration;
	public float fuelNeedleCalibration;

	public CarScript carScript;
	
	void Start () {
		speedNeedleCalibration = speedNeedle.localEulerAngles.z;
		rpmNeedleCalibration = rpmNeedle.localEulerAngles.z;
		fuelNeedleCalibration = fuelNeedle.localEulerAngles.z;
	}
	
	void FixedUpdate () {
		if(carScript == null)
		{
			carScript = FindObjectOfType<CarScript>();
			return;
		}
		
		rpmNeedle.localEulerAngles = new Vector3(0,0,Mathf.LerpAngle(rpmNeedle.localEulerAngles.z, rpmNeedleCalibration + carScript.engineRPM * -200, Time.fixedDeltaTime));
		// For example, a velocity of 18 targets 270 degrees clockwise from rest; fuel 100 targets
		// rest and fuel 0 targets 170 degrees. Each step covers fixedDeltaTime/2 of the remaining
		// gap.
		speedNeedle.localEulerAngles = new Vector3(0,0,Mathf.LerpAngle(speedNeedle.localEulerAngles.z, speedNeedleCalibration + (carScript.velocity / 18) * -270, Time.fixedDeltaTime/2));
		fuelNeedle.localEulerAngles = new Vector3(0,0,Mathf.LerpAngle(fuelNeedle.localEulerAngles.z, fuelNeedleCalibration + (1 - (carScript.fuel/100)) * 170, Time.fixedDeltaTime/2));
	}
}
