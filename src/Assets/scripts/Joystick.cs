using UnityEngine;

/**
 * Joystick on a GUITexture (LeftJoystick moves, RightJoystick turns and fires).
 * A touch that begins inside the texture latches the stick; while that finger is down, position follows it
 * from the centre of the texture (-1..1 on each axis). Lifting the finger releases it, position back to zero.
 */
public class Joystick : MonoBehaviour
{
	public Vector2 position;

	private GUITexture gui;
	private int lastFingerId = -1;
	private bool touchedBegan;

	void Start ()
	{
		gui = GetComponent<GUITexture>();
		position = new Vector2(0, 0);
	}

	void Update ()
	{
		touchedBegan = false;
		bool fingerFound = false;

		int touchCount = Input.touchCount;
		for (int i = 0; i < touchCount; i++) {
			Touch touch = Input.GetTouch(i);

			if (lastFingerId == -1 && touch.phase == TouchPhase.Began && gui.HitTest(touch.position, Camera.main)) {
				lastFingerId = touch.fingerId;
				touchedBegan = true;
			}

			if (touch.fingerId == lastFingerId) {
				fingerFound = true;
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					ResetJoystick();
				}
				else {
					Rect rect = gui.GetScreenRect();
					position.x = Mathf.Clamp((touch.position.x - (rect.x + rect.width * 0.5f)) / (rect.width * 0.5f), -1f, 1f);
					position.y = Mathf.Clamp((touch.position.y - (rect.y + rect.height * 0.5f)) / (rect.height * 0.5f), -1f, 1f);
				}
			}
		}

		//the finger went away without ending
		if (!fingerFound && lastFingerId != -1) {
			ResetJoystick();
		}
	}

	private void ResetJoystick()
	{
		lastFingerId = -1;
		position = new Vector2(0, 0);
	}

	public bool IsFingerDown()
	{
		return (lastFingerId != -1);
	}

	public bool GetTouchedBegan()
	{
		return touchedBegan;
	}
}
