/*
 * Plays an intro movie clip framed by curtain animations. The clip is mc when the system language
 * code is "jp" and mc_en otherwise. Awake parks the clip at frame 1, freezes the story_1_1 curtain
 * at time 0, hides the skip button and registers a trigger 40 frames before the clip's frame
 * count. Play starts the clip and the opening curtain and reveals the skip button after 2 seconds.
 * The ending comes either from the trigger or from Skip; each plays story_1_2, raises
 * onAnimationEnd with false or true, and removes the GAF movies after 0.9 seconds.
 */
using System;
using System.Collections;
using GAF.Core;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class StoryPlayer : MonoBehaviour, IStoryPlayer
    {
        public GAFMovieClip mc;
        public GAFMovieClip mc_en;

        private GAFMovieClip currentMC;
        public Animation curtainAnimation;
        public GameObject skipBt;

        private bool isLock = false;

        public event Action<bool> onAnimationEnd;

        // Use this for initialization
        void Awake()
        {
            string curLanguage = Alsanor.Utils.Language.SystemLanguageISOCode(Application.systemLanguage);
            bool isJP = curLanguage.Equals("jp");

            if (isJP)
            {
                currentMC = mc;
            }
            else
            {
                currentMC = mc_en;
            }

            uint currFrame = currentMC.getFramesCount();
            currentMC.gotoAndStop(1);
            // For example, a 400-frame clip gets its end trigger at frame 360.
            currentMC.addTrigger(OnTrigger, currFrame - 40);

            curtainAnimation.gameObject.SetActive(true);
            // Speed 0 holds the curtain on its first frame until Play sets the speed to 1.
            curtainAnimation["story_1_1"].speed = 0;
            curtainAnimation["story_1_1"].time = 0;

            skipBt.SetActive(false);
        }

        void OnTrigger(GAFInternal.Core.GAFBaseClip bmc)
        {
            uint currFrame = currentMC.getFramesCount();
            // Removes the same trigger that fired, so the natural ending is handled once.
            currentMC.removeTrigger(OnTrigger, currFrame - 40);

            curtainAnimation["story_1_2"].speed = 1;
            curtainAnimation["story_1_2"].time = 0;
            curtainAnimation.Play("story_1_2", PlayMode.StopAll);
            StartCoroutine(DelayRemove());

            if (onAnimationEnd != null)
            {
                onAnimationEnd(false);
            }
        }

        private IEnumerator DelayRemove()
        {
            // The 0.9-second delay lets the closing curtain play before the movie objects are
            // removed.
            yield return new WaitForSeconds(0.9f);
            DestroyAllGAF();
        }

        private void OnAnimationEnd(GAFInternal.Core.IGAFMovieClip mc)
        {
            GAF.Core.GAFMovieClip aniClip = (GAF.Core.GAFMovieClip)mc;

            aniClip.on_stop_play -= OnAnimationEnd;
        }

        public void Play()
        {
            curtainAnimation["story_1_1"].speed = 1;
            curtainAnimation["story_1_1"].time = 0;
            currentMC.gotoAndPlay(1);
            curtainAnimation.Play("story_1_1", PlayMode.StopAll);

            Loom.QueueOnMainThread(() =>
            {
                skipBt.SetActive(true);
            }, 2f);
        }

        public void Stop()
        {

        }

        public void Skip()
        {
            // isLock is never reset, so Skip acts only once and repeated taps are ignored.
            if (isLock)
            {
                return;
            }

            isLock = true;

            // Removes the trigger registered at frame 320 and continues the clip from frame 320
            // while the closing curtain runs.
            currentMC.removeTrigger(OnTrigger, 320);
            currentMC.gotoAndPlay(320);

            curtainAnimation["story_1_2"].speed = 1;
            curtainAnimation["story_1_2"].time = 0;
            curtainAnimation.Play("story_1_2", PlayMode.StopAll);
            StartCoroutine(DelayRemove());
            if (onAnimationEnd != null)
            {
                onAnimationEnd(true);
            }
        }

        public void DeleteGAF(GAFMovieClip mc)
        {
            if (mc != null)
            {
                ResourcesReloadManager.RemoveAllGafMovies(mc.gameObject);
            }
        }

        /// <summary>
        /// Both language variants are removed, whichever one was playing.
        /// </summary>
        private void DestroyAllGAF()
        {
            DeleteGAF(mc);
            DeleteGAF(mc_en);
        }

        private void OnDestroy()
        {
            ResourcesReloadManager.RemoveAllGafMovies(gameObject);
        }
    }
}
