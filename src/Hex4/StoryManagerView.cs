/*
 * Starts playback automatically 0.2 seconds after Start. Each Play subscribes to the player's end
 * event, and the first end removes that subscription and forwards the skip flag to
 * onAnimationFineshed.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class StoryManagerView : WireableView, IStoryManagerView
    {
        public StoryPlayer storyPlayer;

        public event Action<bool> onAnimationFineshed;

        void Start()
        {
            StartCoroutine(DelayPlay());
        }

        private IEnumerator DelayPlay()
        {
            yield return new WaitForSeconds(0.2f);
            Play(String.Empty);
        }

        public void Play(string story)
        {
            // Removed again in OnAnimationEnd or Stop, so one playback gives one forwarded end
            // notification.
            storyPlayer.onAnimationEnd += OnAnimationEnd;
            storyPlayer.Play();
        }

        public void OnAnimationEnd(bool isSkip)
        {
            storyPlayer.onAnimationEnd -= OnAnimationEnd;
            onAnimationFineshed(isSkip);
        }


        public void Stop()
        {
            storyPlayer.onAnimationEnd -= OnAnimationEnd;
        }
    }
}
