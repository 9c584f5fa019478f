// Part of the stand-in for the Unity engine (no Unity code copied; written from the callers): Animation, AnimationState.
// Nothing is drawn: a state only keeps time, playing for its length unless it loops.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Loop = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationState
	{
		public string name;
		public float length = 1f;
		public int layer;
		public WrapMode wrapMode = WrapMode.Default;
		public float speed = 1f;
		public float time;
		public bool enabled;
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode = WrapMode.Default;
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		// A state is made on first use.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				// A name never seen gets a new state of length 1 here, whereas Unity's indexer
				// gives null for a name that has no clip.
				if (!states.TryGetValue(name, out s))
				{
					s = new AnimationState { name = name };
					states[name] = s;
				}
				return s;
			}
		}

		public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.enabled; }

		public bool Play() { return Play("Default", PlayMode.StopSameLayer); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		// As in Unity, a state already playing does not rewind.
		public bool Play(string name, PlayMode mode)
		{
			AnimationState state = this[name];
			foreach (AnimationState s in states.Values)
				if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) { s.enabled = false; s.time = 0f; }
			if (!state.enabled) { state.enabled = true; state.time = 0f; }
			return true;
		}
		/// <summary>
		/// The switch happens at once here; Unity blends from the playing states into this one over
		/// 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0f; } }

		internal override void AfterCopy(Component original)
		{
			states = new Dictionary<string, AnimationState>();
			foreach (AnimationState s in ((Animation)original).states.Values)
				states[s.name] = new AnimationState { name = s.name, length = s.length, layer = s.layer, wrapMode = s.wrapMode, speed = s.speed };
		}

		void Advance(float dt)
		{
			foreach (AnimationState s in states.Values)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if (mode != WrapMode.Loop && s.time >= s.length) { s.enabled = false; s.time = 0f; }
			}
		}

		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.SceneObjects.ToArray())
				if (go.activeFlag)
					foreach (Component c in go.components)
						if (c is Animation && !c.destroyed && ((Animation)c).enabled) ((Animation)c).Advance(dt);
		}
	}
}
