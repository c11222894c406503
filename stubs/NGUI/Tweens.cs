// Stand-in for NGUI's tweens: UITweener and TweenPosition, TweenRotation, TweenScale, TweenAlpha. A tween moves
// its value from `from` to `to` over `duration` seconds of scaled time in Update, then stops; it plays as soon
// as it is added, Reset puts the value back to `from` and Play(forward) runs it again either way.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor;
	bool mForward = true;

	protected abstract void Apply(float t);

	public void Reset()
	{
		mFactor = 0f;
		Apply(0f);
	}

	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		float end = mForward ? 1f : 0f;
		mFactor = System.Math.Clamp(mFactor + (mForward ? step : -step), 0f, 1f);
		if (System.Math.Abs(end - mFactor) < 1e-4f) mFactor = end;
		Apply(mFactor);
		if (mFactor == end) enabled = false;
	}

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float t)
	{
		return a + (b - a) * t;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Apply(float t) { transform.localPosition = Lerp(from, to, t); }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;

	protected override void Apply(float t) { transform.localRotation = Quaternion.Euler(Lerp(from, to, t)); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void Apply(float t) { transform.localScale = Lerp(from, to, t); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void Apply(float t)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = from + (to - from) * t;
	}
}
