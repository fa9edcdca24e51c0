// Stand-in for LeanTween, the tweening library (no registry serves it): a small working
// replacement with only move, scale, setEase and setOnComplete, run by the player once a frame.
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInSine, easeOutSine }

/// <summary>
/// One running tween, from the value its object had when it began to the target; z is kept.
/// </summary>
public class LTDescr {
	internal GameObject target;
	internal bool scale;
	internal Vector3 from;
	internal Vector2 to;
	internal float time, elapsed;
	internal LeanTweenType ease;
	internal System.Action onComplete;

	public LTDescr setEase (LeanTweenType type) {
		ease = type;
		return this;
	}

	public LTDescr setOnComplete (System.Action action) {
		onComplete = action;
		return this;
	}
}

/// <summary>
/// Moves or scales a GameObject over a time with a sine easing.
/// </summary>
public static class LeanTween {
	internal static readonly List<LTDescr> running = new List<LTDescr> ();

	public static LTDescr move (GameObject target, Vector2 to, float time) {
		return Begin (new LTDescr { target = target, from = target.transform.position, to = to, time = time });
	}

	public static LTDescr scale (GameObject target, Vector2 to, float time) {
		return Begin (new LTDescr { target = target, scale = true, from = target.transform.localScale, to = to, time = time });
	}

	static LTDescr Begin (LTDescr tween) {
		running.Add (tween);
		return tween;
	}

	// Called by the player after Update; a tween whose object was destroyed is dropped.
	internal static void Update () {
		foreach (LTDescr d in running.ToArray ()) {
			if (d.target.destroyed) {
				running.Remove (d);
				continue;
			}
			d.elapsed += Time.deltaTime;
			double t = System.Math.Min (1, d.elapsed / d.time);
			double e = d.ease == LeanTweenType.easeInSine ? 1 - System.Math.Cos (t * System.Math.PI / 2)
				: d.ease == LeanTweenType.easeOutSine ? System.Math.Sin (t * System.Math.PI / 2) : t;
			Vector3 v = new Vector3 (d.from.x + (float)((d.to.x - d.from.x) * e), d.from.y + (float)((d.to.y - d.from.y) * e), d.from.z);
			if (d.scale) {
				d.target.transform.localScale = v;
			} else {
				d.target.transform.position = v;
			}
			if (t >= 1) {
				running.Remove (d);
				d.onComplete?.Invoke ();
			}
		}
	}
}
