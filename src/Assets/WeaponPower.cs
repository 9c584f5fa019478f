/*
 * Reports a fixed power of 1; SetPower stores nothing.
 */
using UnityEngine;

public class WeaponPower : MonoBehaviour {

	public WeaponPower(){}

	public float GetPower()
	{
		return 1f;
	}

	public void SetPower()
	{}
}
