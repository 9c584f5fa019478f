using System.IO;
using UnityEngine;

// Plays the game through the start program, as a player would: a level, then commands.
static class Play
{
	public static string Start(int level = 0, string prefs = null, RuntimePlatform platform = RuntimePlatform.Android)
	{
		// A fresh temp file on each call, so a test starts a new game unless it passes a save.
		if (prefs == null) prefs = Path.GetTempFileName();
		Host.Start(level, prefs, platform);
		return prefs;
	}

	// Runs the commands and returns the last `show` after them.
	public static string Do(params string[] commands)
	{
		foreach (string c in commands) Host.Command(c);
		return Host.Show();
	}
}
