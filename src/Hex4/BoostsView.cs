/*
 * View for the boosts bar. A button press is debounced for one second, then the button's position
 * is converted to root-relative coordinates and raised together with the button's index through
 * activateBoost. It also shows or hides the bar and the bubble, and enables the accept button.
 */
using System;
using System.Collections;
using UnityEngine;
using Alsanor.Hex4;
using UnityEngine.SceneManagement;
 
namespace Alsanor.Hex4
{
	public class BoostsView : Alsanor.Strange.Mediators.MediatableView, IBoostsView
	{
		public UIWidget bubble;
		public UIButton acceptButton;

		private bool _isAcceptInput = true;

        /// <summary>
        /// Debounce gate. It returns true only when input is open, and then it closes input until a
        /// coroutine reopens it after delayTime. On an inactive object it reopens input and
        /// refuses, because a coroutine cannot start there.
        /// </summary>
        protected bool LockUI(float delayTime = 1.0f)
        {
            if (!this.gameObject.activeInHierarchy)
            {
                _isAcceptInput = true;
                return false;
            }
            if (_isAcceptInput)
            {
                _isAcceptInput = false;
                StartCoroutine(DelayUnlockUI(delayTime));
                return true;
            }
            return false;
        }

        private IEnumerator DelayUnlockUI(float lockTime)
        {
            yield return new WaitForSeconds(lockTime);
            _isAcceptInput = true;
        }
		
		private Action<int, int, int> _activateBoost = (int a, int b ,int c) => {};
		public event Action<int, int, int> activateBoost
        {
            add
            {
                 _activateBoost += value;
            }
            remove
            {
                _activateBoost -= value;
            }
        }
		
		public bool visible
		{
			set{
                NGUITools.SetActive(this.gameObject, value );
                // Hiding stops the unlock coroutine, so the flag is reopened here to keep the bar
                // from staying locked.
                if (!value)
                    _isAcceptInput = true;
			}
		}

		public void TriggerBoost( BoostButtonView obj )
		{
		    if (!LockUI())
		        return;
			
			Transform rootTransform = NGUITools.GetRoot(obj.gameObject).transform;
			Vector3 rootPosition = rootTransform.position;
			Vector3 objPosition = obj.transform.position;
			
			// The world offset is divided by the root's scale and truncated. For example, an
			// offset of 0.5 under a root scale of 0.0025 gives 200.
			float relativeX = (objPosition.x - rootPosition.x) / rootTransform.localScale.x;
			float relativeY = (objPosition.y - rootPosition.y) / rootTransform.localScale.y;
			_activateBoost((int)relativeX, (int)relativeY, obj.index);
		}
		
		public void ShowBubble(bool visible)
		{
			NGUITools.SetActive(bubble.gameObject, visible);
		}
		
		public void ActivateAcceptButton(bool isActive)
		{
			acceptButton.isEnabled = isActive;
		}
	}
}
