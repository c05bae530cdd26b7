/*
 * Loads the next level in build order when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class Kosmonavt : MonoBehaviour {



	void OnTriggerEnter2D (Collider2D col){
		if (col.gameObject.tag == "Player") {
			Application.LoadLevel (Application.loadedLevel+1);
		}

	}
}
