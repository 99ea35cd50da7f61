/*
 * Fades the banner panel in frame by frame, starts the Spine "yeah" skeleton halfway through the
 * fade, and raises onContinue half a second after that skeleton's animation ends.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;
using System;
namespace Alsanor.Hex4
{
    public class WonBannerView : WireableView, IWonBannerView
    {
        public event System.Action onContinue;

        public SkeletonAnimation yeah_ske;
        public UIPanel viewPanel;

        float alphaStep = 0.025f;
        public string titleText { private get; set; }

        public override void Refresh()
        {
            viewPanel.alpha = 0f;
            StartCoroutine(ShowPanel());
        }

        IEnumerator ShowPanel()
        {
            yield return new WaitForSeconds(0.4f);
            // At 0.025 per frame it takes about 20 frames to reach 0.5, where the skeleton starts,
            // and about 20 more to reach full alpha.
            while (this.viewPanel.alpha < 0.5f)
            {
                this.viewPanel.alpha += alphaStep;
                yield return new WaitForEndOfFrame();
            }
            this.yeah_ske.gameObject.SetActive(true);
            // The handler is removed in itself and in Remove, so it runs once per showing.
            yeah_ske.state.End += OnHandleLastHarrah;
            while (this.viewPanel.alpha < 0.999f)
            {
                this.viewPanel.alpha += alphaStep;
                yield return new WaitForEndOfFrame();
            }
            // Alpha snaps to exactly 1, since the float steps can stop just under it.
            viewPanel.alpha = 1.0f;
        }

        public override void Remove()
        {
            this.yeah_ske.gameObject.SetActive(false);
            yeah_ske.state.End -= OnHandleLastHarrah;
            this.viewPanel.alpha = 0;
        }

        void OnHandleLastHarrah(Spine.AnimationState state, int trackIndex)
        {
            this.yeah_ske.gameObject.SetActive(false);
            yeah_ske.state.End -= OnHandleLastHarrah;
            StartCoroutine(DelayInvoke(this.FlyBarnnerEnd, 0.5f));
        }

        public void FlyBarnnerEnd()
        {
            // The mediator subscribes to this event in WireUp.
            this.onContinue();
        }
    }
}
