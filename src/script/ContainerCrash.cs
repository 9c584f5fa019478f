using UnityEngine;

public class ContainerCrash : MonoBehaviour {
	public GameObject capsule;
	private float startTime;
	private bool create;
	// Use this for initialization
	void Start () {
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (create == false) {
			// Spawns one capsule at y=0 below the container on the first frame. The container is
			// destroyed two seconds after Start.
			Instantiate(capsule, new Vector3 (transform.position.x, 0.0f, transform.position.z), Quaternion.identity);
			create = true;
		}
		if (Time.time > startTime + 2) {
			Destroy( gameObject );
		}

	}
}
