/*
 * Lays out highscore items in a horizontal row inside a scroll view and passes their clicks on.
 * The mediator calls Clear, then AddScore once per player in rank order, then SetContentAvailable.
 * AddScore places each item from the centred index and the total count, so the same pair must be
 * passed for every item of one list.
 */
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	// Should only handle display stuff, offsets etc
	public class HighscoreView : MediatableView, IHighscoreView
	{
		// Set by prefab
		public UILabel title;
		public Hex4ScrollView scrollView;
		public UILabel buttonLabel;
		public UIWidget itemPrefab;
		public UIWidget button;
		public UIWidget noContentAvailable;
		public UISprite energySprite;
		public UISprite livesSprite;

		public event System.Action onSendToAll;

		private const float SCROLLVIEW_MARGIN = 30.0f;
		private const float SCROLLVIEW_OFFSET = 8.0f;
		private const float OFFSET_Y = 10.0f;

		private float _itemOffsetX;
		private List<HighscoreItemView> _items = new List<HighscoreItemView> ();

		public string thousandsSeparator { private get; set; }

		public string titleText {
			set { this.title.text = value; }
		}

		public string buttonText {
			set { this.buttonLabel.text = value; }
		}

		public event System.Action<string> onItemClicked;

		protected override void Awake ()
		{
			// Save x-offset for later snapping
			var panel = this.scrollView.GetComponent<UIPanel> ();
			if (panel != null) {
				// Half the panel width minus the margin. A 460 wide panel gives 200, the distance
				// AddScore keeps from the panel edges. The value stays 0 when the scroll view has
				// no UIPanel.
				this._itemOffsetX = panel.width / 2.0f - SCROLLVIEW_MARGIN;
			}
		}

		public void Clear ()
		{
			for (int i = 0; i < this._items.Count; i++) {
				var item = this._items [i];
				NGUITools.Destroy (item.gameObject);
			}
			this._items.Clear ();
			// also reset scrollview stuff
			this.scrollView.transform.localPosition = new UnityEngine.Vector3 (0, this.scrollView.transform.localPosition.y, this.scrollView.transform.localPosition.z);
			this.scrollView.GetComponent<UIPanel> ().clipOffset = new UnityEngine.Vector2 (0, 0);
		}

		public void AddScore (HighscoreItemData itemData, int centerOnIndex, int count)
		{
			var go = NGUITools.AddChild (scrollView.gameObject, itemPrefab.gameObject);
			var item = go.GetComponent<HighscoreItemView> ();
			var drag = item.GetComponent<UIDragScrollView> ();
			drag.scrollView = this.scrollView;
			item.Init (itemData, this.thousandsSeparator);
			
			if (itemData.sendType != HighscoreItemData.FacebookSendType.None && itemData.sendAvailable) {
				// Only items that can send get the click handler, and HighscoreItemView also
				// ignores a second click itself.
				item.onClick += OnItemClicked;
			}
			
			var widget = item.GetComponent<UIWidget> ();
			// The offset tries to bring centerOnIndex to the origin, clamped so the row leaves no
			// empty space at either end. With width 100, _itemOffsetX 200 and count 10, centring
			// index 5 gives -500, which lies between the bounds -750 and -150, so index 5 lands at
			// x 8. Centring index 0 gives 0, which is clamped to -150, so index 0 lands at x -142.
			float offset = -centerOnIndex * widget.width;
			offset = UnityEngine.Mathf.Max (offset, -count * widget.width + this._itemOffsetX + widget.width / 2.0f);
			offset = UnityEngine.Mathf.Min (offset, -this._itemOffsetX + widget.width / 2.0f);
			var xPos = widget.width * itemData.index + offset + SCROLLVIEW_OFFSET;
			item.transform.localPosition = new UnityEngine.Vector3 (xPos, OFFSET_Y, 0);
			this._items.Add (item);
		}

		//Use to switch between normal highscore view and randn "no content available" screen
		public void SetContentAvailable (bool isContentAvailable, bool useEnergy, bool showSendToAllButton)
		{
			NGUITools.SetActive (scrollView.gameObject, isContentAvailable);
			NGUITools.SetActive (button.gameObject, showSendToAllButton);
			
			NGUITools.SetActive (noContentAvailable.gameObject, !isContentAvailable);
			// The energy or lives icon shows only when there is content, and which one shows
			// follows the energy setting.
			NGUITools.SetActive (energySprite.gameObject, isContentAvailable ? useEnergy : false);
			NGUITools.SetActive (livesSprite.gameObject, isContentAvailable ? !useEnergy : false);
		}

		public void OnSendToAll ()
		{
			if (this.onSendToAll != null) {
				this.onSendToAll ();
			}
		}

		public void OnItemClicked (string id)
		{
			if (this.onItemClicked != null) {
				this.onItemClicked (id);
			}
		}
	}
}
