using UnityEngine;

/// <summary>
/// Drives a racer's wheels from the input axes. The wheels are held until timer or timer2 sets go
/// when the start lights release the racers.
/// </summary>
public class VehicleControl : MonoBehaviour {

	public bool go;
	public WheelCollider[] frontWheels;
	public WheelCollider[] backWheels;
	public float torque = 100.0f;
	public float brakeTorque = 2000;
	public float maxSteerAngle = 30.0f;

	void FixedUpdate () {
		foreach (WheelCollider col in frontWheels) {
			col.steerAngle = go ? Input.GetAxis("Horizontal") * maxSteerAngle : 0;
			Drive(col);
		}
		foreach (WheelCollider col in backWheels)
			Drive(col);
	}

	void Drive (WheelCollider col) {
		col.motorTorque = go ? Input.GetAxis("Vertical") * torque : 0;
		col.brakeTorque = go ? 0 : brakeTorque;
	}
}
