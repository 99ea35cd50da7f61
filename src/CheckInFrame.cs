/*
 * Holds the front, count, icon and clear-animation widgets of one check-in reward slot.
 */
using UnityEngine;

public class CheckInFrame : MonoBehaviour {
    public UISprite frontSprite;
    public UILabel numLabel;
    public UISprite iconSprite;
    public UISprite clearAnimSprite;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
