/*
 * Adds one unit of charge to the companion for each entity carrying both Charging and Charge, then
 * strips both markers so each is consumed once.
 */
using Entitas;
using UnityEngine;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class ChargingCompanionSystem : Hex4System
    {
        [Inject]
        public IObjectives objectives { get; set; }

        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public SetCompanionCharacterAnimationSignal setCompanionCharacterAnimation { get; set; }

        protected override int[] GetTypeIds()
        {
            return new[] { CId.Charging, CId.Charge };
        }

        protected override void Process(Entity item)
        {
            var previousState = companion.state;
            companion.Charge(1f);

            // Comparing with the state captured before charging makes the sound and animation fire
            // only on the move into Ready, not on extra charge while already Ready; the animation
            // is skipped while the current state is "aseru".
            if (companion.state == CompanionState.Ready && previousState != CompanionState.Ready)
            {
                if (companion.currentState != "aseru") setCompanionCharacterAnimation.Dispatch("skill", true);
                audioService.Play(AudioId.CompanionCharged, true);
            }

            item.RemoveComponent(CId.Charge);
            item.RemoveComponent(CId.Charging);
        }
    }
}
