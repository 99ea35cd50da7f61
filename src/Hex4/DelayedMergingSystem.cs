/*
 * Plays out a timed series of merge steps on one entity: elapsed time builds up from the ticker
 * delta, and each step whose time has been reached is applied in order by re-initialising the item
 * to that step's type at its board position. The component is removed once no step remains.
 */
using strange.extensions.injector.api;
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
    class DelayedMergingSystem : Hex4System
    {
        [Inject]
        public ITimeTicker timeTicker { get; set; }

        [Inject]
		public InitItemSignal initItem { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

        protected override int[] GetTypeIds()
        {
            return new int[] { CId.DelayedMerging };
        }

        protected override void Process(Entitas.Entity item)
        {
            var mergeData = item.GetComponent<DelayedMerging>(CId.DelayedMerging);
            var currentStep = mergeData.currentStep;
            mergeData.currentTime += timeTicker.delta;

            // One call can apply several steps when a large delta passes more than one step time.
            while (currentStep != null)
            {
                if (mergeData.currentTime >= currentStep.time)
                {
                    // The move path and the companion marker are captured before re-initialising
                    // and added back afterwards.
                    var itemBoardPos = item.GetComponent<BoardPosition>(CId.BoardPosition);
                    var itemMovePath = item.GetComponent<MovePath>(CId.MovePath);
					var isFromCompanionSkill = false;
					if(item.HasComponent(CId.Companion_Skill_Add))
					{
						isFromCompanionSkill = true;
					}
                    initItem.Dispatch(item, currentStep.typeId, itemBoardPos.index, new InitItemOptionsVO { initFromLevelData = false });
                    item.AddComponent(CId.MovePath, itemMovePath);
					if(isFromCompanionSkill)
					{
						isFromCompanionSkill = false;
						item.AddComponent(CId.Companion_Skill_Add);
					}

                    var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
                    var itemEvent = new ItemEvents.Event
                    {
                        id = ItemEventId.Appear
                    };
                    itemEvents.events.Add(itemEvent);
                    // Type "o" marks the item for recycling instead of playing the merge sound.
                    if (currentStep.typeId == "o")
					{
						item.AddComponent(CId.Recycle);
					}
					else
					{
						audioService.Play(AudioId.MergeSupergems, true);
					}

                    currentStep = mergeData.AdvanceToNextStep();
                }
                else
                {
                    break;
                }
            }

            if (currentStep == null)
            {
                item.RemoveComponent(CId.DelayedMerging);
            }
        }
    }
}
