/*
 * Declares a component holding only a private cooldown value and mode.
 */
using UnityEngine;

public class ShoulderGunCDLabel : MonoBehaviour {
	float shoulderGunCoolDown;
	ShoulderGunShooting.CoolDownMode shoulderGunCoolDownMode;
}
