using System;
using UnityEngine;

// The start program: what Unity does at run time. Commands come one a line on standard input.
static class Program
{
	static void Main(string[] args)
	{
		int level = 0;
		string prefs = null;
		RuntimePlatform platform = RuntimePlatform.Android;
		// Arguments come in flag-value pairs. An unknown flag is skipped with its value, and a
		// trailing lone word is ignored. Without flags this starts the factory, level 0, as
		// Android.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--level") level = int.Parse(args[i + 1]);
			else if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--platform") platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1], true);
		}
		Host.Start(level, prefs, platform);
		string line;
		// Stops on "quit", a quit requested by the game, or the end of input.
		while (!Host.Quitting && (line = Console.ReadLine()) != null) {
			string text = Host.Command(line);
			if (text.Length > 0) Console.WriteLine(text);
		}
	}
}
