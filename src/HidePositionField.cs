/*
 * Removes any UISprite on this object in Awake, leaving the object itself in place.
 */
using UnityEngine;

public class HidePositionField : MonoBehaviour {
	void Awake(){
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null) {
			Destroy(sprite);
		}
	}
}
