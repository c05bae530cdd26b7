/*
 * Moves the enemy along EnemyMoving every frame and turns it by EnemyRotation every two seconds,
 * which changes the direction of that local-space movement.
 */
using UnityEngine;
using System.Collections;

public class EnemyMove : MonoBehaviour {

	public Vector3 EnemyMoving;
	public Vector3 EnemyRotation;
	public float SpeedEnemy;

	void Start () {
		StartCoroutine (EnemyTimer());
	}

	void Update () {
		transform.Translate (EnemyMoving*SpeedEnemy*Time.deltaTime);

	}

	IEnumerator EnemyTimer (){
		yield return new WaitForSeconds (2);
		transform.Rotate (EnemyRotation);
		returnEnemyTimer();
	}
	
	void returnEnemyTimer (){
		StartCoroutine (EnemyTimer());
	}
}
