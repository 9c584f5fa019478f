/*
 * Keeps the object turned horizontally toward a chosen target. On request, it picks the nearest
 * object tagged Mob or Boss within 22 units. Choosing or clearing a target also tells the
 * CameraRelativeControl component whether a target exists.
 */
using UnityEngine;

public class AutoAim : MonoBehaviour {
	bool autoAim;
	GameObject target;

	void Update() {
		if (target) {
            // Using its own y keeps the rotation to a turn about the vertical axis.
            transform.LookAt (new Vector3 (target.transform.position.x, gameObject.transform.position.y, target.transform.position.z));
		}
	}

	public void FindClosetTarget() {
		
		// A new search runs only when the current target is gone, inactive, or no longer found by
		// name. Otherwise the existing target is kept.
		if (!target || !target.active || !GameObject.Find( target.name ) ) {
			// auto aim
			GameObject[] mobs = GameObject.FindGameObjectsWithTag( "Mob" );
			GameObject[] bosses = GameObject.FindGameObjectsWithTag( "Boss" );
			
			// minDis starts at the search radius, so only objects closer than 22 units qualify.
			// Bosses must beat the nearest mob, and type records which array minIndex points into.
			float minDis = 22.0f;
			int type = 0; 
			int minIndex = -1;
			for (int i = 0; i < mobs.Length; i++) {
				float curDis = Vector3.Distance( transform.position, mobs[i].transform.position );
				if ( curDis < 22.0f ) {
					if ( curDis < minDis ) {
						minDis = curDis;
						type = 0;
						minIndex = i ;
					}
				}
			}		
			
			for (int i = 0; i < bosses.Length; i++) {
				float curDis = Vector3.Distance( transform.position, bosses[i].transform.position );
				if ( curDis < 22.0f ) {
					if ( curDis < minDis ) {
						minDis = curDis;
						type = 1;
						minIndex = i ;
					}
				}
			}			
			// minIndex stays -1 when nothing is in range, which leaves target and camera state
			// unchanged.
			if ( minIndex >= 0 ) {
				CameraRelativeControl cameraController = (CameraRelativeControl)gameObject.GetComponent("CameraRelativeControl");
				cameraController.SetHasTarget( true );
				if (type == 0)
					target = mobs[minIndex];
				else 
					target = bosses[minIndex];
				
				transform.LookAt( new Vector3( target.transform.position.x, gameObject.transform.position.y, target.transform.position.z ) );
			}
		}
	}

	public bool GetHasTarget() {
		return ( target ) ? true : false;
	}

	public void ResetTarget() {
		target = null;
		CameraRelativeControl cameraController = (CameraRelativeControl)gameObject.GetComponent("CameraRelativeControl");
		cameraController.SetHasTarget( false );
	}

	/// <summary>
	/// Returns -10 when there is no target, which no real squared distance can equal.
	/// </summary>
	public float GetSqrMagnitude( Vector3 charPos ) {
		if (target)
			return Vector3.SqrMagnitude (charPos - target.transform.position);
		else
			return -10.0f;
	}
}
