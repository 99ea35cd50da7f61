/*
 * Once at Start, moves the particle renderer on this object to the named sorting layer.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour {
	public string sortingLayer;

	// Use this for initialization
	void Start () {
		GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayer;
	}
}
