// Stand-in for iTween: moves or scales an object to the given x/y over "time" seconds of frames, eased,
// then sends "oncomplete" with "oncompleteparams" to "oncompletetarget" (by default the object itself).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInBack }

	bool scale;
	Vector3 from, to;
	float time, elapsed;
	EaseType easeType;
	bool ignoreTimeScale;
	string onComplete;
	object onCompleteParams;
	GameObject onCompleteTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	// A new tween replaces the one of the same kind that runs on the object.
	static void Launch(GameObject target, Hashtable args, bool scale)
	{
		foreach (iTween running in target.GetComponents<iTween>())
			if (running.scale == scale)
			{
				running.enabled = false;
				Destroy(running);
			}
		iTween tween = target.AddComponent<iTween>();
		tween.scale = scale;
		tween.from = scale ? target.transform.localScale : target.transform.position;
		tween.to = new Vector3(args.Contains("x") ? Convert.ToSingle(args["x"]) : tween.from.x, args.Contains("y") ? Convert.ToSingle(args["y"]) : tween.from.y, tween.from.z);
		tween.time = Convert.ToSingle(args["time"]);
		tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteParams = args["oncompleteparams"];
		tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
	}

	void Update()
	{
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float t = Mathf.Clamp01(elapsed / time);
		if (easeType == EaseType.easeInBack)
			t = t * t * (2.70158f * t - 1.70158f);
		Vector3 value = from + (to - from) * t;
		if (scale)
			transform.localScale = value;
		else
			transform.position = value;
		if (elapsed < time)
			return;
		enabled = false;
		Destroy(this);
		if (onComplete != null)
			onCompleteTarget.SendMessage(onComplete, onCompleteParams);
	}
}
