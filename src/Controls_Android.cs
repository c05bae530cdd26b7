/*
 * Touch-screen version of the ship controller. OnGUI draws the Left, Right, Forward, Fire and
 * HyperJump buttons and applies their effects as it draws them, and Update only checks the
 * play-area bounds. Firing needs ammo and FireBool, which the FireRateNum coroutine sets every
 * FireRate seconds. Leaving the bounds or touching a Bullet-tagged trigger reloads the level, and
 * SpeedUp pickups double Speed.
 */
using UnityEngine;
using System.Collections;

public class Controls_Android : MonoBehaviour {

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
		// RepeatButton reports true on every GUI event while it is held, so rotation and thrust
		// are applied on Repaint alone, once a frame.
		if (GUI.RepeatButton (new Rect (Screen.width/20, Screen.height/2+Screen.height/4, 90, 90), "Left") && Event.current.type == EventType.Repaint){
			transform.Rotate (Rotation228, SpeedR2*Time.deltaTime);
		}
		// Right is three twentieths across the screen, which is x=192 on a 1280-wide screen, at
		// the same height as Left.
		if (GUI.RepeatButton (new Rect (Screen.width/20*3, Screen.height/2+Screen.height/4, 90, 90), "Right") && Event.current.type == EventType.Repaint){
			transform.Rotate (Rotation228, SpeedR1*Time.deltaTime);

		}
		// Forward sits at nine tenths of the width, vertically centred: x=1152, y=360 on 1280x720.
		if (GUI.RepeatButton (new Rect (Screen.width/10*9, Screen.height/2, 90, 90), "Forward") && Event.current.type == EventType.Repaint){
			transform.Translate (direction*Speed*Time.deltaTime);

		}
		// Fire is not limited to Repaint, so FireBool alone keeps the rate to one shot per
		// FireRate interval.
		if (GUI.RepeatButton (new Rect (Screen.width/10*9, Screen.height/2+Screen.height/4, 90, 90), "Fire") && ammo>0 && FireBool)  {
			GameObject bullet = Instantiate (Bullet228, Bulletspawner228.position, Bulletspawner228.rotation) as GameObject;
			Destroy (bullet, 15);
			ammo = ammo-1;
			FireBool = false;
		}
		// GUI.Button returns true once per click, so each tap spends one jump. On 720-high screens
		// it sits at y=360-36=324.
		if (GUI.Button (new Rect(Screen.width/20, Screen.height/2-Screen.height/20, 90, 90),"HyperJump") && HyperAmmo>0){
			transform.Translate (VectorHyper);
			HyperAmmo = HyperAmmo-1;
		}
	}

	void Start () {
		StartCoroutine (FireRateNum());
	}

	void Update () {
	


		// Input is handled in OnGUI, so Update only compares the spawner's position with x ±265
		// and y ±145 and reloads the level when it goes past them.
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
	/// Waits FireRate seconds, sets FireBool, then restarts itself, so the fire rate stays capped
	/// while the object is active.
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
			// Repeated pickups compound: each one doubles the current Speed.
			Speed = Speed*2;
			Destroy (col.gameObject);
		}
		
	}
}
