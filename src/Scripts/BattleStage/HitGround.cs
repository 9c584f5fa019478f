/*
 * On each trigger entry, it classifies the collider by tag into a terrain type. That type is
 * stored in a static field shared by every instance. It also spawns the collider's foot effect
 * prefab at this object's position and rotation.
 */
using UnityEngine;

public class HitGround : MonoBehaviour
{
	public static TerrainType curTerrain;
	
	GameObject player;
	
	// Use this for initialization
	void Start ()
	{
	} 
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	void OnTriggerEnter (Collider other)
	{
		TerrainType terrain = TerrainType.Undefined;
		
		// Any other tag keeps Undefined, and Undefined is still stored as the current terrain.
		if(other.tag == "TerrainGround"){
			terrain = TerrainType.Ground;
		}else if(other.tag == "TerrainSea"){
			terrain = TerrainType.Sea;
		}else if(other.tag == "TerrainAir"){
			terrain = TerrainType.Air;
		}
			
		
		// The effect is spawned for every trigger entered, whether or not the terrain changed.
		ShowFootEffect(other);
		
		if(terrain != curTerrain){
			curTerrain = terrain;
		}

	}
	
	void ShowFootEffect(Collider terrain){
		FootEffect footEffect = terrain.GetComponent("FootEffect") as FootEffect;
		if(footEffect){
			GameObject effect = footEffect.GetEffect();
			if(effect){
				GameObject handle = Spawner.Spawn(effect, transform.position, transform.rotation);
			}
		}
	}
	
	public enum TerrainType{
		Undefined = -1,
		Ground = 0,
		Sea = 1,
		Air = 2
	};
}
