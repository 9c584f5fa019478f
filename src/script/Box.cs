using UnityEngine;

/**
 * Box to install and trigger to another objects. (Usually used with spilit point)
 * How to use:
 * 1. Attach this script to the object which is executed when another object enters (Generally it is a air ring)
 * 2. In the script you can assign another object that is triggered with settile "Assign Gameobject".
 * 3. You should give action to the triggerted object in "action" settile. (ex: Animate for playing animation when game starts)
 * 4. If you want to trigger same object multiple time, you should type number in "TriggerCount" setting.
 */
public class Box : MonoBehaviour {
	
	public enum Mode {
		Trigger,
		Replace,
		Activate,
		Enable,
		Animate,
		Deactivate
	}

	public Box.Mode action = Box.Mode.Activate;
	public int triggerCount = 1;
	public float timeToLive;
	public Object target;
	public GameObject source;
	public bool repeatTrigger;
	private float spawnTime;

	void Start() {
		spawnTime = Time.time;
	}
	void Update() {
		// Applies only when timeToLive is positive. Once it expires, both this object and its
		// parent are destroyed, so a parent is required.
		if( timeToLive > 0 && Time.time > spawnTime + timeToLive ) {
			GameObject parentGO = transform.parent.gameObject;
			DestroyObject( gameObject );
			DestroyObject( parentGO );
		}
		
	}

	// execute trigger function according to mode.
	private void DoActivateTrigger() {

		// Counts down on every entry. Without repeatTrigger the action fires once, when the count
		// reaches zero; later entries push it below zero and it never fires again.
		triggerCount--;

		if (triggerCount == 0 || repeatTrigger) {
			// With no target the box acts on itself. A Behaviour target is resolved to its
			// GameObject.
			Object currentTarget = (target != null) ? target : gameObject;
			Behaviour targetBehavior = currentTarget as Behaviour;
			GameObject targetGO = currentTarget as GameObject;
			if (targetBehavior != null) {
				targetGO = targetBehavior.gameObject;
			}

			switch( action ) {
			case Box.Mode.Trigger:
				targetGO.BroadcastMessage( "DoActivateTrigger" );
				break;
			case Box.Mode.Replace:
				if (source != null) {
					GameObject go = Instantiate( source, targetGO.transform.position, targetGO.transform.rotation ) as GameObject;
					// The replacement is parented to this box's grandparent. Then the original
					// target and this box's parent are destroyed.
					go.transform.parent = transform.parent.transform.parent;
					GameObject parentGO = transform.parent.gameObject;
					DestroyObject( targetGO );
					DestroyObject( parentGO );
				}
				break;
			case Box.Mode.Activate:
				targetGO.active = true;
				break;
			case Box.Mode.Enable:
				if (targetBehavior != null) {
					targetBehavior.enabled = true;
				}
				break;			
			case Box.Mode.Animate:
				targetGO.animation.Play();
				break;			
			case Box.Mode.Deactivate:
				targetGO.active = false;
				break;
			}
		}
	}

	// triggered when player or bullet enter collider
	private void OnTriggerEnter( Collider other ) {
		if ( other.tag == "Player" || other.tag == "Bullet" )  {
			DoActivateTrigger();
		}
	}
}
