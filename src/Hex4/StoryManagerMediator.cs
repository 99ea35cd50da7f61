/*
 * Connects story playback to the rest of the game. PlayStorySignal forwards the story to the view.
 * When the view reports that the animation finished, the mediator records that the story was
 * played, refreshes the user, switches to the world map and saves. It also tracks a funnel step,
 * but only when the story was skipped.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using Alsanor;

namespace Alsanor.Hex4
{
    public class StoryManagerMediator : ManagedMediator<IStoryManagerView>
    {
        [Inject]
        public PlayStorySignal playStorySignal { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public RefreshUserSignal refreshUser { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IFacebookService facebook { get; set; }

        [Inject]
        public ISocial social { get; set; }

        [Inject]
        public TrackFunnelSignal trackFunnel { get; set; }

        [Inject]
        public ISocialIdentityService socialIdentityService { get; set; }

        /// <summary>
        /// View and signal subscriptions here are removed in the same pairs in TearDown.
        /// </summary>
        protected override void WireUp()
        {
            playStorySignal.AddListener(OnPlayStory);
            view.onAnimationFineshed += OnAnimationFinished;
        }

        protected override void TearDown()
        {
            playStorySignal.RemoveListener(OnPlayStory);
            view.onAnimationFineshed -= OnAnimationFinished;
        }

        public override void RefreshView()
        {
            view.Refresh();
        }

        private void OnPlayStory(string story)
        {
            view.Play(story);
        }

        private void OnAnimationFinished(bool isSkip)
        {
            // Records the fixed key "1", whichever story string was requested.
            user.storyPlayedData.Add("1");
            refreshUser.Dispatch(new ReturnValue<bool>());
            managedViewEvent.Dispatch("!ShowWorldMap");
            saveUser.Dispatch(false);
            if (isSkip)
            {
                // Funnel step 6 is tracked only for skips. A story that plays to the end sends no
                // funnel event.
                trackFunnel.Dispatch(6, TrackingFunnelId.skip_opening_movie.ToString());
            }
        }
    }
}
