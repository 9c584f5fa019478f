/*
 * Shows the sword's child trail renderers only while its owner plays the attack animation: Start
 * hides them, and Update rechecks each frame once SetOwner gives an owner.
 */
using UnityEngine;

public class Sword : MonoBehaviour 
{
	GameObject curPlayer;

	void Start () 
	{
		TrailRenderer[] temps = GetComponentsInChildren<TrailRenderer>();
		foreach(TrailRenderer t in temps)
		{
			t.enabled = false;
		}
	}
	
	void Update () 
	{
		if(curPlayer)
		{
			TrailRenderer[] temps = GetComponentsInChildren<TrailRenderer>();
			foreach(TrailRenderer t in temps)
			{
				if(curPlayer.animation.IsPlaying(Player.attack_anim))
				{
					t.enabled = true;
				}
				else
				{
					t.enabled = false;
				}
			}
		}
	}

	public GameObject GetOwner()
	{
		return curPlayer;
	}

	public void SetOwner(GameObject owner)
	{
		curPlayer = owner;
	}


	public void PlaySound()
	{
		// Plays only when an AudioSource is attached.
		if(audio)
		{
			audio.Play();
		}
	}
}
