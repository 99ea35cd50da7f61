/*
 * Creates one EditorBrush per AddBrush call under a container, and relays brush clicks as onSelect
 * and the close button as onClose.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Hex4
{
	internal class SelectBrushView : WireableView, ISelectBrushView
	{
		public GameObject brushPrefab;
		public GameObject brushContainer;

		public event Action onClose;
		public event Action<int> onSelect;

		public void AddBrush (int index, string spriteId)
		{
			var brushObject = Instantiate(brushPrefab);
			brushObject.transform.SetParent(brushContainer.transform);

			var brushRectTrans = brushObject.GetComponent<RectTransform>();

			brushObject.SetActive(true);

			var editorBrush = brushObject.GetComponent<EditorBrush>();
			editorBrush.index = index;
			editorBrush.spriteId = spriteId;	

			//this is neccessary, because the object is still not sized correctly, even after setPanent
			brushRectTrans.localScale = Vector3.one;

			// Adds the delegate that onSelect holds at this moment, so handlers that subscribe to
			// onSelect later are not reached by this brush.
			editorBrush.onClick += this.onSelect;
		}

		public void OnClose ()
		{
			onClose();
		}
	}	
}
