/*
 * Moves the Enemy transform along Mooving, in its own local axes, at Speed units per second.
 */
using UnityEngine;

public class TurretSeeker : MonoBehaviour {
	
	public Transform player;
	public Transform Enemy;
	public float SpeedR;
	public float Speed;
	public Vector3 Mooving;
	public Vector3 Rotating;
	
	void Update () {
		Enemy.Translate (Mooving*Speed*Time.deltaTime);
	}
}
