using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The screen-wide input lock of the NGUI root: while locked, the mask object (a collider
	/// over the whole screen) is active and takes every tap. The last NGUIMask awoken is
	/// CurrentInstance; there is none until the UI scene has one.
	/// </summary>
	public class NGUIMask : MonoBehaviour
	{
		public static NGUIMask CurrentInstance { get; private set; }

		public GameObject mask;

		private bool _locked;

		public bool isLocked
		{
			get { return _locked; }
		}

		private void Awake()
		{
			CurrentInstance = this;
			SetMaskActive(false);
		}

		private void OnDestroy()
		{
			if (CurrentInstance == this)
			{
				CurrentInstance = null;
			}
		}

		/// <summary>
		/// Locks all input for duration seconds. Returns false while already locked, so a second
		/// tap inside the lock is dropped.
		/// </summary>
		public bool LockUI(float duration)
		{
			if (_locked)
			{
				return false;
			}
			_locked = true;
			SetMaskActive(true);
			Invoke("UnlockUI", duration);
			return true;
		}

		public void UnlockUI()
		{
			CancelInvoke("UnlockUI");
			_locked = false;
			SetMaskActive(false);
		}

		private void SetMaskActive(bool active)
		{
			if (mask != null)
			{
				mask.SetActive(active);
			}
		}
	}
}
