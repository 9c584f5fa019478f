/*
 * Shows a particle effect for duration seconds and then hides itself with SetActiveRecursively,
 * rather than being destroyed.
 */
using UnityEngine;

public class ControlEffect : MonoBehaviour {
	public float duration = 0.2f;
	private float startTime;
	private ParticleEmitter[] cEmitters;

	void Awake() {
		cEmitters = gameObject.transform.GetComponentsInChildren<ParticleEmitter>();
		foreach( ParticleEmitter emitter in cEmitters ) {
			emitter.emit = false;
		}
		// The effect starts inactive, so other code has to activate it.
		gameObject.SetActiveRecursively( false );
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (startTime + duration < Time.time) {
			int particleCount = 0;
			foreach( ParticleEmitter emitter in cEmitters ) {
				emitter.emit = false;
				particleCount = particleCount + emitter.particleCount;
			}
			// Hides the whole hierarchy only once no live particles remain.
			if (particleCount <= 0)
				gameObject.SetActiveRecursively( false );
		}
	}

	void OnEnable() {
		if (audio) {
			audio.Play();
		}
		startTime = Time.time;
		// Activates the children along with the object.
		gameObject.SetActiveRecursively( true );
		foreach( ParticleEmitter emitter in cEmitters ) {
			emitter.emit = true;
		}
	}
	
	void OnDisable() {
	}
}
