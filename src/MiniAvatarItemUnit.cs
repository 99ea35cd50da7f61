/*
 * Adds a skill icon to the item tile, tinted half grey when isGot is false.
 */
using UnityEngine;

public class MiniAvatarItemUnit: AvatarItemUnit
{
    public UISprite skillIcon;

	public void SetSkillIcon(string icon,bool isGot)
	{
		skillIcon.spriteName = icon;
		if (!isGot)
		{
			skillIcon.color = new Color(0.5f,0.5f,0.5f);
		}
		else
		{
			skillIcon.color = Color.white;
		}
	}



}
