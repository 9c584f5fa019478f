using System;
using System.Globalization;
using System.Text;
using UnityEngine;

// Unity's part at run time: registers the four levels, loads one, runs frames of 1/30 s and passes a player's
// commands on. Tests drive the game through it too.
public static class Host
{
	/// <summary>
	/// Every frame advances a fixed 1/30 s, so "wait 1" runs 30 frames.
	/// </summary>
	const float Dt = 1f / 30f;
	static bool quit;

	public static bool Quitting { get { return quit || Engine.QuitRequested; } }

	public static void Start(int level, string prefsFile, RuntimePlatform platform)
	{
		Engine.Reset();
		quit = false;
		IronSlaysMain.isGameOvered = false;	// as a new process has it (tests start many times in one)
		Application.platform = platform;
		Engine.PrefsFile = prefsFile;
		Engine.RegisterLevel(0, FactoryLevel.Build);
		// n copies map so each lambda keeps its own level. The for variable is a single shared
		// variable and would read 4 by the time any lambda ran.
		for (int map = 1; map <= 3; map++) {
			int n = map;
			Engine.RegisterLevel(n, () => BattleLevel.Build(n));
		}
		Engine.LoadLevel(level);
		// One frame runs before the first command is read.
		Engine.Frame(Dt);
	}

	public static string Command(string line)
	{
		// A null separator splits on whitespace, and runs of spaces give no empty words.
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		float s;
		switch (w[0]) {
		case "wait":
			if (w.Length < 2 || !Num(w[1], out s)) break;
			// "wait 0.5" runs 15 frames. The count is rounded, so a wait under 1/60 s runs none,
			// and a quit stops it early.
			for (int i = (int)Math.Round(s / Dt); i > 0 && !Quitting; i--) Engine.Frame(Dt);
			return "";
		case "click":
			if (w.Length < 2) break;
			GameObject go = Named(w[1]);
			if (go == null) return "no " + w[1];
			bool done = Engine.Click(go);
			Engine.Frame(Dt);
			return done ? "" : w[1] + " is not clickable now";
		case "key":
			KeyCode key;
			// The key name is matched without regard to case.
			if (w.Length < 2 || !Enum.TryParse(w[1], true, out key)) break;
			Engine.PressKey(key);
			Engine.Frame(Dt);
			return "";
		case "touch":
			float dx = 0f, dy = 0f;
			// DX and DY count only when both follow S. With a single value after S it is ignored
			// and the touch does not move.
			if (w.Length < 3 || !Num(w[2], out s) || (w.Length >= 5 && !(Num(w[3], out dx) && Num(w[4], out dy)))) break;
			go = Named(w[1]);
			if (go == null || go.guiTexture == null) return "no GUI object " + w[1];
			Touch(go.guiTexture.GetScreenRect().center, new Vector2(dx, dy), s);
			return "";
		case "show":
			return Show();
		case "quit":
			quit = true;
			return "";
		}
		return "commands: wait S | click NAME | key NAME | touch NAME S [DX DY] | show | quit";
	}

	static bool Num(string text, out float value)
	{
		// Invariant culture, so "0.5" parses the same under any locale.
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	// A named scene object ("A/B" names a child by its path's end), preferring an active one with an enabled GUITexture.
	static GameObject Named(string name)
	{
		GameObject found = null;
		foreach (GameObject go in Engine.SceneObjects) {
			// The leading slash keeps "B" from matching a node named "AB"; "A/B" matches any path
			// ending in "/A/B".
			if (go == null || !("/" + PathOf(go.transform)).EndsWith("/" + name)) continue;
			if (go.active && go.guiTexture != null && go.guiTexture.enabled) return go;
			// Otherwise keep the first match, replaced only by a later active one while the kept
			// one is inactive.
			if (found == null || (go.active && !found.active)) found = go;
		}
		return found;
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// One finger: Began on the point, Moved frames sliding by delta, a Stationary frame, then Ended; then a frame lifted.
	static void Touch(Vector2 start, Vector2 delta, float seconds)
	{
		// n counts the finger frames: Began, n-3 steps, Stationary and Ended. A 0.5 s swipe makes
		// 15, 12 of them Moved. A moving touch never gets fewer than 4, so at least one step
		// reaches the delta.
		int n = Math.Max(delta == Vector2.zero ? 3 : 4, (int)Math.Round(seconds / Dt));
		Vector2 p = start;
		Finger(p, TouchPhase.Began);
		for (int i = 1; i <= n - 3; i++) {
			// The last step, i = n-3, lands exactly on start + delta.
			Vector2 q = start + delta * (i / (float)(n - 3));
			Finger(q, q == p ? TouchPhase.Stationary : TouchPhase.Moved);
			p = q;
		}
		Finger(p, TouchPhase.Stationary);
		Finger(p, TouchPhase.Ended);
		// An empty touch list, then one frame with the finger lifted.
		Engine.SetTouches();
		Engine.Frame(Dt);
	}

	static void Finger(Vector2 position, TouchPhase phase)
	{
		Engine.SetTouches(new Touch(0, position, phase));
		Engine.Frame(Dt);
	}

	// The screen as text: the visible GUI elements (a child under its path), the item mall's labels, then a status line.
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in Engine.SceneObjects) {
			if (go == null || !go.active) continue;
			GUITexture gt = go.guiTexture;
			if (gt != null && gt.enabled && gt.texture != null) sb.Append(PathOf(go.transform)).Append(": ").Append(gt.texture.name).Append('\n');
			GUIText text = go.guiText;
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.Append(PathOf(go.transform)).Append(": ").Append(text.text).Append('\n');
		}
		foreach (string label in Engine.Labels) sb.Append("label: ").Append(label.Replace("\n", " | ")).Append('\n');

		sb.Append("level ").Append(Application.loadedLevel);
		GameObject obj = GameObject.Find("StartFactory");
		StartFactory factory = obj == null ? null : obj.GetComponent<StartFactory>();
		if (factory != null) {
			sb.Append(", factory ").Append(factory.GetFactoryState()).Append(", robot ").Append(factory.GetChooseRobotState())
				.Append(", selection ").Append(factory.GetCurSelectionId());
		}
		sb.Append(", money ").Append(IronSlaysMain.money).Append(", energy ").Append(IronSlaysMain.enegy);
		obj = GameObject.Find("StartStage");
		StartStage stage = obj == null ? null : obj.GetComponent<StartStage>();
		if (stage != null) {
			sb.Append(", stage state ").Append(StartStage.stageState).Append(", stage ").Append(stage.stage)
				.Append(", score ").Append(Player.score).Append(", lives ").Append(Player.lives)
				.Append(", mobs ").Append(StartStage.mobCount).Append('/').Append(StartStage.totalMobSpawnedCount)
				.Append('/').Append(StartStage.totalMobKilledCount);
		}
		return sb.ToString();
	}
}
