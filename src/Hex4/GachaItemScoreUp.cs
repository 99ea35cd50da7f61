using System.Collections;
using UnityEngine;

namespace Alsanor.Hex4
{
    /// <summary>
    /// One level panel of the gacha score-up screen (normal score, skill score, charge speed): it
    /// shows a level and counts it up one step at a time.
    /// </summary>
    public class GachaItemScoreUp : MonoBehaviour
    {
        public UILabel levelLabel;
        /// <summary>Shown once the count-up has finished.</summary>
        public GameObject levelUpMark;
        public float stepDelay = 0.2f;

        public int level { get; private set; }

        /// <summary>
        /// Shows the level at once, without the level-up mark.
        /// </summary>
        public void Reset(int level)
        {
            this.level = level;
            ShowLevel();
            if (levelUpMark != null)
            {
                levelUpMark.SetActive(false);
            }
        }

        /// <summary>
        /// Counts the shown level from start up to end, one step every stepDelay seconds.
        /// </summary>
        public IEnumerator AnimatorScoreUp(int start, int end)
        {
            Reset(start);
            while (level < end)
            {
                yield return new WaitForSeconds(stepDelay);
                level++;
                ShowLevel();
            }
        }

        public void LevelUpOver()
        {
            if (levelUpMark != null)
            {
                levelUpMark.SetActive(true);
            }
        }

        private void ShowLevel()
        {
            if (levelLabel != null)
            {
                levelLabel.text = level.ToString();
            }
        }
    }
}
