/*
 * Turret that waits GettingAwake seconds and then fires every FireRate seconds, cycling through
 * three prefabs in order: Bullet228, Bullet1337, Bullet1488, then back to the first. Each shot is
 * destroyed after DestroyTime seconds.
 */
using UnityEngine;
using System.Collections;

public class Turret_different : MonoBehaviour {
	
	public Transform BulletTurretSpawner;
	public GameObject Bullet228;
	public GameObject Bullet1337;
	public GameObject Bullet1488;
	public float FireRate;
	public float DestroyTime;
	/// <summary>
	/// Picks the next prefab: each shot moves 1 to 2, 2 to 3 and 3 back to 1. Any other value makes
	/// Fire spawn nothing and stay unchanged.
	/// </summary>
	public int BulletColor = 1;
	public float GettingAwake;
	
	void Start () {
		StartCoroutine (GettingAwakeTimer());
	}
	
	IEnumerator FireRateFunction (){
		yield return new WaitForSeconds (FireRate);
		Fire ();
		returnFire();
	}
	
	/// <summary>
	/// Delays the start of the firing loop, so the first shot comes after GettingAwake + FireRate
	/// seconds; with 2 and 0.5 that is 2.5 seconds.
	/// </summary>
	IEnumerator GettingAwakeTimer (){
		yield return new WaitForSeconds (GettingAwake);
		StartCoroutine (FireRateFunction());
	}
	
	void returnFire (){
		StartCoroutine (FireRateFunction());
	}
	
	void Fire (){
		if (BulletColor == 1) {
			GameObject bullet = Instantiate (Bullet228, BulletTurretSpawner.position, BulletTurretSpawner.rotation) as GameObject;
			Destroy (bullet, DestroyTime);
			BulletColor = 2;
		} else {
			if (BulletColor == 2) {
				GameObject bullet = Instantiate (Bullet1337, BulletTurretSpawner.position, BulletTurretSpawner.rotation) as GameObject;
				Destroy (bullet, DestroyTime);
				BulletColor = 3;
			} else {
				if (BulletColor == 3) {
				GameObject bullet = Instantiate (Bullet1488, BulletTurretSpawner.position, BulletTurretSpawner.rotation) as GameObject;
				Destroy (bullet, DestroyTime);
				BulletColor = 1;
			}
		}
		}
	}
	
	
	
}
