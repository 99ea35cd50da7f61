/*
 * Drives a Spine SkeletonAnimation for one character: plays named animations, changes skins and
 * sets the MeshRenderer sorting order. A state string chooses the animation. Idle starts a
 * coroutine that alternates "stay" and "play", while any other state loops the animation of the
 * same name. SetAnimation ignores a request for the animation already recorded, so repeated calls
 * in the same state do not restart it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class CharacterBase : MonoBehaviour {

	public float xSpeed;
	public float ySpeed;
	public Transform character;
	private float x;
	private float y;

	public SkeletonAnimation skeletonAnimatin;

	private CharacterDragDropItem characterContainer;



	private int count = 0;

	/// <summary>
	/// Name last passed to SetAnimation; it is recorded before the Spine call.
	/// </summary>
	private string currentAnimation = string.Empty;

	private string currentState = string.Empty;

	// Use this for initialization
	void Start () {
		characterContainer = transform.parent.GetComponent<CharacterDragDropItem>();
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// An exception from Spine is swallowed. Because currentAnimation has already been updated, a
	/// later call with the same name returns early.
	/// </summary>
	public virtual void SetAnimation(string name, bool loop) {
		if (name == currentAnimation) {
			return;
		}

		currentAnimation = name;
		try{
			skeletonAnimatin.state.SetAnimation(0, name, loop);
			skeletonAnimatin.skeleton.SetSlotsToSetupPose();
		}catch(System.Exception){
			
		}
	}

	/// <summary>
	/// The idle loop checks currentState itself, so moving to another state ends it the next time
	/// it wakes.
	/// </summary>
	public virtual void SetState(string state) {
		currentState = state;
		if (currentState == CharacterConstants.STATE_IDLE) {
			StartCoroutine(playRandomIdleAnimation());
		} else {
			StopCoroutine(playRandomIdleAnimation());
			SetAnimation(state, true);
		}
	}

	public virtual void SetSkin(string skinName) {
		skeletonAnimatin.skeleton.SetSkin(skinName);
		skeletonAnimatin.skeleton.SetSlotsToSetupPose();
	}

	public string GetSkin() {
		return skeletonAnimatin.skeleton.skin.name;
	}

	/// <summary>
	/// Random.Range(1, 4) with ints yields 1, 2 or 3, so each pose holds for 1 to 3 seconds.
	/// </summary>
	IEnumerator playRandomIdleAnimation() {
		GameObject parent = transform.parent.gameObject;
		string[] idleAnimatin = new string[]{"stay", "play"};
		while (currentState == CharacterConstants.STATE_IDLE) {
			SetAnimation(idleAnimatin[0], true);
			yield return new WaitForSeconds(Random.Range(1, 4));
			
			if (currentState != CharacterConstants.STATE_IDLE) {
				yield break;
			}

			SetAnimation(idleAnimatin[1], true);
			yield return new WaitForSeconds(Random.Range(1, 4));
		}

		yield break;
	}

	public string GetState() {
		return currentState;
	}

	/// <summary>
	/// Does nothing when this object has no MeshRenderer; GetSortingOrderInLayer then reports 0.
	/// </summary>
	public void SetSortingOrderInLay(int orderInLayer) {
		MeshRenderer meshRenders = GetComponent<MeshRenderer>();
		if (meshRenders) {
			meshRenders.sortingOrder = orderInLayer;
		}
	}

	public int GetSortingOrderInLayer() {
		MeshRenderer meshRenders = GetComponent<MeshRenderer>();
		if (meshRenders) {
			return meshRenders.sortingOrder;
		}
		return 0;
	}

	void FixedUpdate() {
	}
		
	void OnTriggerEnter2D(Collider2D other) {
	}
			
	void OnTriggerStay2D(Collider2D other) {
	}
			
	void OnTriggerExit2D(Collider2D other) {
	}
}
