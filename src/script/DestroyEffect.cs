using UnityEngine;

public class DestroyEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
		// Removes the container once all of its children are gone. With no children at all, it is
		// destroyed on the first frame.
		if (transform.GetChildCount() == 0) {
			Destroy( gameObject );
		}
	}
}
