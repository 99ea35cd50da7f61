/*
 * Plays the unlock animation for the avatar named by avatarName. Refresh loads the prefab, parents
 * it under avatarNode and starts the GAF clip at frame 1. Each time the clip stops, it restarts at
 * frame 17, so the opening plays once and the rest loops. Destroying the view removes the GAF
 * movies. Cancel is debounced by a UI lock and raised through a delayed coroutine.
 */
using UnityEngine;

namespace Alsanor.Hex4 {

	public class AvatarUnlockView : WireableView, IAvatarUnlockView {
		public Transform avatarNode;
		public float delayTime = 3.0f;

		GAF.Core.GAFMovieClip avatarAnim;

		#region listener event
		public string avatarName {
			get;
			set;
		}
		#endregion

		#region events
		event System.Action _onCancel;

		public event System.Action onCancel {
			add {
				_onCancel += value;
			}
			remove {
				_onCancel -= value;
			}
		}
		#endregion

		#region mono function
		public override void Refresh() {
			LoadAvatarAnim();
		}
		
		void LoadAvatarAnim() {
			// avatarName must already be assigned; otherwise the load fails and only an error is
			// logged.
			var avatarPath = "Prefabs/UI/NGUI/Avatar_Unlock/" + avatarName;

			var loadResult = Resources.Load(avatarPath) as GameObject;
			if (loadResult == null) {
				Debug.LogError("cant load asset:" + avatarPath);
				return;
			}

			var newAvatar = GameObject.Instantiate(loadResult) as GameObject;
			if (newAvatar == null)
				return;

			var avatarTransform = newAvatar.transform;
			// Parenting comes first so the scale and position set below are relative to
			// avatarNode.
			avatarTransform.parent = avatarNode;
			
			avatarAnim = newAvatar.GetComponent<GAF.Core.GAFMovieClip>();
			if (avatarAnim == null) {
				ResourcesReloadManager.RemoveAllGafMovies(gameObject);
				Debug.LogError("GAF get failed.");
				return;
			}

			// Hooks the loop: every stop of the clip calls Replay.
			avatarAnim.on_stop_play += Replay;

			avatarTransform.localScale = Vector3.one;
			avatarTransform.localPosition = new Vector3(-680, 830);
			avatarAnim.gotoAndPlay(1);
		}

		void Replay(GAFInternal.Core.IGAFMovieClip mc_param)
		{
			avatarAnim.gotoAndPlay(17);
		}

		void UnloadAvatarAnim() {
			ResourcesReloadManager.RemoveAllGafMovies(gameObject);		
		}

		void OnDestroy() {
			UnloadAvatarAnim();
		}

		public void SetLabel(bool isJp)
		{

		}
		#endregion


		#region UI events
		public void OnCancel() {
			// When LockUI returns false the tap is dropped, so a double tap within the lock raises
			// onCancel once.
			if ( !LockUI(0.4f) )
				return;
			StartCoroutine(DelayInvoke(_onCancel));
		}
		#endregion
	}
}
