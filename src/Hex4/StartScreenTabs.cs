/*
 * Two NGUI toggles act as mutually exclusive tabs: the left one shows the prefill content and the
 * right one shows the Facebook container. When a toggle turns on, its handler disables that
 * toggle's own collider so it cannot be clicked off, re-enables the other toggle's collider and
 * switches the other toggle off. OnToggleChanged then swaps the content based on leftToggle alone.
 * The change handlers are registered only while the component is enabled, and the title texts are
 * copied into the labels only in OnEnable.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class StartScreenTabs : MonoBehaviour
    {
        public UIToggle leftToggle;
        public UIToggle rightToggle;
        public UILabel prechargeLabelActive;
        public UILabel prechargeLabelInactive;
        public UILabel highscoreLabelActive;
        public UILabel highscoreLabelInactive;
        public UIWidget tabBackground;

        public FacebookContainerView fbContainer;
        public CompanionPrefillView prefillContent;

        /// <summary>
        /// Write-only and read only in OnEnable, so setting it while the component is enabled does
        /// not change the labels until the next enable.
        /// </summary>
        public string prechargeTitleText { private get; set; }

        public string highscoreTitleText { private get; set; }

        private void OnDisable()
        {
            EventDelegate.Remove(leftToggle.onChange, OnLeftToggle);
            EventDelegate.Remove(rightToggle.onChange, OnRightToggle);
        }

        private void OnEnable()
        {
            prechargeLabelActive.text = prechargeLabelInactive.text = prechargeTitleText;
            highscoreLabelActive.text = highscoreLabelInactive.text = highscoreTitleText;

            EventDelegate.Add(leftToggle.onChange, OnLeftToggle);
            EventDelegate.Add(rightToggle.onChange, OnRightToggle);
            // Syncs the visible content with whatever toggle state existed before the handlers
            // were registered.
            OnToggleChanged();
        }

        private void OnToggleChanged()
        {
            // Only leftToggle is consulted, so if both toggles are off the Facebook container is
            // shown.
            if (leftToggle.value)
            {
                NGUITools.SetActive(fbContainer.gameObject, false);
                NGUITools.SetActive(prefillContent.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(fbContainer.gameObject, true);
                NGUITools.SetActive(prefillContent.gameObject, false);
            }
        }

        private void OnLeftToggle()
        {
            if (leftToggle.value)
            {
                leftToggle.GetComponent<Collider>().enabled = false;
                rightToggle.GetComponent<Collider>().enabled = true;
                // Switching the right toggle off can trigger OnRightToggle through onChange. With
                // its value false, that handler only recomputes the content.
                rightToggle.value = false;
            }

            OnToggleChanged();
        }

        private void OnRightToggle()
        {
            if (rightToggle.value)
            {
                rightToggle.GetComponent<Collider>().enabled = false;
                leftToggle.GetComponent<Collider>().enabled = true;
                leftToggle.value = false;
            }

            OnToggleChanged();
        }

        /// <summary>
        /// Hiding the tabs also gives the background the taller height, so the content can use the
        /// space the toggles occupied.
        /// </summary>
        public void SetRechargeTabVisibility(bool visible)
        {
            NGUITools.SetActive(leftToggle.gameObject, visible);
            NGUITools.SetActive(rightToggle.gameObject, visible);

            if (visible)
            {
                tabBackground.height = 538; // hard coded sprite size from atlas - reset possibly modified widget to orginal size
            }
            else
            {
                tabBackground.height = 630;
            }
        }

        public void SetHighscoreTabActive()
        {
            // Sets the values and calls the handler directly, so the colliders and content update
            // even while the component is disabled and the onChange handlers are not registered.
            rightToggle.value = true;
            leftToggle.value = false;
            OnRightToggle();
        }

        public void SetRechargeTabActive()
        {
            rightToggle.value = false;
            leftToggle.value = true;
            OnLeftToggle();
        }
    }
}
