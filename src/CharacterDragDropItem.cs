/*
 * Makes one character a draggable NGUI item. On release it chooses a tile on the AStartGrid,
 * registers on it and sets a target, and Update then eases the item toward that target. In the
 * drop state it moves quickly; in the walk state it moves at a third of that speed and refreshes
 * its sorting order every frame. Releasing close enough above the top character of an occupied
 * tile stacks the item on it and sets the lower character to clamp.
 */
using UnityEngine;
using System.Collections;
using Alsanor.Hex4;

public class CharacterDragDropItem : UIDragDropItem {
	public AStartGrid grid;
	[HideInInspector]
	public CharacterBase character;
	[HideInInspector]
	public AStartIndex locationIndex;

	/// <summary>
	/// Used as the stacking offset: a stacked item targets this many units above the character
	/// below.
	/// </summary>
	[HideInInspector]
	public float height;
	[HideInInspector]
	public float width;

	/// <summary>
	/// Written by setPostion and read by Update.
	/// </summary>
	private Vector3 targetPosition;

	[HideInInspector]
	public bool isUpdateSortingLayer = true;


	void Awake() {
		height = CharacterConstants.BIG_CHARACTER_HEIGHT;
		width = CharacterConstants.BIG_CHARACTER_WIDTH;

		character = transform.GetComponentInChildren<CharacterBase>();
	}

	// Use this for initialization
	void Start () {
		base.Start();
	}

