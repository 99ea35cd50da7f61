/*
 * A boss-level map node that, on click, turns on its Animation component, plays the selection
 * animation and turns the component off again 0.8 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using GAF;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class WorldMapBossLevelView :WorldMapLevelView_New
    {
        public int levelNum;
        public void PlayClickAnimation()
        {
            // Unity cannot start a coroutine on an inactive object, hence this check.
            if (this.gameObject.activeInHierarchy)
            {
                StartCoroutine(DelayDisableClickAnimation());
            }
        }

        IEnumerator DelayDisableClickAnimation()
        {
            clickAnimation.enabled = true;
            yield return new WaitForEndOfFrame ();
            clickAnimation.Play("node_selectedAnimation");
            yield return new WaitForSeconds(0.8f);
            clickAnimation.enabled = false;
        }
    }
}
