using UnityEngine;

public class TestPlayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

//===== this function is called when collider is using and is trigger =====
	void OnTriggerEnter(Collider other)
	{
		Debug.Log("Player Trigger Enter msg: "+other.name);
	}

//===== this function is called when collider is using but not a trigger =====
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// Unity calls this when this object's CharacterController moves into a collider; it logs
		// the object that was hit.
		Debug.Log ("Player Controller Collider Hit msg: "+hit.gameObject.name);
	}

//===== this function is called when collider is using and not a trigger (but must be a collision) =====
	void OnCollisionEnter(Collision collision)
	{
		// Unity needs a Rigidbody on at least one side for this to fire.
		Debug.Log ("Player Collision Enter msg: "+collision.gameObject.name);
	}
}
