using UnityEngine;

public class FootEffect : MonoBehaviour {
	
	public GameObject effect;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// HitGround spawns this effect when something enters this object's trigger; null means no
	/// effect.
	/// </summary>
	public GameObject GetEffect(){
		return effect;
	}
}
