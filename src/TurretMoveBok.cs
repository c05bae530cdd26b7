/*
 * Moves back and forth along Vector228. The coroutine flips the sign of Speed, waits duration
 * seconds, then restarts.
 */
using UnityEngine;
using System.Collections;

public class TurretMoveBok : MonoBehaviour {

	public Vector3 Vector228;
	public float Speed;
	public float duration;

	void Start () {
		StartCoroutine (TurretTimerMoving());
	}
	
	void Update () {
		transform.Translate (Vector228*Speed*Time.deltaTime);
	}

	IEnumerator TurretTimerMoving (){
		// The flip runs before the wait, so the first leg goes against the sign Speed was given.
		Speed = -Speed;
		yield return new WaitForSeconds (duration);
		returnTimer();
	}
	
	void returnTimer (){
		StartCoroutine (TurretTimerMoving());
	}
}
