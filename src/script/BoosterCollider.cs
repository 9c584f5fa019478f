/*
 * Logs the name of each collider entering this trigger.
 */
using UnityEngine;

public class BoosterCollider : MonoBehaviour {

	void OnTriggerEnter( Collider other ) {
		Debug.Log ( "booster::::" + other.name );
	}
}
