// Replaces LeanTween (tweening library): scale and local moves that run frame by frame, ping-pong loops, completion callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
	static LeanTween runner;
	List<LTDescr> tweens = new List<LTDescr>();

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return add(gameObject, t.localScale, to, time, v => t.localScale = v);
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return add(gameObject, t.localPosition, to, time, v => t.localPosition = v);
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return add(gameObject, new Vector3(t.localPosition.x, 0, 0), new Vector3(to, 0, 0), time,
			v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z));
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return add(gameObject, new Vector3(0, t.localPosition.y, 0), new Vector3(0, to, 0), time,
			v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z));
	}

	static LTDescr add(GameObject gameObject, Vector3 from, Vector3 to, float time, Action<Vector3> set)
	{
		// The runner lives on a hidden object of its own; a scene change destroys it with its tweens.
		if (runner == null)
			runner = new GameObject("LeanTween").AddComponent<LeanTween>();
		LTDescr tween = new LTDescr { gameObject = gameObject, from = from, to = to, time = time, set = set };
		runner.tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (tween.gameObject == null)
			{
				tweens.Remove(tween);
				continue;
			}
			tween.passed += Time.deltaTime;
			float ratio = tween.passed / tween.time;
			if (tween.pingPong)
			{
				// There and back again, for ever.
				ratio %= 2f;
				if (ratio > 1f)
					ratio = 2f - ratio;
			}
			tween.set(tween.from + (tween.to - tween.from) * Mathf.Min(ratio, 1f));
			if (!tween.pingPong && ratio >= 1f)
			{
				tweens.Remove(tween);
				if (tween.onComplete != null)
					tween.onComplete();
			}
		}
	}
}

/// <summary>
/// A running tween, returned by LeanTween's calls so the caller can set its loop and completion.
/// </summary>
public class LTDescr
{
	internal GameObject gameObject;
	internal Vector3 from, to;
	internal float time, passed;
	internal Action<Vector3> set;
	internal bool pingPong;
	internal Action onComplete;

	public LTDescr setLoopPingPong()
	{
		pingPong = true;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}
}
