/*
 * Switches a booster's particle effects on or off from its owner's animation and the current
 * terrain. Start collects the emitters under children whose names contain AirEffect or SeaEffect
 * and turns them off. SetOwner must then supply the owner, so Update can read its
 * AnimationController. Once the owner has been walking for 2.5 seconds, air emitters run over
 * Ground or Air and sea emitters over Sea; otherwise both sets are off.
 */
using UnityEngine;
using System.Collections;

public class Booster : MonoBehaviour {

	public enum BoosterType {Ground, Sea, Air}
	public BoosterType boosterType;
	ParticleEmitter[] seaEmitters;
	ParticleEmitter[] airEmitters;
	bool hasAirEffect;
	bool hasSeaEffect;
	GameObject curPlayer;
	AnimationController animController;

	void Start() {
		airEmitters = null;
		seaEmitters = null;
		// If several children match the same name, the last one's emitters replace the earlier
		// ones.
		for (int i = 0; i < transform.GetChildCount (); i++) {
			GameObject childEffect = transform.GetChild( i ).gameObject;
			if (childEffect) {
				if (childEffect.name.Contains("AirEffect")) {
					airEmitters = childEffect.GetComponentsInChildren<ParticleEmitter>();
					hasAirEffect = true;
				} else if (childEffect.name.Contains("SeaEffect")) {
					seaEmitters = childEffect.GetComponentsInChildren<ParticleEmitter>();
					hasSeaEffect = true;
				}
			}
		}

		if (hasAirEffect) {
			if (airEmitters.Length > 0) {
				foreach( ParticleEmitter emitter in airEmitters ) {
					emitter.emit = false;
				}
			}
		}
		if (hasSeaEffect) {
			if (seaEmitters.Length > 0) {
				foreach( ParticleEmitter emitter in seaEmitters ) {
					emitter.emit = false;
				}
			}
		}
	}

	void Update() {
		// Until SetOwner has been called, Update does nothing.
		if (animController) {
			if ( (animController.GetAnimState() == AnimationController.AnimState.Walking) &&
			     (Time.time - animController.GetAnimStartTime() >= 2.5f) ) {
				ProcessEffect( true );
			} else {
				ProcessEffect( false );
			}
		}
	}
	private void ProcessEffect( bool enabled ) {
		if (enabled) {
			// Terrain comes from the static HitGround.curTerrain. Any other terrain value leaves
			// the emitters as they were.
			if (HitGround.curTerrain == HitGround.TerrainType.Ground) {
				if (hasAirEffect) {
					StartCoroutine( EmitEffect( airEmitters, true ) );
				}	
				if (hasSeaEffect) {
					StartCoroutine( EmitEffect( seaEmitters, false ) );
				}
			} else if (HitGround.curTerrain == HitGround.TerrainType.Sea) {
				if (hasAirEffect) {
					StartCoroutine( EmitEffect( airEmitters, false ) );
				}	
				if (hasSeaEffect) {
					StartCoroutine( EmitEffect( seaEmitters, true ) );
				}
			} else if (HitGround.curTerrain == HitGround.TerrainType.Air) {
				if (hasAirEffect) {
					StartCoroutine( EmitEffect( airEmitters, true ) );
				}	
				if (hasSeaEffect) {
					StartCoroutine( EmitEffect( seaEmitters, false ) );
				}
			}
		} else {
			if (hasAirEffect) {
				StartCoroutine( EmitEffect( airEmitters, false ) );
			}	
			if (hasSeaEffect) {
				StartCoroutine( EmitEffect( seaEmitters, false ) );
			}		
		}
	}
	/// <summary>
	/// The emit flags are set right away, before the first yield. Update starts one such coroutine
	/// per emitter set every frame.
	/// </summary>
	public IEnumerator EmitEffect( ParticleEmitter[] emitters, bool enabled ) {
		if (emitters.Length > 0) {
			foreach( ParticleEmitter emitter in emitters ) {
				if (enabled) {
					emitter.emit = true;
				} else {
					emitter.emit = false;
				}
			}			
		}
		// Yielding null makes this an iterator; all the work happens in its first step.
		yield return null;
	}

	public GameObject GetOwner() {
		return curPlayer;
	}

	public void SetOwner( GameObject owner ) {
		curPlayer = owner;
		animController = curPlayer.GetComponent("AnimationController") as AnimationController;
	}
}
