/*
 * Gates sword attacks for its game object: an attack needs a sword set by SetSword and a
 * permission flag raised by SetCanWield. ManualWield starts the attack animation through
 * AnimationController when present, or the legacy animation otherwise, then clears the flag so
 * each permission allows one swing. After 0.3 seconds, Attack sends the owner, range and power to
 * each Mob01 on objects tagged Mob or Boss.
 */
using UnityEngine;
using System.Collections;

public class Wielding : MonoBehaviour
{
	GameObject sword;
	bool canWield;
	AnimationController animController;
	int power;
	float attackRange;

	void Start () {
		canWield = false;
		animController = gameObject.GetComponent("AnimationController") as AnimationController;
	}

	void Update () {

	}

	public bool IsWielding()
	{
		return animController.GetAnimState()==AnimationController.AnimState.Wielding;
	}

	public void Wield()
	{
		if(sword && canWield)
		{
			if(animController)
			{
				animController.SetAnimState(AnimationController.AnimState.Wielding);
				Debug.Log("Wielding's Wield()-> animationController");
			}
			else
			{
				gameObject.animation.Play(Player.attack_anim);
				Debug.Log("Wielding's Wield()");
			}
		}
		else
		{	Debug.LogWarning("Player can't wield without any sword!");}
	}

	public bool ManualWield()
	{
		if(sword) {
			if(canWield)
			{
				if(animController)
				{	
					animController.SetAnimState(AnimationController.AnimState.Wielding);
				}
				else
				{
					gameObject.animation.Play(Player.attack_anim);
				}

				StartCoroutine(Attack(0.3f));
				
				canWield = false;
				return true;
			}
			return false;
		}
		else
		{	Debug.Log("Player can't wield without any sword2!");
			return false;
		}
	}

	public void SetCanWield(bool enabled)
	{
		// Ignores changes while the attack animation plays, so a swing in progress can't be
		// re-enabled or switched off.
		if(gameObject.animation.IsPlaying(Player.attack_anim))
		{
			return;
		}
		canWield = enabled;
	}

	public void SetSword(GameObject newSword)
	{
		sword = newSword;
	}

	public void SetPower(int newPower)
	{	power = newPower;}

	public void SetAttackRange(float range)
	{	attackRange = range;}

	IEnumerator Attack(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		// Power and range start at 0, so no hit is sent until SetPower and SetAttackRange give
		// positive values.
		if(power > 0 && attackRange > 0)
		{
			GameObject[] mobs = GameObject.FindGameObjectsWithTag("Mob");
			foreach(GameObject i in mobs)
			{	
				Mob01 mScript = i.GetComponent("Mob01") as Mob01;
				if(mScript)
				{	mScript.PlayerWielding(gameObject, attackRange, power);}
			}
			
			GameObject[] bosses = GameObject.FindGameObjectsWithTag("Boss");
			foreach(GameObject i in bosses)
			{	
				Mob01 mScript = i.GetComponent("Mob01") as Mob01;
				if(mScript)
				{	mScript.PlayerWielding(gameObject, attackRange, power);}
			}
		}
		else
		{
			Debug.Log("wielding power or attacking <= 0!");
		}
	}
}
