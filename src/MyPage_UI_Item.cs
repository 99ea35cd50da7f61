/*
 * One selectable slot: SetState shows the on or off spot, and SetItem shows either a named item
 * sprite or the gacha object when no name is given.
 */
using UnityEngine;

public class MyPage_UI_Item : MonoBehaviour {
	public GameObject spot_on;
	public GameObject spot_off;
	public UISprite itemSprite;

	public GameObject gachaObj;
	public GameObject itemObj;


	[HideInInspector]
	public SelectState currentState;

	[HideInInspector]
	public int itemID;


	/// <summary>
	/// Spots and sprite start hidden until SetState or SetItem is called.
	/// </summary>
	void Awake()
	{
		spot_on.gameObject.SetActive(false);
		spot_off.gameObject.SetActive(false);
		itemSprite.gameObject.SetActive(false);
	}




	public void SetState(SelectState state)
	{
		currentState = state;
		if(state == SelectState.Select)
		{
			spot_on.gameObject.SetActive(true);
			spot_off.gameObject.SetActive(false);
		}
		else{
			spot_on.gameObject.SetActive(false);
			spot_off.gameObject.SetActive(true);
		}
	}

	public void SetItem(string itemName)
	{

		// A null or empty name shows gachaObj; itemSprite is not touched, so a sprite shown
		// earlier stays visible.
		if(string.IsNullOrEmpty(itemName))
		{
			// itemObj and gachaObj may be unset and are checked for null; itemSprite is used
			// without a check.
			if(itemObj != null )
			itemObj.gameObject.SetActive(false);

			if(gachaObj != null )
			gachaObj.gameObject.SetActive(true);
		}
		else
		{
			if(itemObj != null )
			itemObj.gameObject.SetActive(true);

			if(gachaObj != null )
			gachaObj.gameObject.SetActive(false);
			
			itemSprite.gameObject.SetActive(true);
			itemSprite.spriteName = itemName;
		}
	}


	public enum SelectState{
		Select,
		Unselect,
	}

}
