/*
 * Moves transform228 along Vector228 at Speed units per second, once per physics step.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	public float Speed;
	public Vector3 Vector228;
	public Transform transform228;

	void FixedUpdate () {
		transform228.Translate (Vector228*Speed*Time.deltaTime);
	}
}
