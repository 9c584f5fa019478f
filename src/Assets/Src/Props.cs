/*
 * Makes a breakable prop: any trigger contact except a Boss or Mob plays the broken clip. Update
 * polls until the clip stops, then deactivates the parent and its children.
 */
using UnityEngine;

public class Props : MonoBehaviour {
	public float duration;
	private bool playing;
	// Use this for initialization
	void Awake () {
		playing = false;
	}
	
	void Start () {
	
	}
	
	void Update () {
		if (playing && !animation.IsPlaying("broken")) {
			playing = false;
			transform.parent.gameObject.SetActiveRecursively(false);
			Debug.Log("stopped: " + Time.time);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag != "Boss" && other.tag != "Mob")
			PlayAnimation();
	}
	
	void OnEnable() {
	}
	
	
	private void PlayAnimation() {
		Debug.Log("started: " + Time.time);
		animation.Play("broken");
		playing = true;
	}	
}
