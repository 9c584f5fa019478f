using UnityEngine;

/// <summary>
/// Only logs contacts and holds no state.
/// </summary>
public class Terrain_01 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

//===== this function is called when collider is using and is trigger =====
	void OnTriggerEnter(Collider other)
	{
		Debug.Log("terrain triggered by:"+other.name);
	}

//===== this function is called when collider is using but not a trigger =====
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		Debug.Log("terrain collided by:"+hit.transform.name);
	}
}
