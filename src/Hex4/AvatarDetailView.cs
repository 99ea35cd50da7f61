/*
 * Shows one character's details: theme, name and description labels, a row of item slots, a
 * mini-character slot, and previous/next buttons. Callers push data in through the Refresh
 * methods. Button and slot callbacks raise private events, and listeners attach to those events
 * through the public accessors. RefreshMiniAvatar stores the mini character and its got flag, and
 * OnSelectIem reads them later to decide whether to raise onGetMiniChar.
 */
using UnityEngine;
using System.Collections.Generic;
using GAF.Core;

namespace Alsanor.Hex4 {
	public class AvatarDetailView : WireableView, IAvatarDetailView {
		public GameObject avatarShowContainer;
		public AvatarItemUnit[] avatarItems;
		public AvatarItemUnit miniItem;

		public UILabel themeLabel;
		public UILabel avatarNameLabel;
		public UILabel avatarDescLabel;

		public GameObject preBtn;
		public GameObject nextBtn;

		bool isMiniGot;
		bool isMiniAvaliable;

		int currentShowAvatarID = 0;

		IMiniChar miniChar;

		event System.Action _onCancel;
		event System.Action<IMiniChar> _onGetMiniChar;
		event System.Action<int> _onRefreshShowAvatar;
		event System.Action _onPre;
		event System.Action _onNext;

		public event System.Action onCancel {
			add {
				_onCancel += value;
			}
			remove {
				_onCancel -= value;
			}
		}

		public event System.Action<IMiniChar> onGetMiniChar {
			add {
				_onGetMiniChar += value;
			}
			remove {
				_onGetMiniChar -= value;
			}
		}

		public event System.Action<int> onRefreshShowAvatar {
			add {
				_onRefreshShowAvatar += value;
			}
			remove {
				_onRefreshShowAvatar -= value;
			}
		}

		public event System.Action onPre {
			add {
				_onPre += value;
			}
			remove {
				_onPre -= value;
			}
		}

		public event System.Action onNext {
			add {
				_onNext += value;
			}
			remove {
				_onNext -= value;
			}
		}

		#region avatar
		public void RefreshShowAvatar( ICharacterInfo avatar, List<IAvatarItem> items, IAvatarAnimation animation ) {
			// Removes every child of the container before adding the new avatar, so repeated calls
			// replace the shown avatar instead of stacking copies.
			NGUITools.DestroyChildren(avatarShowContainer.transform);

			AddAvatarTo(avatar.id, items, animation, avatarShowContainer.transform, new Vector3(1.2f, 1.2f, 1.0f));
			// Remembers which character is currently displayed.
			currentShowAvatarID = avatar.id;
		}

		List<int> GetItemIDs( List<IAvatarItem> items ) {
			var result = new List<int>();
			for ( int i = 0; i < items.Count; i++ ) {
				var item = items[i];
				result.Add(item.id);
			}
			return result;
		}

		GameObject GetAvatarByID( int id ) {
			// The prefab path is the numeric id appended to the avatar folder, so id 7 loads
			// "Prefabs/Avatar/7".
			var loadResult = Resources.Load("Prefabs/Avatar/" + id.ToString()) as GameObject;
			var go = GameObject.Instantiate(loadResult) as GameObject;

			return go;
		}

		void AddAvatarTo( int avatarID, List<IAvatarItem> items, IAvatarAnimation animation, Transform parent, Vector3 scale ) {
		}


		#endregion

		/// <summary>
		/// Slots are shown or hidden as a group. An empty list hides every slot; otherwise every
		/// slot is activated, even those past items.Count. items.Count must not exceed
		/// avatarItems.Length, because slot i is indexed by the same i. Example: 2 items and 4
		/// slots gives 4 active slots; slots 0 and 1 are set, and slots 2 and 3 keep whatever Set
		/// last gave them.
		/// </summary>
		public void RefreshShowAvatarDetail( ICharacterInfo avatarInfo, List<KeyValuePair<IAvatarItem, bool>> items ) {
			avatarDescLabel.text = avatarInfo.desc;
			avatarNameLabel.text = avatarInfo.avatar_name;

			themeLabel.text = avatarInfo.themeName;
			if ( items.Count == 0 ) {
				for ( int i = 0; i < avatarItems.Length; i++ ) {
					var item = avatarItems[i].gameObject;
					item.SetActive(false);
				}

			} else {
				for ( int i = 0; i < avatarItems.Length; i++ ) {
					var item = avatarItems[i].gameObject;
					item.SetActive(true);
				}
			}

			for ( int i = 0; i < items.Count; i++ ) {
				var pairItem = items[i];
				var itemData = pairItem.Key;
				var itemView = avatarItems[i];

				// The pair's bool becomes the second Set argument; the third is always false.
				if ( pairItem.Value ) {
					itemView.Set(itemData.icon_name, true, false);
				}
				else {
					itemView.Set(itemData.icon_name, false, false);
				}
			}
		}

		/// <summary>
		/// A null mini character only hides the slot and returns, without touching the stored
		/// fields.
		/// </summary>
		public void RefreshMiniAvatar( IMiniChar miniCharParam, ISkill skill, bool isMiniCharAvaliable, bool isMiniGotParam ) {
			if ( miniCharParam == null ) {
				miniItem.gameObject.SetActive(false);
				return;
			}
			miniItem.gameObject.SetActive(true);
			isMiniAvaliable = isMiniCharAvaliable;

			// When unavailable, the icon is still shown but miniChar is cleared, so a later tap
			// cannot raise onGetMiniChar.
			if ( isMiniCharAvaliable ) {
				miniChar = miniCharParam;
				isMiniGot = isMiniGotParam;
				if ( isMiniGot ) {
					miniItem.Set(miniCharParam.icon, true, false);
				}
				else {
					miniItem.Set(miniCharParam.icon, false, false);
				}
			}
			else {
				miniItem.Set(miniCharParam.icon, false, false);
				miniChar = null;
			}
		}

		public void RefreshBtns( bool pre, bool next ) {
			if ( pre ) {
				preBtn.SetActive(true);
			}
			else {
				preBtn.SetActive(false);
			}

			if ( next ) {
				nextBtn.SetActive(true);
			}
			else {
				nextBtn.SetActive(false);
			}
		}


		#region UI Event
		/// <summary>
		/// Only the else-branch acts. A selected object without an ItemData component, or with no
		/// itemData, counts as the mini slot. It raises onGetMiniChar only when an available mini
		/// character is stored and not yet got.
		/// </summary>
		public void OnSelectIem( GameObject select ) {
			var item = select.GetComponent<ItemData>();
			if ( item != null && item.itemData != null ) {
				var pos = item.tipPositon;
				var itemData = item.itemData;
			} else {
				if ( miniChar != null ) {
					if ( !isMiniGot ) _onGetMiniChar(miniChar);
				}
			}
		}

		/// <summary>
		/// These handlers invoke the events without a null check, so a subscriber must be attached
		/// before the buttons can fire.
		/// </summary>
		public void OnCancel() {
			_onCancel();
		}

		public void OnPre() {
			_onPre();
		}

		public void OnNext() {
			_onNext();
		}


		#endregion
	}
}
