// Stands in for iTween (Bob Berkebile's tweening library): a small replacement of our own with only what the game
// uses. MoveTo moves a GameObject's transform.position to the given "x", "y", "z" (a missing one keeps its value)
// over "time" seconds (default 1) after "delay" seconds, once: the game's "looptype" is none. Every "easetype"
// moves linearly. The tween is an iTween component on the moved object, driven by its Update (Time.deltaTime).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType
	{
		none
	}

	public enum EaseType
	{
		easeInOutBack = 1
	}

	private Hashtable args;
	private float time;
	private float delay;
	private float elapsed;
	private bool running;
	private bool started;
	private Vector3 from;
	private Vector3 to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween == null) {
			tween = target.AddComponent<iTween>();
		}
		tween.args = args;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.elapsed = 0f;
		tween.started = false;
		tween.running = true;
	}

	public static void Stop(GameObject target)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween != null) {
			tween.running = false;
		}
	}

	void Update()
	{
		if (!running) return;

		elapsed += Time.deltaTime;
		if (elapsed < delay) return;

		if (!started) {
			started = true;
			from = transform.position;
			to = from;
			if (args.ContainsKey("x")) to.x = Convert.ToSingle(args["x"]);
			if (args.ContainsKey("y")) to.y = Convert.ToSingle(args["y"]);
			if (args.ContainsKey("z")) to.z = Convert.ToSingle(args["z"]);
		}

		float t = (time > 0f) ? (elapsed - delay) / time : 1f;
		if (t >= 1f) {
			transform.position = to;
			running = false;
			return;
		}
		transform.position = from + (to - from) * t;
	}
}
