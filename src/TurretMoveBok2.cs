/*
 * Each frame, translates along Vector228 at Speed and spins by Vector322 scaled by SpeedR, both
 * per second.
 */
using UnityEngine;

public class TurretMoveBok2 : MonoBehaviour {

	public Vector3 Vector228;
	public Vector3 Vector322;
	public float Speed;
	public float SpeedR;

	void Update () {
		transform.Translate (Vector228*Speed*Time.deltaTime);
		transform.Rotate (Vector322*SpeedR*Time.deltaTime);
	}
}
