// Stand-in for NGUI (UI widgets): UICamera, the touch dispatcher, and UIDragDropItem.
// There is no screen to touch: the start "touches" a GameObject with UICamera.Click or UICamera.Drag,
// which send the messages (OnClick; OnDragStart, OnDrag, OnDragEnd) to the object's components the way
// NGUI's camera does after its raycast hit that object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// Whether the touch is over a UI widget (the map does not pan then). The start sets it.
	public static bool isOverUI { get; set; }

	// The object the current touch is over, while a Click or Drag runs.
	public static GameObject hoveredObject;

	// Sends funcName (with obj as its argument, or none when obj is null) to every component of an
	// active object, as SendMessage does.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// A tap on the object: its components get OnClick (UIButton runs its onClick list, UIToggle flips,
	// a view's own OnClick runs). Like a raycast, a tap misses an inactive object or one whose collider
	// is turned off. Returns whether the tap reached it.
	public static bool Click(GameObject go)
	{
		if (!CanTouch(go)) return false;
		GameObject previous = hoveredObject;
		hoveredObject = go;
		try { Notify(go, "OnClick", null); }
		finally { hoveredObject = previous; }
		return true;
	}

	// A drag of the object by delta, released over surface (may be null): OnDragStart, OnDrag(delta)
	// and OnDragEnd in turn. Returns whether the drag reached it.
	public static bool Drag(GameObject go, Vector2 delta, GameObject surface)
	{
		if (!CanTouch(go)) return false;
		GameObject previous = hoveredObject;
		try
		{
			hoveredObject = go;
			Notify(go, "OnDragStart", null);
			Notify(go, "OnDrag", delta);
			hoveredObject = surface;
			Notify(go, "OnDragEnd", null);
		}
		finally { hoveredObject = previous; }
		return true;
	}

	static bool CanTouch(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider c = go.GetComponent<Collider>();
		return c == null || c.enabled;
	}
}

public class UIDragDropItem : MonoBehaviour
{
	protected virtual void Start() { }

	public virtual void StartDragging() { }

	// The item follows the finger.
	protected virtual void OnDragDropMove(Vector2 delta)
	{
		transform.localPosition = transform.localPosition + new Vector3(delta.x, delta.y, 0f);
	}

	protected virtual void OnDragDropRelease(GameObject surface) { }

	void OnDragStart()
	{
		if (enabled) StartDragging();
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled) OnDragDropMove(delta);
	}

	void OnDragEnd()
	{
		if (enabled) OnDragDropRelease(UICamera.hoveredObject);
	}
}
