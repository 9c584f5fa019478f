/*
 * Each frame adds clamped mouse-axis input, scaled by speed and frame time, to two accumulators.
 * It then places this object five units behind the player along its own forward direction.
 */
using UnityEngine;
public class AimTargetController : MonoBehaviour {
	public Transform player;
	public GameObject enemyPrefab;
	public float moveXSpeed;
	public float moveZSpeed;
	public float moveX;
	public float moveZ;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		moveX += Mathf.Clamp( Input.GetAxis("Mouse X"), -1, 1 ) * moveXSpeed * Time.deltaTime;
		moveZ += Mathf.Clamp( Input.GetAxis("Mouse Y"), -1, 1 ) * moveZSpeed * Time.deltaTime;
		transform.position = player.transform.position + transform.forward * ( -5.0f );
	}
}
