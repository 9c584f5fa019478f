using UnityEngine;

/**
 * Keeps this object (the camera pivot) on the target: each frame it takes the target's position.
 * How to use:
 * 1. Attach this script to the CameraPivot object, the Main Camera being its child.
 * 2. The player sets itself as target when it is spawned (SetTarget).
 */
public class FollowTransform : MonoBehaviour {
	public Transform targetTransform;

	void Update () {
		if (targetTransform) {
			transform.position = targetTransform.position;
		}
	}

	public void SetTarget(Transform target) {
		targetTransform = target;
	}
}
