/*
 * Chases the object named CharHeavyLv2 from a fixed spawn point at a random speed between MinSpeed
 * and MaxSpeed.
 */
using UnityEngine;

public class Enemy1 : MonoBehaviour {
	public float MinSpeed;
	public float MaxSpeed;
	private float curSpeed;

	private float lastUpdateTime;
	private Vector3 targetPos;

	void Start () {
		lastUpdateTime = 0.0f;
		targetPos = GetPlayerPos();
		SetPositionAndSpeed();
	}
	
	void Update () {
		float moveDistance = curSpeed*Time.deltaTime;
		// The target refreshes at most once per two seconds; lastUpdateTime starts at 0, so the
		// first refresh comes once Time.time passes 2.
		if(Time.time>lastUpdateTime + 2.0f){
			targetPos = GetPlayerPos();
			lastUpdateTime = Time.time;
		}		
		transform.Translate((targetPos-transform.position).normalized*moveDistance);
	}

	public void SetPositionAndSpeed(){
		transform.position = new Vector3(5.5f, 1.5f, -28.94f);
		curSpeed = Random.Range(MinSpeed, MaxSpeed);
		Debug.Log("curSpeed:"+curSpeed.ToString());
	}
	
	Vector3 GetPlayerPos(){
		GameObject player = GameObject.Find("CharHeavyLv2");
		return player.transform.position;
	}
}