	// Update is called once per frame
	void Update () {
		// Lerp with t = deltaTime * DROP_SPEED closes a fixed fraction of the gap each frame,
		// about 6.7% at 60 fps. The item switches to idle within 0.1 units, and movement then
		// stops because Update moves items only in the drop and walk states.
		if (character.GetState () == CharacterConstants.STATE_DROP) {
			float disY = Mathf.Abs (targetPosition.y - transform.localPosition.y);
			if (disY <= 0.1f) {
				character.SetState (CharacterConstants.STATE_IDLE);
			}
			transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime * CharacterConstants.DROP_SPEED); 
		} else if(character.GetState () == CharacterConstants.STATE_WALK) {
			// Walking checks the full 2D distance, while dropping checks only y.
			float dis = Vector2.Distance ((Vector2)targetPosition, (Vector2)transform.localPosition);
			if (dis <= 0.1f) {
				character.SetState (CharacterConstants.STATE_IDLE);
			}
			character.SetSortingOrderInLay(grid.CaculateSortingOrderInLayer(transform.localPosition.y));
			transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime * CharacterConstants.DROP_SPEED / 3); 
		}
	}

	public override void StartDragging ()
	{
		MypageView mylandView = GetComponentInParent<MypageView>();
	}

	/// <summary>
	/// Every move event schedules a sorting update 0.3 s later, taken from the position at that
	/// time.
	/// </summary>
	protected override void OnDragDropMove (Vector2 delta)
	{
		base.OnDragDropMove (delta);
		if (isUpdateSortingLayer) {
			StartCoroutine(updateCharacterSortingLayer());
			
		}
	}
		
	IEnumerator updateCharacterSortingLayer() {
		yield return new WaitForSeconds(0.3f);

		if (isUpdateSortingLayer) {
			CharacterDragDropItem dropItem = GetComponent<CharacterDragDropItem>();
			character.SetSortingOrderInLay(grid.CaculateSortingOrderInLayer(dropItem.transform.localPosition.y));
		}
	}

	protected override void OnDragDropRelease (GameObject surface)
	{
		StopCoroutine(updateCharacterSortingLayer());
		// Cleared so that pending delayed updates do not overwrite the order setPostion chooses on
		// release.
		isUpdateSortingLayer = false;


		CharacterDragDropItem dropItem = GetComponent<CharacterDragDropItem>();
		if (dropItem) {
			bool isInGrid = grid.isInGrid(dropItem.transform.localPosition);
			// Nearest tile by horizontal distance within DROP_LIMIT_RADIUS, occupied tiles
			// included.
			AStartIndex nearestDropIndex = grid.getNearestDropNode(dropItem.transform.localPosition, true, CharacterConstants.DROP_LIMIT_RADIUS);

			if (isInGrid) {
				if (nearestDropIndex != null) {
					if (nearestDropIndex.isBlock) {
						CharacterDragDropItem tmpDropItem = nearestDropIndex.getTopCharacter();
						//disY为拖动后的Y位置和可放置区距离顶上最近的角色的高度
						float disY = Mathf.Abs(((dropItem.transform.localPosition.y) - (tmpDropItem.transform.localPosition.y + height)));
						// Inside the grid it stacks only when the release point is within 20 units
						// of the top character's head. Example: top at y 0, height 200, released
						// at 190 gives 10, so it stacks.
						if (disY <= Mathf.Abs(CharacterConstants.PILE_UP_DISTANCE)) {
							character.SetState(CharacterConstants.STATE_DROP);
							tmpDropItem.character.SetState(CharacterConstants.STATE_CLAMP);
							setPostion(nearestDropIndex, true);
						} else {
							// Otherwise it walks to the nearest free tile by Manhattan distance.
							AStartIndex nearestIndex = grid.getNearestNode(dropItem.transform.localPosition, false);
							character.SetState(CharacterConstants.STATE_WALK);
							setPostion(nearestIndex, true);	
						}
					} else {
						AStartIndex nearestIndex = grid.getNearestNode(dropItem.transform.localPosition, false);
						character.SetState(CharacterConstants.STATE_WALK);
						setPostion(nearestIndex, true);	
					}
				} else {
					AStartIndex nearestIndex = grid.getNearestNode(dropItem.transform.localPosition, false);
					character.SetState(CharacterConstants.STATE_WALK);
					setPostion(nearestIndex, true);	
				}
			} else {
				if (nearestDropIndex != null) {
					// Outside the grid, a tile at or below the release point makes the item fall
					// onto it.
					if (nearestDropIndex.transform.localPosition.y <= dropItem.transform.localPosition.y) {
						if (nearestDropIndex.isBlock) {
							CharacterDragDropItem tmpDropItem = nearestDropIndex.getTopCharacter();
							//disY为拖动后的Y位置和可放置区距离顶上最近的角色的高度
							float disY = (dropItem.transform.localPosition.y) - (tmpDropItem.transform.localPosition.y + height);
							// Only a lower bound applies here: top at y 0 and release at 500 gives
							// 300 ≥ -20, so it stacks.
							if (disY >= CharacterConstants.PILE_UP_DISTANCE) {
								character.SetState(CharacterConstants.STATE_DROP);
								tmpDropItem.character.SetState(CharacterConstants.STATE_CLAMP);
								setPostion(nearestDropIndex, true);
							} else {
								AStartIndex nearestIndex = grid.getNearestNode(dropItem.transform.localPosition, false);
								character.SetState(CharacterConstants.STATE_DROP);
								setPostion(nearestIndex, true);	
							}
						} else {
							character.SetState(CharacterConstants.STATE_DROP);
							setPostion(nearestDropIndex, true);
						}
					} else {
						// Released below the nearest drop tile, it walks instead of falling.
						AStartIndex nearestIndex = grid.getNearestNode(dropItem.transform.localPosition, false);
						character.SetState(CharacterConstants.STATE_WALK);
						setPostion(nearestIndex, true);	
					}
				} else {
					AStartIndex nearestIndex = grid.getNearestNode(dropItem.transform.localPosition, false);
					character.SetState(CharacterConstants.STATE_WALK);
					setPostion(nearestIndex, true);	
				}
			}
		}

		base.OnDragDropRelease (surface);
	}

	/// <summary>
	/// For an occupied tile, the target is one height above the top character, which is set to
	/// clamp. The sorting order is set before addCharacter so that getTopCharacter still returns
	/// the character below. lerp false places the item at once; otherwise Update moves it there.
	/// </summary>
	public void setPostion(AStartIndex posIndex, bool lerp) {
		if (posIndex.isBlock) {
			CharacterDragDropItem tmpDropItem = posIndex.getTopCharacter();
			targetPosition = new Vector3 (posIndex.transform.localPosition.x, tmpDropItem.transform.localPosition.y + height, transform.localPosition.z);
			tmpDropItem.character.SetState (CharacterConstants.STATE_CLAMP);
		} else {
			targetPosition = new Vector3(posIndex.transform.localPosition.x, posIndex.transform.localPosition.y, transform.localPosition.z);
		}
		setSortingLayer(posIndex);
		posIndex.addCharacter(this);

		if(!lerp) {
			transform.localPosition = targetPosition;
		}
	}

	/// <summary>
	/// A stacked item sorts one above the character beneath it. Otherwise its order comes from the
	/// tile's y, not the item's current y.
	/// </summary>
	public void setSortingLayer(AStartIndex posIndex) {
		if (posIndex.isBlock) {
			CharacterDragDropItem tmpDropItem = posIndex.getTopCharacter();
			character.SetSortingOrderInLay(tmpDropItem.character.GetSortingOrderInLayer() + 1);
		} else {
			character.SetSortingOrderInLay(grid.CaculateSortingOrderInLayer(posIndex.transform.localPosition.y));
		}
	}

}
