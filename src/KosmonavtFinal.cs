/*
 * Each frame, if a PlayerLayer collider lies within Near of Kosmonavt, its position is mirrored
 * through the origin, so (3, -2) becomes (-3, 2).
 */
using UnityEngine;

public class KosmonavtFinal : MonoBehaviour {

	public float Near;
	public bool isNear;
	public Transform Kosmonavt;
	public LayerMask PlayerLayer;
	
	void Update () {
		
		isNear = Physics2D.OverlapCircle (Kosmonavt.position, Near, PlayerLayer);
		
		if (isNear) {

			Kosmonavt.position = -Kosmonavt.position;

		}
	}
}
