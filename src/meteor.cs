/*
 * Drifts along VectorMeteor in local space at SpeedMeteor units per second.
 */
using UnityEngine;

public class meteor : MonoBehaviour {

	public Vector3 VectorMeteor;
	public float SpeedMeteor;

	
	void Update () {
		transform.Translate (VectorMeteor*SpeedMeteor*Time.deltaTime);
	}
}
