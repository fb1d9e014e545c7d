// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenRotation, TweenScale, TweenAlpha, TweenColor): they move
// their value from `from` to `to` over `duration` (after `delay`) on the frame loop, once, looping or ping-ponging,
// then fire onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	// The tween that is firing onFinished.
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	// As in NGUI, tweens run on real time unless told otherwise.
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;

	// How much of the tween one second moves; negative while playing backwards.
	public float amountPerDelta
	{
		get
		{
			if (duration == 0f) return 1000f;
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(1f / duration) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	// How far the tween has come, 0 to 1.
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += duration == 0f ? 1f : amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (current != this)
			{
				UITweener before = current;
				current = this;
				EventDelegate.Execute(onFinished);
				current = before;
			}
		}
		else Sample(mFactor, false);
	}

	// Applies the tween at this point of its course, shaped by its method.
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
			case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
			case Method.EaseInOut: val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI); break;
			case Method.BounceIn: val = BounceLogic(val); break;
			case Method.BounceOut: val = 1f - BounceLogic(1f - val); break;
		}
		OnUpdate(val, isFinished);
	}

	static float BounceLogic(float val)
	{
		if (val < 0.363636f) return 7.5685f * val * val;
		if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
		if (val < 0.90909f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	// Plays forwards or backwards from where the tween stands.
	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Update();
	}
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	// Back to the start of the direction it plays in (the delay waits again).
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// Finds or adds the tween on the object and starts it afresh, forwards, once, over duration seconds.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	// A tween of no duration lands at once.
	protected void EndAtOnce(float duration)
	{
		if (duration > 0f) return;
		Sample(1f, true);
		enabled = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	public Transform cachedTransform { get { return transform; } }
	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		comp.EndAtOnce(duration);
		return comp;
	}
}

// Turns through the Euler angles from `from` to `to`.
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Transform cachedTransform { get { return transform; } }
	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.value.eulerAngles;
		comp.to = rot.eulerAngles;
		comp.EndAtOnce(duration);
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		comp.EndAtOnce(duration);
		return comp;
	}
}

// Fades the object's widget or panel (or one under it), else its renderer's material.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	bool mCached;
	UIRect mRect;
	Material mMat;

	void Cache()
	{
		mCached = true;
		mRect = GetComponent<UIRect>();
		if (mRect != null) return;
		Renderer ren = GetComponent<Renderer>();
		if (ren != null) mMat = ren.material;
		if (mMat == null) mRect = GetComponentInChildren<UIRect>();
	}

	public float value
	{
		get
		{
			if (!mCached) Cache();
			if (mRect != null) return mRect.alpha;
			return mMat != null ? mMat.color.a : 1f;
		}
		set
		{
			if (!mCached) Cache();
			if (mRect != null) mRect.alpha = value;
			else if (mMat != null) { Color c = mMat.color; c.a = value; mMat.color = c; }
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.EndAtOnce(duration);
		return comp;
	}
}

// Tints the object's widget, else its renderer's material, else a widget under it.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	bool mCached;
	UIWidget mWidget;
	Material mMat;

	void Cache()
	{
		mCached = true;
		mWidget = GetComponent<UIWidget>();
		if (mWidget != null) return;
		Renderer ren = GetComponent<Renderer>();
		if (ren != null) { mMat = ren.material; return; }
		mWidget = GetComponentInChildren<UIWidget>();
	}

	public Color value
	{
		get
		{
			if (!mCached) Cache();
			if (mWidget != null) return mWidget.color;
			return mMat != null ? mMat.color : Color.black;
		}
		set
		{
			if (!mCached) Cache();
			if (mWidget != null) mWidget.color = value;
			else if (mMat != null) mMat.color = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		comp.EndAtOnce(duration);
		return comp;
	}
}
