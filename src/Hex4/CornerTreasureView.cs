/*
 * Shows a corner-treasure notice: SetInfo fills the description, the title and a texture loaded
 * from Resources. CloseClicked locks the UI and then raises onClose.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class CornerTreasureView : WireableView, ICornerTreasureView
    {
		public UITexture noticeTexture;
		public UILabel detail;
		public UILabel titleLabel;
		public event Action onClose;
        private void Start()
        {
        }

		public void CloseClicked()
		{
            // A click during an active lock is ignored, and so is a click with no onClose
            // subscriber.
            if (!LockUI(0.5f))
                return;

			if (onClose != null)
			{
				StartCoroutine (DelayInvoke (onClose, 0));
			}
		}

		public override void Refresh()
		{

		}

		public void SetInfo (string desc, string title, string pic)
		{
			detail.text = desc;
			titleLabel.text = title;
			// The texture path is "Materials/corner/" plus pic. A name with no matching resource
			// leaves mainTexture as whatever Resources.Load returns.
			noticeTexture.mainTexture = Resources.Load<Texture>("Materials/corner/" + pic);

		}


	}
}
