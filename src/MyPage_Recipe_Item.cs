/*
 * Recipe row that sets icon sprites and a description, and switches between the got and not-got
 * visuals. recipeID and isRecipeAniOK are hidden in the Inspector and only stored here.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyPage_Recipe_Item : MonoBehaviour {

	public UISprite[] itemIcons;
	public GameObject avatarContainer;
	public UILabel descLabel;
	public GameObject recipeOff;
	public GameObject recipeOn;

	[HideInInspector]
	public bool  isRecipeAniOK;


	[HideInInspector]
	public int recipeID;


	public void SetIcons(List<string> icons)
	{
		// icons needs at least as many entries as itemIcons; any extra entries are ignored.
		for (int i = 0; i < itemIcons.Length; i ++) {
			itemIcons[i].spriteName = icons[i];
		}
	}

	public void SetDesc(string desc)
	{
		descLabel.text = desc;
	}

	/// <summary>
	/// Exactly one of recipeOn and recipeOff stays active.
	/// </summary>
	public void SetState(bool isGotRecipe)
	{
		if (isGotRecipe) {
			recipeOff.gameObject.SetActive(false);
			recipeOn.gameObject.SetActive(true);
		}else {
			recipeOff.gameObject.SetActive(true);
			recipeOn.gameObject.SetActive(false);
		}
	}
}
