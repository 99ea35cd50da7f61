// Stand-in for NGUI (UI widgets): the tweens UITweener, TweenAlpha and TweenPosition.
// A tween runs on the engine's frames while it is enabled (enabling a tween plays it, as in NGUI): each
// Update moves its factor from 0 towards 1 by Time.deltaTime / duration (a whole step when no time
// passed or the duration is 0, so it still ends on the next frame); at 1 it disables itself and runs
// onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	// The tween whose onFinished list is running.
	public static UITweener current;

	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;

	public float tweenFactor { get { return mFactor; } }

	// Back to the start, without running onFinished.
	public void ResetToBeginning()
	{
		mFactor = 0f;
		OnUpdate(mFactor);
	}

	public void Play()
	{
		enabled = true;
	}

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		if (step <= 0f) step = 1f;
		mFactor = Mathf.Clamp01(mFactor + step);
		OnUpdate(mFactor);
		if (mFactor >= 1f)
		{
			enabled = false;
			UITweener previous = current;
			current = this;
			try { EventDelegate.Execute(onFinished); }
			finally { current = previous; }
		}
	}

	protected abstract void OnUpdate(float factor);
}

// Fades the widget or panel on the same object (UIRect.alpha).
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			UIRect rect = GetComponent<UIRect>();
			if (rect != null) rect.alpha = value;
		}
	}

	protected override void OnUpdate(float factor)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}

// Moves the object's local position.
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
