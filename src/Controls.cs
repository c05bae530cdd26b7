/*
 * Drives the keyboard-controlled ship: W thrusts, D and A rotate, left Shift hyperjumps, and Space
 * fires while ammo lasts. The FireRateNum coroutine restarts itself and sets FireBool every
 * FireRate seconds, and each shot clears it again. If the bullet spawner leaves the play area, or
 * the ship touches a Bullet-tagged trigger, the current level reloads. SpeedUp pickups double
 * Speed.
 */
using UnityEngine;
using System.Collections;

public class Controls : MonoBehaviour {
	
	public float Speed;
	public float SpeedR1;
	public float SpeedR2;
	public Vector3 Rotation228;
	public Vector3 direction;
	public GameObject Player;
	public float HyperAmmo;
	public Vector3 VectorHyper;
	public Transform Bulletspawner228;
	public GameObject Bullet228;
	public float ammo;
	public float FireRate;
	public bool FireBool;
	
	void OnGUI () {
		GUI.Label (new Rect (25, 25, 75, 50), "Ammo: " + ammo);
		GUI.Label (new Rect (25, 50, 100, 50), "HyperJumps: " + HyperAmmo);

	}

	void Start () {
		StartCoroutine (FireRateNum ());
	}

	void Update () {
		if (Input.GetKey(KeyCode.W)) {
			transform.Translate (direction*Speed*Time.deltaTime);
		}
		if (Input.GetKey(KeyCode.D)) {
			// D and A use the same axis and differ only in SpeedR1 versus SpeedR2, so the sign of
			// each sets the turning direction.
			transform.Rotate (Rotation228, SpeedR1*Time.deltaTime);
		}
		if (Input.GetKey(KeyCode.A)) {
			transform.Rotate (Rotation228, SpeedR2*Time.deltaTime);
		}
		// GetKeyDown is true only on the frame the key goes down, so holding Shift spends a single
		// jump.
		if (Input.GetKeyDown(KeyCode.LeftShift) && HyperAmmo>0) {
			transform.Translate (VectorHyper);
			HyperAmmo = HyperAmmo-1;
		}
		if (Input.GetKey(KeyCode.Space) && ammo>0 && FireBool) {
			GameObject bullet = Instantiate (Bullet228, Bulletspawner228.position, Bulletspawner228.rotation) as GameObject;
			// Every bullet is destroyed after 15 seconds, whether or not it hits anything.
			Destroy (bullet, 15);
			ammo = ammo-1;
			FireBool = false;
		}

		// Bounds are checked on the spawner's position: x beyond ±265 or y beyond ±145 restarts
		// the level.
		if (Bulletspawner228.position.y>145) {
			Application.LoadLevel(Application.loadedLevel);
		}
		if (Bulletspawner228.position.y<-145) {
			Application.LoadLevel(Application.loadedLevel);
		}
		if (Bulletspawner228.position.x<-265) {
			Application.LoadLevel(Application.loadedLevel);
		}
		if (Bulletspawner228.position.x>265) {
			Application.LoadLevel(Application.loadedLevel);
		}

	}


	/// <summary>
	/// Waits FireRate seconds, re-arms firing, then starts a fresh copy of itself, so the cycle
	/// keeps repeating while the object is active.
	/// </summary>
	IEnumerator FireRateNum (){
		yield return new WaitForSeconds (FireRate);
		FireBool = true;
		returnFire();
	}
	
	void returnFire (){
		StartCoroutine (FireRateNum());
	}



	void OnTriggerEnter2D (Collider2D col) {

		if (col.gameObject.tag == "Bullet") {

			Application.LoadLevel(Application.loadedLevel);
		}
		if (col.gameObject.tag == "SpeedUp"){
			// Each pickup doubles Speed again, so two pickups give four times the starting speed.
			Speed = Speed*2;
			Destroy (col.gameObject);
		}

	}
}
