/*
 * Draws a scrollable list of inbox rows cloned from a template row and reports which row ids the
 * player picked. The mediator sets texts, clears rows and adds them one at a time; tapping a row
 * reports that single id, while the accept button reports every displayed id. Label texts are only
 * stored by their setters and reach the labels when Refresh runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
    public class InboxView : WireableView, IInboxView
    {
        private const int SPACING = 16;

        public MessageView message;
		public UIScrollView scrollContainer;
    	public UILabel titleLabel;
    	public UILabel acceptLabel;
		public UIButton acceptButton;

        private List<MessageView> displayedItems = new List<MessageView>();

		// Public Getters & Setters
        public event Action<IList<string>> onItemSelected = delegate { };
        public event Action onClose = delegate { };
        public string acceptText { private get; set; }
        public string titleText { private get; set; }

        // Public Methods
		public override void Refresh()
		{
			acceptLabel.text = acceptText;
			titleLabel.text = titleText;
			scrollContainer.ResetPosition();
		}

		/// <summary>
		/// Clones the template under the scroll container and hooks the clone's drag handler and
		/// select event; if no portrait is given the clone keeps the template's portrait.
		/// </summary>
		public void AddMessage(int index, string id, string header, string subheader, string type, Sprite portrait)
		{
			GameObject clone = NGUITools.AddChild(scrollContainer.gameObject, message.gameObject);
			UIDragScrollView scrollView = clone.GetComponent<UIDragScrollView>();
			scrollView.scrollView = scrollContainer;
			MessageView messageView = clone.GetComponent<MessageView>();
			messageView.onSelect += OnListItemSelected;
			messageView.typeIcon.spriteName = "message/message_"+ type;
			if (portrait != null)
			{
			    messageView.portrait.sprite2D = portrait;
			}
			messageView.Init(id, header, subheader);

			UISprite sprite = clone.GetComponent<UISprite>();
			// Rows are stacked downward by index; with a row height of 100, index 2 sits at y = -2
			// × (100 + 16) = -232.
			sprite.transform.localPosition = new Vector3(0, -index * (sprite.height + SPACING),0);
			displayedItems.Add(messageView);

			scrollContainer.ResetPosition();
		}

        public void CleanUp()
        {
            foreach (var item in displayedItems)
            {
                Destroy(item.gameObject);
            }
            displayedItems.Clear();
        }

		/// <summary>
		/// Keeps the accept button disabled while the list is empty.
		/// </summary>
		void Update()
		{
			acceptButton.isEnabled = displayedItems.Count > 0;
		}

        public void OnClose()
        {
            onClose();
        }

        private void OnListItemSelected(string messageId)
        {
            List<string> selected = new List<string>();
            selected.Add(messageId);
            OnItemSelected(selected);
        }

        /// <summary>
        /// Sends the ids of every displayed row in display order, so one accept answers all
        /// requests.
        /// </summary>
        public void OnAccept()
        {
            List<string> selected = new List<string>();
            foreach (var item in displayedItems)
            {
                selected.Add(item.id);
            }
            OnItemSelected(selected);
        }

        private void OnItemSelected(IList<string> selected)
        {
            onItemSelected(selected);  
        }
    }
}
