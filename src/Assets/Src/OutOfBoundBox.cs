/*
 * Removes whatever enters this trigger through Spawner.Destroy; for a parented Bullet, the parent
 * goes instead.
 */
using UnityEngine;

public class OutOfBoundBox : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Bullet" && other.gameObject.transform.parent && other.gameObject.transform.parent.gameObject)
			Spawner.Destroy(other.transform.parent.gameObject);
		else {
			Spawner.Destroy(other.gameObject);
		}
	}
}
