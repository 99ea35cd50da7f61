/*
 * Button with an on/off state shown by swapping its ON and OFF child objects; each click flips the
 * state.
 */
using UnityEngine;

namespace Alsanor.Hex4 {
	public class ToggleSetButton : UIButton {
		#region Unity Public

		public GameObject on;
		public GameObject off;

		#endregion

		#region Unity Method

		void Awake() {
			// Replaces any inspector-assigned on and off with the children named ON and OFF; if
			// either child is missing, Awake throws on .gameObject.
			on = transform.FindChild("ON").gameObject;
			off = transform.FindChild("OFF").gameObject;
		}

		#endregion

		#region-----API-----
		private bool _isToggle = false;

		public bool isToggle {
			get { return _isToggle; }
			set {
				_isToggle = value;
				on.SetActive(value);
				off.SetActive(!value);
			}
		}

		public void Toggle() {
			isToggle = true;
		}

		public void Untoggle() {
			isToggle = false;
		}
		#endregion
		#region Override

		protected override void OnClick() {
			// Base click handling runs before the state flips.
			base.OnClick();
			isToggle = !isToggle;
		}
		#endregion
	}
}
