/*
 * A single tile with grid indices i and j that holds a stack of characters, the last one added
 * being the top. isBlock is true while any character is on it. Adding and removing also set the
 * character's locationIndex, so the tile and the character keep pointing at each other.
 */
using System.Collections.Generic;
using UnityEngine;

public class AStartIndex : MonoBehaviour {

	[SerializeField]
	public int i;
	[SerializeField]
	public int j;
	[SerializeField]
	public int depth;
	[HideInInspector]
	public bool isBlock;
	[HideInInspector]
	public List<CharacterDragDropItem> characters;

	[SerializeField]
	public float scale = 1.0f;

	void Awake() {
		// Created in Awake; Clear checks for null in case it runs before that.
		characters = new List<CharacterDragDropItem> ();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public AStartIndex addCharacter(CharacterDragDropItem character) {
		characters.Add (character);
		character.locationIndex = this;
		isBlock = true;

		return this;
	}

	public AStartIndex removeCharacter(CharacterDragDropItem character) {
		characters.Remove (character);
		character.locationIndex = null;

		// The tile becomes free only once its last character leaves.
		if (characters.Count == 0) {
			isBlock = false;
		}

		return this;
	}

	public CharacterDragDropItem getTopCharacter() {
		if (characters.Count > 0) {
			return characters[characters.Count - 1];
		}

		return null;
	}

	public void Clear() {
		isBlock = false;
		if (characters != null) {
			for (int i = 0; i < characters.Count; i++) {
				characters[i].locationIndex = null;
			}
			characters.Clear();
		}
	}
}
