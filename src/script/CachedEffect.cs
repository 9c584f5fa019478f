/*
 * Plays an effect that can be enabled again. Enabling reactivates its children, plays its audio
 * and starts all child emitters. After duration seconds emission stops, and once no particles
 * remain the object is passed to Spawner.Destroy.
 */
using UnityEngine;

public class CachedEffect : MonoBehaviour {
	public float duration = 0.2f;
	private float startTime;
	private ParticleEmitter[] cEmitters;
	private GameObject[] childs;

	void Awake() {
		// Children are captured at Awake, so OnEnable can reactivate them each time.
		childs = new GameObject[transform.GetChildCount()];
		for(int i = 0; i < transform.GetChildCount(); i++) {
			childs[i] = transform.GetChild(i).gameObject;
		}
		cEmitters = gameObject.transform.GetComponentsInChildren<ParticleEmitter>();
		foreach( ParticleEmitter emitter in cEmitters ) {
			emitter.emit = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// After duration, this check repeats every frame until the live particles of all emitters
		// add up to zero, so trailing particles can finish.
		if (startTime + duration < Time.time) {
			int particleCount = 0;
			foreach( ParticleEmitter emitter in cEmitters ) {
				emitter.emit = false;
				particleCount = particleCount + emitter.particleCount;
			}
			if (particleCount <= 0)
				Spawner.Destroy( gameObject );
		}
	}

	void OnEnable() {
		startTime = Time.time;
		foreach (GameObject childObject in childs) {
			childObject.active = true;
		}
			
		if (audio) {
			audio.Play();
		}

		foreach( ParticleEmitter emitter in cEmitters ) {
			emitter.emit = true;
		}
	}
	
	void OnDisable() {
		foreach( ParticleEmitter emitter in cEmitters ) {
			if (emitter) {
				emitter.emit = false;
			}
		}
	}
}
