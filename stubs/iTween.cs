// A small working replacement for iTween, the tweening library, which no registry serves: only
// what MainMenuScript calls. Each tween is a component on its target, stepped every frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutBack }
	public enum LoopType { pingPong }

	Vector3 from, to;
	float time, elapsed;
	bool pingPong;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	// Animates localScale to x, y, z over "time" seconds; "looptype" pingPong goes back and forth.
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		var scale = target.transform.localScale;
		tween.from = scale;
		tween.to = new Vector3(Get(args, "x", scale.x), Get(args, "y", scale.y), Get(args, "z", scale.z));
		tween.time = Get(args, "time", 1);
		tween.pingPong = Equals(args["looptype"], LoopType.pingPong);
	}

	static float Get(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

	public static void Stop(GameObject target) => target.components.RemoveAll(c => c is iTween);

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp(elapsed / time, 0, 1);
		transform.localScale = from + (to - from) * EaseInOutBack(t);
		if (t < 1) return;
		if (!pingPong)
		{
			Destroy(this);
			return;
		}
		(from, to) = (to, from);
		elapsed = 0;
	}

	// easeInOutBack, the only ease the game asks for: it overshoots a little at both ends.
	static float EaseInOutBack(float t)
	{
		const float s = 1.70158f * 1.525f;
		t *= 2;
		if (t < 1) return t * t * ((s + 1) * t - s) / 2;
		t -= 2;
		return (t * t * ((s + 1) * t + s) + 2) / 2;
	}
}
