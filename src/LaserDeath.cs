/*
 * A Bullet-tagged trigger hit destroys both that bullet and the linked Laser object.
 */
using UnityEngine;

public class LaserDeath : MonoBehaviour {

	public GameObject Laser;


	void OnTriggerEnter2D (Collider2D col) {
		if (col.gameObject.tag == "Bullet") {
			Destroy(col.gameObject);
			Destroy(Laser);

		}
	}
}
