using UnityEngine;

public class TestMove : MonoBehaviour {
	CharacterController cont;
	// Use this for initialization
	void Start () {
		cont = gameObject.GetComponent<CharacterController>();
	}
	
	// Update is called once per frame
	void Update () {
		// Moves by -2 units per second on x and z when a CharacterController is present. The
		// position is logged every frame either way.
		if ( cont )
			cont.Move( new Vector3( -2*Time.deltaTime, 0, -2*Time.deltaTime) ) ;
		Debug.Log("@"+Time.time + " - t.pos: " + transform.position );
	}
}
