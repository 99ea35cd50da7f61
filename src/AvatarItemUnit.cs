/*
 * Represents one collectible item cell. SetTipInfo stores the item data for later use by a tip.
 * Set chooses the texture and background for an owned or unowned item and toggles the "new"
 * marker.
 */
using UnityEngine;


public class AvatarItemUnit : MonoBehaviour {
    public GameObject newSprite;

    public GameObject got_bg;
    public GameObject not_got_bg;

    public UITexture itemTexture;
    public UITexture itemTextureShadow;

    public const int TYPE_ITEM = 0;
    public const int TYPE_MINI = 1;

    public const int STATE_NO = 0;
    public const int STATE_GOT = 2;

    public int index;
    private int state;

	/// <summary>
	/// These values are written only through SetTipInfo.
	/// </summary>
	public int id {get;set;}
    public string itemDetail { get; set; }
    public string itemName { get; set; }
    public string itemStory { get; set; }
    public string itemIcon { get; set; }
    public bool isGotItem { get; set; }
    /// <summary>
    /// Holds the type argument passed to SetTipInfo.
    /// </summary>
    public int tpye { get; set; }

    public void SetTipInfo(int id, string name, string desc, string story, string icon, bool isGot, int type)
    {
        this.id = id;
        itemName = name;
        itemDetail = desc;
        itemStory = story;
        itemIcon = icon;
        isGotItem = isGot;
        tpye = type;
    }

	/// <summary>
	/// Both branches load the same resource path but into different components. An owned item uses
	/// itemTexture and got_bg, and an unowned one uses itemTextureShadow and not_got_bg, so exactly
	/// one of each pair ends up active.
	/// </summary>
	public void Set (string spriteName,bool isGot,bool isNew)
	{
        if (isGot)
        {
            NGUITools.LoadNGUITexture("AvatarScreenItems/" + spriteName, itemTexture);
            itemTexture.gameObject.SetActive(true);
            itemTextureShadow.gameObject.SetActive(false);
            got_bg.SetActive(true);
            not_got_bg.SetActive(false);
        }
        else
        {
            NGUITools.LoadNGUITexture("AvatarScreenItems/" + spriteName, itemTextureShadow);
            itemTexture.gameObject.SetActive(false);
            itemTextureShadow.gameObject.SetActive(true);
            got_bg.SetActive(false);
            not_got_bg.SetActive(true);
        }
        if (isNew)
        {
            // newSprite is optional, and when it is unassigned the new flag is ignored.
            if (newSprite != null)
            {
                newSprite.SetActive(true);
            }
        }
        else
        {
            if (newSprite != null)
            {
                newSprite.SetActive(false);
            }
        }
    
	}

}
