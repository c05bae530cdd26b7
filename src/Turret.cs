/*
 * Fires a Bullet228 copy from the spawner every FireRate seconds through a coroutine that restarts
 * itself. Each bullet is destroyed after 15 seconds.
 */
using UnityEngine;
using System.Collections;

public class Turret : MonoBehaviour {
	
	public Transform BulletTurretSpawner;
	public GameObject Bullet228;
	public float FireRate;
	
	void Start () {
		StartCoroutine (FireRateFunction());
	}
	
	/// <summary>
	/// The wait comes before the shot, so the first bullet appears only after one full FireRate
	/// interval.
	/// </summary>
	IEnumerator FireRateFunction (){
		yield return new WaitForSeconds (FireRate);
		Fire ();
		returnFire();
	}
	
	void returnFire (){
		StartCoroutine (FireRateFunction());
	}
	
	void Fire (){
		GameObject bullet = Instantiate (Bullet228, BulletTurretSpawner.position, BulletTurretSpawner.rotation) as GameObject;
		Destroy (bullet, 15);
	}
	

	
}
