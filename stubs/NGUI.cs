// Replaces NGUI, a third-party Unity package that no registry serves: the popup list, its event
// delegates, the chosen language and the scale tween, written from the game's calls alone.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour {
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue;

	public string value {
		get { return mValue; }
		set {
			if (mValue == value) return;
			mValue = value;
			current = this;
			foreach (EventDelegate d in onChange.ToArray()) d.callback();
			current = null;
		}
	}
}

public class EventDelegate {
	public delegate void Callback ();
	internal Callback callback;

	public static void Add (List<EventDelegate> list, Callback callback) {
		list.Add(new EventDelegate { callback = callback });
	}
}

public static class Localization {
	public static string[] knownLanguages;

	public static string language {
		get { return PlayerPrefs.GetString("Language", knownLanguages?[0]); }
		set { PlayerPrefs.SetString("Language", value); }
	}
}

public class UITweener : MonoBehaviour {
	public enum Method { BounceIn, BounceOut }
	public Method method;
}

public class TweenScale : UITweener {
	Vector3 from, to;
	float duration, factor;

	public static TweenScale Begin (GameObject go, float duration, Vector3 scale) {
		TweenScale tween = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.duration = duration;
		tween.factor = 0;
		tween.enabled = true;
		return tween;
	}

	// Runs on real time, so a panel still grows while the game stands at timeScale 0.
	void Update () {
		factor = duration > 0 ? Math.Min(1, factor + Time.unscaledDeltaTime / duration) : 1;
		float eased = method == Method.BounceOut ? Bounce(factor) : 1 - Bounce(1 - factor);
		transform.localScale = factor < 1 ? from + (to - from) * eased : to;
		if (factor == 1) enabled = false;
	}

	// Rises from 0 to 1, touching 1 and falling back in ever smaller hops.
	static float Bounce (float t) {
		return 1 - Math.Abs((float)Math.Cos(t * 2.5 * Math.PI)) * (1 - t) * (1 - t);
	}
}
