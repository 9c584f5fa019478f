using UnityEngine;

/**
 * Moves the player's robot by the left joystick, relative to the camera, and turns it to the right joystick.
 * How to use:
 * 1. Attach this script to the robot, beside its CharacterController.
 * 2. Player finds the joysticks, the camera pivot and the camera and gives them (SetMovJoystick, SetRotJoystick,
 *    SetCamPivot, SetCamTransform); StartStage sets the stage state "Start" when the battle begins.
 */
public class CameraRelativeControl : MonoBehaviour {
	private Joystick moveJoystick;
	private Joystick rotateJoystick;
	private Transform cameraPivot;
	private Transform cameraTransform;
	private float speed;
	private string stageState = string.Empty;
	private bool hasTarget;
	private bool autoAim;

	private CharacterController character;

	void Start () {
		character = GetComponent<CharacterController>();
	}

	void Update () {
		if (stageState != "Start" || Time.deltaTime == 0) return;	//not while paused (time stopped)

		//the camera's frame, flattened on the ground
		Vector3 camForward = Vector3.forward;
		if (cameraTransform) {
			camForward = cameraTransform.forward;
			camForward.y = 0;
			camForward = camForward.normalized;
		}
		Vector3 camRight = new Vector3(camForward.z, 0, -camForward.x);

		//move by the move stick
		Vector3 movement = new Vector3(0, 0, 0);
		if (moveJoystick) {
			Vector2 joyPos = moveJoystick.position;
			movement = camRight * joyPos.x + camForward * joyPos.y;
			movement = movement.normalized;
			float absJoyPos = Mathf.Max(Mathf.Abs(joyPos.x), Mathf.Abs(joyPos.y));
			movement *= speed * absJoyPos;
		}
		if (character) {
			character.Move(movement * Time.deltaTime);
		}

		//turn to the rotate stick, else to the movement; auto-aim turns the robot to its target
		if (autoAim && hasTarget) return;
		Vector3 faceDir = new Vector3(0, 0, 0);
		if (rotateJoystick) {
			Vector2 rotPos = rotateJoystick.position;
			faceDir = camRight * rotPos.x + camForward * rotPos.y;
		}
		if (faceDir.sqrMagnitude < 0.01f) {
			faceDir = movement;
		}
		if (faceDir.sqrMagnitude > 0.01f) {
			transform.rotation = Quaternion.LookRotation(faceDir);
		}
	}

	public void SetMovJoystick(Joystick joystick) {
		moveJoystick = joystick;
	}

	public void SetRotJoystick(Joystick joystick) {
		rotateJoystick = joystick;
	}

	public void SetCamPivot(Transform pivot) {
		cameraPivot = pivot;
	}

	public void SetCamTransform(Transform cam) {
		cameraTransform = cam;
	}

	public void SetSpeed(int newSpeed) {
		speed = newSpeed;
	}

	public void SetStageState(string newState) {
		stageState = newState;
	}

	public void SetHasTarget(bool value) {
		hasTarget = value;
	}

	public void SetAutoAim(bool value) {
		autoAim = value;
	}
}
