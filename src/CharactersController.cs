/*
 * Places every child CharacterDragDropItem on the grid. initCharacters clears all tiles, then
 * chooses a tile for each item from a saved "i|j" entry keyed by the item's GameObject name, or at
 * random. It then sets the item to idle, places it with setPostion(…, false) and applies the
 * "origin" skin.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CharactersController : MonoBehaviour {

	[HideInInspector]
	public CharacterDragDropItem[] characterDragItems;

	public AStartGrid grid;

	void Awake() {
		characterDragItems = GetComponentsInChildren<CharacterDragDropItem>();
	}

	// Use this for initialization
	void Start () {
		// Fetched again in Start, which includes items added as children after Awake.
		characterDragItems = GetComponentsInChildren<CharacterDragDropItem>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void initCharacters(Dictionary<string, string> locations) {
		grid.Clear();
		if (characterDragItems != null) {
			for (int m = 0; m < characterDragItems.Length; m++) {
				CharacterDragDropItem tmpitem = characterDragItems[m];
				AStartIndex tmpnode = null;
				// When locations are given, characters with no saved entry get a random tile.
				if (locations.Count > 0) {
					if (locations.ContainsKey(tmpitem.name)) {
						string tmpstr = locations[tmpitem.name];
						string[] tmparr = tmpstr.Split('|');
						// int.Parse throws if an entry is not two integers separated by '|'.
						int i = int.Parse(tmparr[0]);
						int j = int.Parse(tmparr[1]);

						tmpnode = grid.getGridByIndex(i, j);
					} else {
						tmpnode = grid.getRandomIndex(true);
					}
				} else {
					tmpnode = grid.getRandomIndex(true);
				}
			
				// Only when no locations are given, it rerolls while the chosen tile already holds
				// 3 or more characters, so random placement stacks at most 3 per tile.
				if (locations.Count == 0 && tmpnode != null) {
					while (tmpnode.characters != null && tmpnode.characters.Count >= 3) {
						tmpnode = grid.getRandomIndex(true);
					}
				}

				tmpitem.character.SetState(CharacterConstants.STATE_IDLE);
				tmpitem.setPostion(tmpnode, false);

				tmpitem.character.SetSkin("origin");
			}
		}
	}


}
