// Part of the stand-in for the Unity engine (no Unity code copied; written from the callers): Camera, renderers, particles, audio, Debug, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// The first enabled camera on an active object tagged MainCamera, else one named "Main Camera".
		public static Camera main
		{
			get
			{
				Camera named = null;
				foreach (GameObject go in Engine.SceneObjects)
				{
					if (!go.activeFlag) continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam == null || !cam.enabled) continue;
					if (go.tag == "MainCamera") return cam;
					// Unity has no fallback by name here: it gives null when no enabled camera is
					// tagged MainCamera.
					if (named == null && go.name == "Main Camera") named = cam;
				}
				return named;
			}
		}

		// A plain perspective projection from the camera's pose: x, y in 0..1 across the view, z the distance ahead.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformDirection(position - transform.position);
			float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float w = h * Screen.width / Screen.height;
			if (Math.Abs(p.z) < 1e-6f) p.z = 1e-6f;
			return new Vector3(0.5f + 0.5f * p.x / (p.z * w), 0.5f + 0.5f * p.y / (p.z * h), p.z);
		}
	}

	public class AudioListener : Behaviour { }

	public class Renderer : Component
	{
		bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
	}

	public class TrailRenderer : Renderer { }

	public class Projector : Behaviour { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		/// <summary>
		/// This is always 0 in this stub; in Unity it is the number of particles the emitter
		/// currently has alive.
		/// </summary>
		public int particleCount { get { return 0; } }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		/// <summary>
		/// Play and Stop do nothing in this stub, unlike Unity, where they start and stop playback
		/// of the clip.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	// Kept in the file the host names (written through on every change), else in memory.
	public static class PlayerPrefs
	{
		internal static string file;
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		internal static void Load(string path)
		{
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Unescape(f[1]), v = Unescape(f[2]);
				if (f[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (f[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else values[key] = v;
			}
		}

		public static void Save()
		{
			if (file == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, object value) { values[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static void SetString(string key, string value) { Set(key, value); }
		public static string GetString(string key) { return Get(key, ""); }
	}
}
