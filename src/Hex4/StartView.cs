/*
 * Plays a square reveal and close transition by resizing maskPanel's clip rect. StartAnim picks
 * which node to show and then restarts FadeIn, which grows the rect from 1 to 4000 by 100 per
 * fixed update and raises onFadeInDone. OnDelete starts FadeOut, which waits 0.6 seconds, shrinks
 * the rect by 110 per step back to 1 and raises onFadeOutDone. StopAllCoroutines before each start
 * means a fade-in and a fade-out never run at the same time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class StartView : WireableView, IStartView
    {
        public GameObject[] nodes;
        public UIPanel maskPanel;
        public GameObject defaultNode;

        /// <summary>
        /// Pixels added or removed per fixed update during the fades.
        /// </summary>
        private int step = 100;
        private int stepOut = 110;
        private int targetSize = 1;
        private int currSize = 1;

        public Action onFadeInDone { get; set; }
        public Action onFadeOutDone { get; set; }

        public void Start()
        {
            maskPanel.SetRect(0, 0, 1, 1);
        }

        public void StartAnim(int maxLevel)
        {
            maskPanel.SetRect(0, 0, 1, 1);
            if (maxLevel < 3)
            {
                ShowDefaultNode();
            }
            else
            {
                RandomShow();
            }
            StopAllCoroutines();
            StartCoroutine(FadeIn());
        }

        private void ShowDefaultNode()
        {
            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i].SetActive(false);
            }

            defaultNode.SetActive(true);
        }

        public void OnDelete()
        {
            StopAllCoroutines();
            // A coroutine cannot start on an inactive object, so when the view is inactive no
            // fade-out runs and onFadeOutDone is never raised.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(FadeOut());
            }
        }

        private IEnumerator FadeIn()
        {
            targetSize = 4000;
            currSize = 1;
            while (targetSize > currSize)
            {
                // Mathf.Min clamps the final step: 3901 + 100 becomes 4000, which ends the loop
                // after 40 steps.
                currSize = Mathf.Min(targetSize, currSize + step);
                maskPanel.SetRect(0, 0, currSize, currSize);
                yield return new WaitForFixedUpdate();
            }

            if (onFadeInDone != null)
            {
                onFadeInDone();
            }
        }

        private IEnumerator FadeOut()
        {
            yield return new WaitForSeconds(0.6f);
            targetSize = 1;
            currSize = 4000;
            while (targetSize < currSize)
            {
                // Mathf.Max clamps the final step: 4000 − 36×110 = 40, and the next step would
                // reach −70, so it becomes 1 and the loop ends after 37 steps.
                currSize = Mathf.Max(targetSize, currSize - stepOut);
                maskPanel.SetRect(0, 0, currSize, currSize);
                yield return new WaitForFixedUpdate();
            }

            if (onFadeOutDone != null)
            {
                onFadeOutDone();
            }
        }

        private void RandomShow()
        {
            if (nodes == null || nodes.Length == 0)
            {
                return;
            }

            // The integer Random.Range excludes its maximum, so each index from 0 to Length−1 can
            // be chosen.
            int random = UnityEngine.Random.Range(0, nodes.Length);
            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i].SetActive(i == random);
            }
        }
    }
}
