// Stand-in for NGUI (UI widgets): the containers UIPanel, UIScrollView, UIDragScrollView and UIGrid.
// Nothing is clipped or drawn; a grid lays its children out in order, and a scroll view moves its content.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;

	public int depth;

	// The clip region's size, and how far the content is scrolled inside it.
	public float width = 100f;
	public float height = 100f;
	public Vector2 clipOffset;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	// Sizes the clip region; only its size is kept (width, height).
	public void SetRect(float x, float y, float width, float height)
	{
		this.width = width;
		this.height = height;
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public Movement movement = Movement.Horizontal;
	public float scrollWheelFactor = 0.25f;

	// NGUI's flag that the content bounds must be measured again; nothing reads it here.
	protected bool mCalculatedBounds;

	bool mStartKnown;
	Vector3 mStartPosition;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	void Awake()
	{
		RememberStart();
	}

	void RememberStart()
	{
		if (mStartKnown) return;
		mStartKnown = true;
		mStartPosition = transform.localPosition;
	}

	// Moves the content; the panel's clip offset follows the other way, so what is seen moves.
	public void MoveRelative(Vector3 relative)
	{
		RememberStart();
		transform.localPosition = transform.localPosition + relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
		mCalculatedBounds = false;
	}

	// The mouse wheel: moves along the scroll view's axis.
	public void Scroll(float delta)
	{
		float d = delta * scrollWheelFactor;
		if (movement == Movement.Vertical) MoveRelative(new Vector3(0f, d, 0f));
		else MoveRelative(new Vector3(d, 0f, 0f));
	}

	// Back to where the content started, with no clip offset.
	public void ResetPosition()
	{
		RememberStart();
		transform.localPosition = mStartPosition;
		UIPanel p = panel;
		if (p != null) p.clipOffset = new Vector2(0f, 0f);
		mCalculatedBounds = false;
	}

	// Without measured content there is nothing to pull back; returns whether anything moved.
	public bool RestrictWithinBounds(bool instant)
	{
		return false;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// 0 = one line, however many children.
	public int maxPerLine;
	public bool hideInactive;

	// Set it to have the grid laid out again on its next Update.
	public bool repositionNow;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// The children in hierarchy order (the active ones only when hideInactive is on).
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}

	public void AddChild(Transform child)
	{
		if (child == null) return;
		child.parent = transform;
		Reposition();
	}

	// Puts the children on the cells in order: along a line, then line after line.
	public void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		int x = 0;
		int y = 0;
		foreach (Transform child in list)
		{
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
