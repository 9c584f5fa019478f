// Part of the stand-in for the Unity engine (no Unity code copied; written from the callers): Input, Touch, KeyCode, fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode { None = 0, Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;

		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}
	}

	public static class Input
	{
		internal static Touch[] touchList = new Touch[0];
		static readonly List<KeyCode> pressed = new List<KeyCode>();	// for the next frame
		static readonly List<KeyCode> down = new List<KeyCode>();	// during this frame

		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static float GetAxis(string axisName) { return 0f; }

		internal static void PressKey(KeyCode key) { pressed.Add(key); }
		internal static void BeginFrame() { down.Clear(); down.AddRange(pressed); pressed.Clear(); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { touchList = new Touch[0]; pressed.Clear(); down.Clear(); }
	}
}
