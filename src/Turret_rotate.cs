/*
 * Swings back and forth. Update rotates by Vector228 scaled by Speed, and the coroutine flips the
 * sign of Speed every duration seconds.
 */
using UnityEngine;
using System.Collections;

public class Turret_rotate : MonoBehaviour {

	public Vector3 Vector228;
	public float Speed;
	public float duration;


	void Start () {
		StartCoroutine (TurretTimerRotation());
	}

	void Update () {
		transform.Rotate (Vector228*Speed*Time.deltaTime);
	}
	
	IEnumerator TurretTimerRotation (){
		Speed = -Speed;
		yield return new WaitForSeconds (duration);
		returnTimer();
	}
	
	void returnTimer (){
		StartCoroutine (TurretTimerRotation());
	}

}
