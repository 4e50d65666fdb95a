// Replaces iTween (tweening library): MoveTo moves an object to "position" over "time" seconds, frame by frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from, to;
	float time, passed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>
	/// Adds a tween to the object that moves its world position and removes itself on arrival.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.position;
		tween.to = (Vector3)args["position"];
		tween.time = Convert.ToSingle(args["time"]);
	}

	void Update()
	{
		passed += Time.deltaTime;
		transform.position = from + (to - from) * Mathf.Min(passed / time, 1f);
		if (passed >= time)
			Destroy(this);
	}
}
