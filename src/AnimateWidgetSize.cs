/*
 * Drives a UIWidget's size from two float fields every frame, in edit mode too, so the floats can
 * be animated.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimateWidgetSize : MonoBehaviour {
	public UIWidget widget;
	public float width = 100;
	public float height = 100;


	// Use this for initialization
	void Start () {
		// Starting from the widget's current size keeps it from jumping to 100 × 100.
		if(widget != null) {
			width = widget.width;
			height = widget.height;
		}
	}

	void Update () {
		if(widget != null) {
			// Truncates toward zero, so 99.9 becomes 99.
			widget.width = (int)width;
			widget.height = (int)height;
		}
	}
}
