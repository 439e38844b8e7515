// Stand-in for the NGUI widgets that the game uses (UILabel, UISprite, TweenScale), which cannot be had
// here: plain components that hold what the scripts set, with no drawing.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour {
	public float fillAmount = 1;
}

/// <summary>
/// Once played, scales its object from `from` to `to` over `duration` seconds, then calls what the
/// scene handed it in onFinished. It runs while enabled.
/// </summary>
public class TweenScale : MonoBehaviour {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public float duration = 0.3f;
	public Action onFinished;
	float factor;

	public void PlayForward () {
		enabled = true;
	}

	public void ResetToBeginning () {
		factor = 0;
		transform.localScale = from;
	}

	void Update () {
		factor = Math.Min (1, factor + Time.deltaTime / duration);
		transform.localScale = Vector3.Lerp (from, to, factor);
		if (factor >= 1) {
			enabled = false;
			if (onFinished != null) onFinished ();
		}
	}
}
