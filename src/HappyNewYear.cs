/*
 * Draws a fixed greeting label near the top of the screen on every GUI pass.
 */
using UnityEngine;

public class HappyNewYear : MonoBehaviour {
	void OnGUI () {
		GUI.Label (new Rect (200 , 25, 200, 50), "HAPPY NEW YEAR");
	}
}
