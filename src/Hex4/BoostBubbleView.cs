/*
 * Bubble view for a selected boost. Its cancel and accept buttons raise events that the mediator
 * handles. It exposes setters for visibility, text and icon, and a layout method that decides
 * which buttons show and where the label sits. The particle object is hidden while the bubble is
 * laid out and shown again on accept or cancel.
 */
using System;
using Alsanor.Hex4;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class BoostBubbleView : Alsanor.Strange.Mediators.MediatableView, IBoostBubbleView
    {
		public UILabel infoBubbleLabel;
		public UIButton acceptButton;
		public UIButton cancelButton;
		public float infoLabelOffset;
        public ParticleSystem particlesToHideWhenBecomeActive;
        public UISprite itemIcon;
		
		/// <summary>
		/// The no-op defaults make invoking these delegates safe even with no subscribers.
		/// </summary>
		private Action _cancelBoost = () => {};
		private Action _acceptBoost = () => {};
		
        public event Action cancelBoost
        {
            add
            {
                _cancelBoost += value;
            }
            remove
            {
                _cancelBoost -= value;
            }
        }
        public event Action acceptBoost
        {
            add
            {
                _acceptBoost += value;
            }
            remove
            {
                _acceptBoost -= value;
            }
        }
        
		
		/// <summary>
		/// Reads activeSelf, so a bubble under an inactive parent still reports true.
		/// </summary>
		public bool visible
		{
			get {
				return this.gameObject.activeSelf;
			}
			set {
                NGUITools.SetActive( this.gameObject, value );
			}
		}

		public string infoBubbleText
		{
			set {
				infoBubbleLabel.text = value;
			}
		}

        public string iconName
        {
            set
            {
                itemIcon.spriteName = value;
            }
        }
		
		/// <summary>
		/// Starts hidden until the mediator shows it.
		/// </summary>
		public override void Init ()
		{
			base.Init();
            NGUITools.SetActive(this.gameObject,false);
        }
		
		/// <summary>
		/// Shows the particles again before the mediator reacts to the cancel.
		/// </summary>
		public void CancelBoost()
		{
            if (particlesToHideWhenBecomeActive != null)
            {
                particlesToHideWhenBecomeActive.gameObject.SetActive(true);
            }
            _cancelBoost();
        }
        
        public void AcceptBoost()
        {
            if (particlesToHideWhenBecomeActive != null)
            {
                particlesToHideWhenBecomeActive.gameObject.SetActive(true);
            }
            _acceptBoost();
        }
		
		/// <summary>
		/// When selections are required, the accept button is hidden and the label moves to y 0.
		/// Otherwise the accept button shows and the label moves to infoLabelOffset. The cancel
		/// button follows isCanceable, and the particles are hidden while the bubble is up.
		/// </summary>
		public void SetLayout(BoostType type, bool requiresSelections, bool isCanceable)
		{
			NGUITools.SetActive(acceptButton.gameObject, !requiresSelections);
            
			Vector3 loc = infoBubbleLabel.transform.localPosition;
			loc.y = requiresSelections ? 0 : infoLabelOffset;
			infoBubbleLabel.transform.localPosition = loc;
            
            NGUITools.SetActive(cancelButton.gameObject, isCanceable);
            if (particlesToHideWhenBecomeActive != null)
            {
                particlesToHideWhenBecomeActive.gameObject.SetActive(false);
            }
        }
	}
}
