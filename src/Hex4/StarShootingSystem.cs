/*
 * Fires a star-shaped shot. Lines through the item's cell in directions 0, 1 and 2 and their
 * opposites are collected into one list. That list is hit through the shared Shoot logic and
 * animated from the base delay. An Activated event and a sound use the same delay.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4 {
	public class StarShootingSystem : ShootingSystem {
		
		[Inject] public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }

		protected override int[] GetTypeIds() {
			return new int[] {
				CId.BoardPosition,
				CId.StarShooting,
				CId.Activated
			};
		}

		protected override void Process(Entity item) {
			// StarShooting is removed up front, so each item fires only once.
			item.RemoveComponent(CId.StarShooting);
			
			int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;

			List<int> indices = new List<int>();

			// Directions 0 to 2 plus their opposites cover all six lines, and the start cell
			// appears only once in the list.
			for (int i = 0; i < 3; ++i) {
				CollectIndices(index, i, indices);
			}
			
			float delay = 0f;
			if (item.HasComponent(CId.ItemEventsBaseDelay)) {
				delay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
			}

			Shoot(index, indices);

			animationHelper.AddDelayedAnimation(index, indices, settings.bulletAnimationDelay, delay);

			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

			ItemEvents.Event itemEvent = new ItemEvents.Event { id = ItemEventId.Activated };
			itemEvent.options["directions"] = new[] {
				BoardNeighbors.NORTH_WEST,
				BoardNeighbors.NORTH,
				BoardNeighbors.NORTH_EAST
			};
			itemEvent.delay = delay;
			itemEvents.events.Add(itemEvent);

			PlaySound playSound = item.AddComponent<PlaySound>(CId.PlaySound);
			playSound.audioId = AudioId.Bulletstar;
			playSound.delay = delay;

			// The companion flag is updated, and Companion_Skill_Add is then used up for this
			// item.
			if (item.HasComponent(CId.Companion_Skill_Add)) {
				passiveSkillDataPerRound_Game.UpdateCompanionFlag();
				item.RemoveComponent(CId.Companion_Skill_Add);
			}
		}
	}
}
