/*
 * Shows one share reward entry: its icon, its count and a status marker chosen from the award's
 * state, skipping any reference left unset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Hex4{
	public class ShareAwardView : MonoBehaviour {
		public int index = 0;
		public GameObject done;
		public GameObject ok;
		public GameObject no;
		public UISprite icon;
		public UILabel desc;
		public UILabel num;

		//------------ Init Award -------------
		public void Set(ShareAward award, int index = 0){
			// Awards not flagged dirty are left as shown, so a call with unchanged data does
			// nothing.
			if (award.isDirty == false) return;
			if (icon != null) icon.spriteName = award.award.icon;
			if (desc != null) {

			}
			if (num != null) num.text = award.num.ToString ();
			// Exactly one of no, done and ok is shown; any state other than No or Done shows ok.
			if (award.state == ShareAward.State.No) {
				if (no != null) no.gameObject.SetActive (true);
				if (ok != null) ok.gameObject.SetActive (false);
				if (done != null) done.gameObject.SetActive (false);
			} else if (award.state == ShareAward.State.Done) {
				if (no != null) no.gameObject.SetActive (false);
				if (ok != null) ok.gameObject.SetActive (false);
				if (done != null) done.gameObject.SetActive (true);
			} else {
				if (no != null) no.gameObject.SetActive (false);
				if (ok != null) ok.gameObject.SetActive (true);
				if (done != null) done.gameObject.SetActive (false);
			}
		}
	}
}
