/*
 * Switches the companion's face parts by state: 0 hides all three, 1 shows only mouth1, 2 shows
 * only mouth2, and any other value, negatives included, shows mouth2 with closed eyes.
 */
using UnityEngine;
namespace Alsanor.Hex4
{
    public class VictoryCompanionView : MonoBehaviour
    {
        public GameObject mouth1;
		public GameObject mouth2;
        public GameObject eyesClosed;

        public void SetState(int index)
        {
			// Each case sets all three objects, so a state change never leaves a part from the
			// previous state visible.
			switch(index) {
				case 0:
					NGUITools.SetActive(mouth1, false);
					NGUITools.SetActive(mouth2, false);
					NGUITools.SetActive(eyesClosed, false);					
				break;
				case 1:
					NGUITools.SetActive(mouth1, true);
					NGUITools.SetActive(mouth2, false);
					NGUITools.SetActive(eyesClosed, false);					
				break;
				case 2:
					NGUITools.SetActive(mouth1, false);
					NGUITools.SetActive(mouth2, true);
					NGUITools.SetActive(eyesClosed, false);					
				break;
				default:
					NGUITools.SetActive(mouth1, false);
					NGUITools.SetActive(mouth2, true);
					NGUITools.SetActive(eyesClosed, true);					
				break;
			}
        }
    }
}
