/*
 * Mirrors its own enabled state onto the children found at Awake: enabling it activates them and
 * disabling it deactivates them, as Mob01.DestroyMob does to its handle. Without children it does
 * nothing.
 */
using UnityEngine;

public class MobHandle : MonoBehaviour {
	private GameObject[] childs;
	
	void Awake() {
		int nChild = transform.GetChildCount();
		if (nChild > 0) {
			childs = new GameObject[nChild];
			for (int i = 0; i < nChild; i++) {
				childs[i] = transform.GetChild(i).gameObject;
			}
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable() {
		if (childs == null) return;
		foreach(GameObject obj in childs) {
			if (obj) obj.active = true;
		}
	}
	
	void OnDisable() {
		if (childs == null) return;
		foreach(GameObject obj in childs) {
			if (obj) obj.active = false;
		}
	}
}
