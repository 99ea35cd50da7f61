// Stand-in for NGUI (UI widgets): the input controls UIButtonColor, UIButton, UIToggle and UIInput.
// A click reaches them as the OnClick message that UICamera sends (see UICamera.Click); their callback
// lists are EventDelegate lists, so the start can also run them with EventDelegate.Execute.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	[SerializeField] State mState = State.Normal;

	public State state { get { return mState; } }

	// Nothing fades here, so instant or not, the state is taken at once.
	public virtual void SetState(State state, bool instant)
	{
		mState = state;
	}
}

public class UIButton : UIButtonColor
{
	// The button whose onClick list is running.
	public static UIButton current;

	[SerializeField] bool mIsEnabled = true;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	// A disabled button shows its Disabled state and ignores clicks.
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			mIsEnabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UIToggle : MonoBehaviour
{
	// The toggle whose onChange list is running.
	public static UIToggle current;

	[SerializeField] bool mIsActive;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	// Setting a new value runs onChange.
	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value) return;
			mIsActive = value;
			UIToggle previous = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = previous; }
		}
	}

	// A click flips the value, unless the toggle or its collider is off.
	void OnClick()
	{
		if (!enabled) return;
		Collider c = GetComponent<Collider>();
		if (c != null && !c.enabled) return;
		value = !value;
	}
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	[SerializeField] string mValue = "";

	// The grey hint shown while the value is empty.
	public string defaultText = "";

	public List<EventDelegate> onChange = new List<EventDelegate>();

	// Setting a new value runs onChange, as typing does.
	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (mValue == v) return;
			mValue = v;
			UIInput previous = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = previous; }
		}
	}
}
