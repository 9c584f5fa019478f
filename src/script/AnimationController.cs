/*
 * Drives a character's animation and looping audio from a small state machine. The speed of the
 * sibling CharacterController picks Walking or Idle each frame, while other code can request
 * Wielding or Hit through SetAnimState. Each state change records its start time, which other code
 * reads back.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {
	
	public enum AnimState { Idle, Walking, Swimming, Wielding, Hit };
	public Animation animationTarget;
	private CharacterController controller;
	private AnimState animState;
	private float animStartTime;
	
	// Use this for initialization
	void Start () {
		controller = GetComponent<CharacterController>();
		SetAnimState( AnimState.Idle );
	}
	
	// Update is called once per frame
	void Update () {
		// A squared speed above 1 means moving faster than one unit per second.
		if ( controller.velocity.sqrMagnitude > 1 ) {
			if ( animState != AnimState.Walking ) 
				SetAnimState( AnimState.Walking );
		} else {
			// It does not fall back to Idle while the "Hitted" clip still plays, so standing still
			// does not cut off a hit reaction.
			if ( animState != AnimState.Idle && !animationTarget.IsPlaying("Hitted") )
				SetAnimState( AnimState.Idle );
		}
		
	}
	public void	SetAnimState( AnimState state ) {
		// Asking for the current state again does nothing, so the clip is not restarted and the
		// start time is not reset.
		if (animState != state) {
			if (state == AnimState.Wielding) {
				animationTarget.Play(Player.attack_anim);
				PlaySound("Wield");
				audio.Stop();
				
			} else if (state == AnimState.Walking) {
				animationTarget.CrossFade("AttackRunGun_F");
				audio.Play();
				audio.loop = true;
			} else if (state == AnimState.Idle) {
				animationTarget.CrossFade("Idle");
				audio.Stop();
			} else if (state == AnimState.Hit) {
				animationTarget.Play("Hitted");
			}
			animState = state;
			animStartTime = Time.time;
		}
	}
	public AnimState GetAnimState() {
		return animState;
	}
	public float GetAnimStartTime() {
		return animStartTime;
	}

	/// <summary>
	/// The wield sound comes from the Sword component on the Player's sword object. Each lookup is
	/// null-checked, so a missing piece just skips the sound.
	/// </summary>
	private void PlaySound( string type ) {
		if (type == "Wield" ) {
            Player player = gameObject.GetComponent("Player") as Player;
            if (player) {
                GameObject sword = player.GetSword();
                if ( sword ) {
                    Sword conSword = sword.GetComponent("Sword") as Sword;
                    if (conSword) {
                        conSword.PlaySound();
                    }
                }

			}
		}
	}
}
