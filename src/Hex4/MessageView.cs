/*
 * Holds one inbox row's labels, icon and portrait; the id set by Init is what onSelect reports on
 * tap.
 */
using System;
using UnityEngine;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
	public class MessageView : MonoBehaviour
	{
		// Public Properties
		public UILabel header;
		public UILabel subheader;
		public UISprite typeIcon;
		public String id {get; set;}
		public UI2DSprite portrait;
        public event Action<string> onSelect = delegate { };

        // Public Methods
        public void Init(String messageId, String headerText, String subheaderText)
		{
			id = messageId;
			header.text = headerText;
			subheader.text = subheaderText;
		}

		public void OnItemSelected()
		{
			onSelect(id);
		}
	}
}
