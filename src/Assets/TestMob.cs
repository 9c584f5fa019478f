using UnityEngine;
using System.Collections;

public class TestMob : MonoBehaviour {
	public enum State{ Attacking, BeingHit, Destroyed };

	public float gravity;
	public float speed;
	public float rotationSpeed; 			//度/每秒
	public GameObject hitEffect;
	public GameObject explodeEffect;

	State state;
	float lastCheckedTime;
	Vector3 targetPos;
	GameObject player;

	void Start () {
		state = State.Attacking;
		lastCheckedTime = 0f;
		animation.wrapMode = WrapMode.Loop;
		animation.CrossFade("run");

		player = GameObject.FindGameObjectWithTag("Player");
	}

	void Update () {
		// Until a Player-tagged object is found the mob neither moves nor explodes; it looks again
		// every frame.
		if(player)
		{	targetPos = player.transform.position;

			if(state == State.Attacking)
			{
				// Refreshed every frame while attacking. After a hit it holds the last attacking
				// frame's time, and the mob explodes about 0.5 s later.
				lastCheckedTime = Time.time;
			}

			if(state == State.Attacking)
			{	MoveTowards(targetPos);
			}
			else if(state == State.BeingHit && Time.time > lastCheckedTime+0.5f)
			{
				Instantiate(explodeEffect,transform.position,transform.rotation);
				Destroy(gameObject);
			}
		}
		else
		{	player = GameObject.FindGameObjectWithTag("Player");}
	}

	void MoveTowards(Vector3 targetPos) //player 的方向圖   
	{
		Vector3 dir = targetPos - transform.position;
		// Flattened so the mob turns only about the vertical axis.
		dir.y = 0;

		//rotation: the good way
		transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(dir),rotationSpeed*Time.deltaTime);
		                                      //現方向   過去的方向  (Quaternion.LookRotation能把一個方向變換成為一個旋轉)
		
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);                  //eulerAngles:獲取或設置由x，y，z按順序表示的旋轉角度
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		float degree = Vector3.Dot(forward,dir.normalized);                       // a float equal to the cosine of the angle between vectors a and b (read only)
		// Speed scales with facing: straight at the player gives full speed, 60 degrees off gives
		// half, and 90 or more stands still.
		degree = Mathf.Clamp01(degree);
		dir = forward*speed*degree;
		CharacterController controller = GetComponent("CharacterController") as CharacterController;
		controller.SimpleMove(dir);
		// SimpleMove ignores the y of its vector, so gravity is added as a separate vertical Move
		// of gravity times deltaTime.
		controller.Move(new Vector3(0,gravity*Time.deltaTime,0));
	}

//===== this function is called when collider is using and is trigger =====
	void OnTriggerEnter(Collider other)
	{
		Debug.Log("Mob Trigger Enter msg: "+other.name);
		if(other.tag == "Player")
		{
			Debug.LogError("hit");
			StartCoroutine(Hit());
		}
	}

//===== this function is called when collider is using but not a trigger =====
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		Debug.Log ("Mob Controller Collider Hit msg: "+hit.gameObject.name);
	}

//===== this function is called when collider is using and not a trigger (but must be a collision) =====
	void OnCollisionEnter(Collision collision)
	{
		Debug.Log ("Mob Collision Enter msg: "+collision.gameObject.name);
	}

	IEnumerator Hit()
	{
		// A second hit while already BeingHit does not reset the timer, since lastCheckedTime only
		// moves while attacking.
		state = State.BeingHit;
		animation.CrossFade("hitted");

		yield return null;
	}
}
