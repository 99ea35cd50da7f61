/*
 * Copies color into this renderer's own material instance every frame, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaterialColorExposed : MonoBehaviour {
	public Color color;


	void Update () {
		GetComponent<Renderer>().material.color = color;
	}
}
