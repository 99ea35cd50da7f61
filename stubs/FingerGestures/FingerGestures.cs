// Stand-in for FingerGestures (touch gesture library): FingerGestures, DragRecognizer and the event types
// DragGesture, FingerDownEvent, FingerUpEvent with GestureRecognitionState and ContinuousGesturePhase.
// There is no touch screen: the start builds an event and raises it with FingerGestures.RaiseFingerDown,
// RaiseFingerUp or RaiseDrag (or a DragRecognizer's Raise), which send OnFingerDown, OnFingerUp or OnDrag
// to the target object's components, as FingerGestures' detectors do, unless GlobalTouchFilter refuses
// the touch.
using UnityEngine;

public enum GestureRecognitionState { Ready, Started, InProgress, Failed, Ended }

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public class FingerDownEvent
{
	public Vector2 Position { get; set; }
}

public class FingerUpEvent
{
	public Vector2 Position { get; set; }
}

public class DragGesture
{
	public GestureRecognitionState State { get; set; }
	public ContinuousGesturePhase Phase { get; set; }
	public Vector2 Position { get; set; }
	// Move since the last drag event, and since the drag began.
	public Vector2 DeltaMove { get; set; }
	public Vector2 TotalMove { get; set; }
}

public static class FingerGestures
{
	public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

	// When set, a touch it answers false for is dropped.
	public static GlobalTouchFilterDelegate GlobalTouchFilter { get; set; }

	public static bool RaiseFingerDown(GameObject target, FingerDownEvent e)
	{
		return Send(target, "OnFingerDown", e, e.Position);
	}

	public static bool RaiseFingerUp(GameObject target, FingerUpEvent e)
	{
		return Send(target, "OnFingerUp", e, e.Position);
	}

	public static bool RaiseDrag(GameObject target, DragGesture gesture)
	{
		return Send(target, "OnDrag", gesture, gesture.Position);
	}

	// Returns whether the event was sent (the object is active and the filter let the touch through).
	static bool Send(GameObject target, string message, object e, Vector2 position)
	{
		if (target == null || !target.activeInHierarchy) return false;
		if (GlobalTouchFilter != null && !GlobalTouchFilter(0, position)) return false;
		target.SendMessage(message, e, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}

// Recognizes drags and sends them as OnDrag to its own object; a disabled recognizer sends nothing.
public class DragRecognizer : MonoBehaviour
{
	public bool Raise(DragGesture gesture)
	{
		if (!enabled) return false;
		return FingerGestures.RaiseDrag(gameObject, gesture);
	}
}
