/*
 * Shows gacha credit as a percentage fill with a total label and an optional delta label. A zero
 * delta sets the fill and text at once. A non-zero delta animates over about one second in a
 * coroutine when the object is active, and jumps straight to the final value when it isn't. After
 * the animation the animator's state is set to 1 and then back to 0.
 */
using UnityEngine;
using System.Collections;

namespace Alsanor.Hex4
{
    public class GachaProgressBar : MonoBehaviour
    {
        public UISprite progressBar;
        public UISprite progressBg;
        public UILabel totalLabel;
        public UILabel deltaLabel;
        public Animator progressBarAnimator;

        public void SetEnable(bool enable)
        {
            progressBar.color = enable ? Color.white : Color.gray;
            progressBg.color = enable ? Color.white : Color.gray;
        }

        /// <summary>
        /// currentValue is clamped to max first. Example: 60 of 100 with no delta gives a fill of
        /// 0.6 and "60%". StopAllCoroutines stops an earlier animation so it can't keep writing the
        /// fill. Unity cannot start coroutines on an inactive object, which is why that case sets
        /// the final value directly.
        /// </summary>
        public void RefreshProgressBar(float currentValue, float delta, float max)
        {
            if (currentValue > max)
            {
                currentValue = max;
            }
            if(delta == 0)
            {
                progressBar.fillAmount = (float)currentValue / max;
                totalLabel.text = currentValue + "%";
                if (deltaLabel != null)
                {
                    deltaLabel.gameObject.SetActive(false);
                }
            }
            else
            {
                if(gameObject.activeInHierarchy) {
                    StopAllCoroutines();
                    StartCoroutine(AnimateProgress(currentValue, delta, max));
                }else{
                    progressBar.fillAmount = Mathf.Min((float)(currentValue + delta) / max, 1);
                    totalLabel.text = Mathf.Min(currentValue + delta, max) + "%";
                }
            }
        }

        /// <summary>
        /// The delta label reads "+20%" style only for a positive delta and is blank otherwise.
        /// Example: start 90, delta 40, max 100 animates from 0.9 to 1 and ends with "100%". After
        /// a 0.3 second pause the animator stays in state 1 for 1.2 seconds.
        /// </summary>
        private IEnumerator AnimateProgress(float start, float delta, float max)
        {
            float startTime = Time.time;
            totalLabel.text = start + "%";
            if(deltaLabel != null)
            {
                deltaLabel.gameObject.SetActive(true);
                if (delta > 0)
                {
                    deltaLabel.text = "+" + delta + "%";
                }
                else
                {
                    deltaLabel.text = string.Empty;
                }
            }


            // Lerp's t grows by elapsed seconds, so the fill reaches its target after about one
            // second. The loop stops once that second has passed, and the fill is then set to the
            // target.
            float from = System.Math.Max(0, start / max);
            float to = Mathf.Min((start + delta) / max, 1f);

            while(Time.time - startTime < 1f)
            {
                progressBar.fillAmount = Mathf.Lerp(from, to , Time.time - startTime);
                yield return new WaitForEndOfFrame();
            }
            progressBar.fillAmount = to;
            if(deltaLabel != null)
            {
                deltaLabel.gameObject.SetActive(false);
            }
            totalLabel.text = Mathf.Min(start + delta, max) + "%";

            yield return new WaitForSeconds(0.3f);
            progressBarAnimator.SetInteger("state", 1);
            yield return new WaitForSeconds(1.2f);
            progressBarAnimator.SetInteger("state", 0);
        }
    }
}
