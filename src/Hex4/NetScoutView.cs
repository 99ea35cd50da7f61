/*
 * NGUI overlay with wait, network-error, kick-out and maintenance panels. SwitchTo plays Show on
 * the new panel and Hide on the current one, and deactivates the old panel half a second later.
 * Kick-out and maintenance set isNoHide, which blocks the wait and error panels and HideAll until
 * OnRestart clears it, and a shown error blocks the wait panel until hidden. Button handlers are
 * throttled by LockUI to one press per 1.5 s and pass retry and restart to listeners through
 * events.
 */
using System;
using System.Collections;
using UnityEngine;
using Alsanor.Services.SBS;
using Alsanor.Strange.Mediators;
using Alsanor.Utils;
using Pitaya.Services;

using Alsanor.Hex4;

namespace Alsanor.Hex4
{
	public class NetScoutView : MediatableView, INetScoutView
	{
		private const string ANIMATION_STATE_TRIGGER_HIDE = "Hide";
		private const string ANIMATION_STATE_TRIGGER_SHOW = "Show";

		public GameObject waitNode = null;
		public GameObject errorNode = null;
		public GameObject kickoutNode = null;
		public GameObject maintainNode = null;
		public UILabel errorLabel;

		public event Action onRetry;
		public event Action onRestart;

		private GameObject currentNode = null;
		private GameObject lastNode = null;

		private bool isShowError = false;
		private bool isNoHide = false;

		protected bool _isAcceptInput = true;
		
		
		// mono callbacks
		void Awake ()
		{
			// Every panel starts inactive, and TriggerAnimation activates one when it is shown.
			waitNode.SetActive (false);
			errorNode.SetActive (false);
			kickoutNode.SetActive (false);
			maintainNode.SetActive (false);

			isShowError = false;
			isNoHide = false;
		}

		public void OnRetry()
		{
			if (!LockUI(1.5f)){
				return;
			}

			HideAll();
			if(onRetry != null) {
				onRetry();
			}
		}

		public void OnRestart()
		{
			if (!LockUI(1.5f)){
				return;
			}

			isNoHide = false;
			HideAll();
			if(onRestart != null){
				onRestart();
			}
		}

		public void OnQuitClick()
		{
			if (!LockUI(1.5f)){
				return;
			}

			Application.Quit();
		}
		
		// display infos
		public void ShowWait(){
			if (isShowError || isNoHide){
				return;
			}
			
			SwitchTo(waitNode);
		}
		
		public void ShowNetError(string errorText){
			if (isNoHide) {
				return;
			}

			Loom.QueueOnMainThread(()=>{
				DefaultButton.audioService.Play(AudioId.Pity, true);
			},0.5f);

			errorLabel.text = errorText;
			isShowError = true;
			SwitchTo(errorNode);
		}

		public void ShowKickOut()
		{
			Loom.QueueOnMainThread(()=>{
				DefaultButton.audioService.Play(AudioId.Pity, true);
			},0.5f);

			isNoHide = true;
			SwitchTo(kickoutNode);
		}

		public void ShowMaintain()
		{
			Loom.QueueOnMainThread(()=>{
				DefaultButton.audioService.Play(AudioId.Pity, true);
			},0.5f);

			isNoHide = true;
			SwitchTo(maintainNode);
		}
		
		public void HideAll()
		{
			if (isNoHide) {
				return;
			}
			isShowError = false;
			// With no panel showing, only the error flag is cleared.
			if (currentNode == null)
				return;
			SwitchTo(null);
		}

		// animation handling
		public void SwitchTo(GameObject newNode)
		{
			// Switching to the current panel does nothing, so a repeated ShowWait does not restart
			// its animation.
			if (currentNode == newNode)
				return;

			StopAllCoroutines();

			// StopAllCoroutines can cut off the earlier switch before it deactivated its old
			// panel, so that panel is deactivated here directly.
			if (lastNode != null) {
				lastNode.SetActive(false);
			}
			
			StartCoroutine(SwitchWindow(currentNode, newNode));
			
			lastNode = currentNode;
			currentNode = newNode;
		}
		
		IEnumerator SwitchWindow(GameObject oldNode, GameObject newNode)
		{
			if(newNode != null) {
				TriggerAnimation(newNode, ANIMATION_STATE_TRIGGER_SHOW);
			}
			if(oldNode != null) {
				TriggerAnimation(oldNode, ANIMATION_STATE_TRIGGER_HIDE);
				yield return new WaitForSeconds(0.5f);
				oldNode.SetActive(false);
			}
		}

		void ResetState (GameObject obj)
		{
			obj.transform.localScale = Vector3.one;
			UIWidget widget = obj.GetComponent<UIWidget>();
			if (widget) {
				widget.color = Color.white;
			}
		}

		void TriggerAnimation (GameObject obj, string trigger)
		{
			Animator animator = obj.GetComponent<Animator>();
			// A panel without an Animator is neither activated nor animated.
			if (animator == null) {
				return;
			}

			obj.SetActive (true);

			// Both triggers are cleared first, so a trigger left over from an interrupted switch
			// does not fire after the new one.
			animator.ResetTrigger (ANIMATION_STATE_TRIGGER_HIDE);
			animator.ResetTrigger (ANIMATION_STATE_TRIGGER_SHOW);

			animator.SetTrigger (trigger);
		}
		
		protected bool LockUI(float delayTime = 1.0f)
		{
			if (_isAcceptInput)
			{
				_isAcceptInput = false;
				// Invoke calls ResetInput by name after the delay, so renaming that method would
				// leave input locked.
				Invoke("ResetInput", delayTime);
				return true;
			}
			
			return false;
		}
		
		private void ResetInput()
		{
			_isAcceptInput = true;
		}
	}
}
