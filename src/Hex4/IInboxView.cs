/*
 * Declares the inbox view. Messages are added by index with an id, header texts, type and
 * portrait. A list of strings is raised through onItemSelected, and the view offers CleanUp and an
 * onClose event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IInboxView : IWireableView
	{
		event Action<IList<string>> onItemSelected;
		event Action onClose;

		string titleText { set; }
		string acceptText { set; }
		void CleanUp();
		void AddMessage(int index, string id, string header, string subheader, string type, Sprite portrait);
	}
}
