/*
 * A pickup component that holds buff settings for other code to read through its getters, and
 * destroys its own game object once its lifetime runs out.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	
	public float timeToLive;
	public GameObject playerBuffEffect;

	public StartStage.BuffType buffType;
	public float buffValue;
	public int buffValue2;
	public float buffTime;
	
	private float spawnTime;

	void Start () {
		spawnTime = Time.time;
	}
	
	void Update ()
	{
		// A timeToLive of zero or less turns expiry off; otherwise an item spawned at 3 s with
		// timeToLive 5 is destroyed on the first frame after 8 s.
		if (timeToLive > 0f && Time.time > spawnTime + timeToLive) {
			Destroy(gameObject);	
		}
	}
	
	void SetTimeToLive (float period) {
		timeToLive = period;
	}

	public GameObject GetPlayerBuffEffect()
	{
		return playerBuffEffect;
	}

	public StartStage.BuffType GetBuffType()
	{
		return buffType;
	}

	public float GetBuffValue()
	{
		return buffValue;
	}

	public float GetBuffTime()
	{
		return buffTime;
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Bullet")
		{
		}
	}

	public int GetBuffValue2()
	{
		return buffValue2;
	}
}
