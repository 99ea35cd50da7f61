/*
 * Completes the tile clear boost on the single selected index. An activatable item is activated, a
 * boss item takes skill-based damage, and anything else has all its layers hit. The command then
 * queues a hand projectile on the boost item and a clamp event on the target item, shows the
 * companion and plays the boost sound.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    public class AcceptTileClearBoost : AcceptBoost
    {
        [Inject]
        public HitAllLayersSignal hitAllLayers { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public ShowCompanionCharacterSignal showCompanionAtPositionSignal { get; set; }

        [Inject]
        public SetCompanionCharacterStateSignal setCompanionCharacterStateSignal { get; set; }

        [Inject]
        public HitBossSignal hitBoss { get; set; }

        [Inject]
        public ISkillDic skillDic { get; set; }

        protected override BoostType boostType { get { return BoostType.TileClear; } }

        protected override bool ProcessBoost()
        {
            int index = boost.GetSelectionAt(0);
            var item = board.GetItemAt(LayerId.Items, index);
			// Only one branch runs, so an activatable item is activated rather than hit, and a
			// boss cell receives boss damage instead of a layer hit.
			if (item.HasComponent(CId.Activatable))
			{
				item.EnsureComponent<Activated>(CId.Activated);
			}
			else if (item.HasComponent(CId.HittableBoss)){
				ISkill skill = skillDic.getSkillByID(101);
                int damage = skill.bossDamage;
				hitBoss.Dispatch(new int[]{index}, damage, true);
            }
			else
			{
				hitAllLayers.Dispatch(index, false);
			}

            // The hand projectile appears after 0.5 seconds and the clamp on the target after 1.0
            // second, half a second later.
            Vector3 targetPos = board.GetScreenPos(index);
            ItemEvents itemEvents = boost.item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event itemEvent = new ItemEvents.Event()
            {
                id = ItemEventId.Appear,
                delay = 0.5f
            };
            itemEvent.options.Add("targetPosition", targetPos);
            itemEvent.options.Add("type", ProjectileType.Hand);
            itemEvents.events.Add(itemEvent);

            // The clamp event is attached to the target item whichever branch above ran.
            itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            itemEvent = new ItemEvents.Event()
            {
                id = ItemEventId.Clamp,
                delay = 1.0f
            };
            itemEvents.events.Add(itemEvent);

            showCompanionAtPositionSignal.Dispatch(CharacterPosition.middle, 0.0f, null);
            setCompanionCharacterStateSignal.Dispatch(CharacterState.boost_launch, true);
            audioService.Play(AudioId.BoostSlappyHand, true);
            return true;
        }
    }
}
