/*
 * Resolves one detonation of an item that has a board position, Exploding and Activated. It hits
 * all layers at the item's own cell. It then walks the rings of neighbour cells within the
 * explosion radius and sends a collateral hit to each cell that a blocker in the first ring does
 * not shadow. The hit cells also go to the boss-hit signal and to the delayed bomb animation. Each
 * pass uses up one charge: while charges remain, the item switches from Activated to Triggered and
 * stays armed; on the last charge it is marked for destruction.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4 {
	public class ExplodingSystem : Hex4System {

		[Inject] public IBoard board { get; set; }
		[Inject] public HitCollateralSignal hitCollateral { get; set; }
		[Inject] public HitAllLayersSignal hitAllLayers { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public IAnimationHelper animationHelper { get; set; }
		[Inject] public HitBossSignal hitBoss { get; set; }
		

		[Inject] public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }
		
		protected override int[] GetTypeIds() {
			return new int[] { CId.BoardPosition, CId.Exploding, CId.Activated };
		}

		protected override void Process(Entity item) {
			item.PreventComponent(CId.AutoMerging);			

			Exploding exploding = item.GetComponent<Exploding>(CId.Exploding);
			int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;

			hitAllLayers.Dispatch(index, exploding.destroyAllLayers);
			// One charge is used per pass, and the remaining count decides below whether the item
			// stays armed.
			exploding.amount -= 1;

			IList<IList<int>> neighbors = board.GetNeighborIndicesInRadius(index, exploding.radius);
			HashSet<int> excludedIndices = new HashSet<int>();
			List<int> hitIndices = new List<int>();
			for (int ring = 0; ring < neighbors.Count; ++ring) {
				IList<int> neighbor = neighbors[ring];
				for (int i = 0; i < neighbor.Count; ++i) {
					int neighborIndex = neighbor[i];
					Entity affectedItem = board.GetItemAt(LayerId.Items, neighborIndex);
					// Only a blocker in the first ring casts a shadow. The three cells behind it
					// are excluded: straight on, and one direction to either side. The rings are
					// walked outward, so these exclusions exist before the outer cells are
					// checked. The blocker's own cell is not added to the exclusions.
					if (affectedItem.HasComponent(CId.BlockShootingAndExplosions) && ring == 0) {
						int direction = board.GetDirection(index, neighborIndex);
						// Adding 6 keeps the result non-negative, so direction 0 gives 5 instead
						// of -1. For example, a blocker in direction 0 excludes its neighbours in
						// directions 0, 5 and 1.
						int anticlockWise = (direction - 1 + 6) % 6;
						int clockWise = (direction + 1) % 6;
						excludedIndices.Add(board.GetNeighborIndex(neighborIndex, direction));
						excludedIndices.Add(board.GetNeighborIndex(neighborIndex, anticlockWise));
						excludedIndices.Add(board.GetNeighborIndex(neighborIndex, clockWise));
					}
					if (!excludedIndices.Contains(neighborIndex)) {
						hitCollateral.Dispatch(neighborIndex, exploding.destroyAllLayers);
						hitIndices.Add(neighborIndex);
					}
				}
			}

			passiveSkillDataPerRound_Game.UpdateBombFlag();
			// The boss gets only the cells that were actually hit, with their count, so shadowed
			// cells never reach it.
			hitBoss.Dispatch(hitIndices, hitIndices.Count, true);

			// The delay stays 0 when there is no base delay. The same value offsets the animation,
			// both events and the sound.
			float delay = 0f;
			if (item.HasComponent(CId.ItemEventsBaseDelay)) {
				delay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
			}			

			animationHelper.AddDelayedAnimation(index, hitIndices, settings.bombAnimationDelay, delay);

			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event itemEvent = new ItemEvents.Event { id = ItemEventId.Activated };
			itemEvent.delay = delay;
			itemEvents.events.Add(itemEvent);

			// Example: amount 2 before this pass is now 1, so the item stays. Triggered goes in at
			// index 0 so it comes before Activated. Swapping Activated for Triggered stops this
			// system from matching the item until it is activated again.
			if (exploding.amount > 0) {
				ItemEvents.Event triggeredEvent = new ItemEvents.Event { id = ItemEventId.Triggered };
				triggeredEvent.delay = delay;
				itemEvents.events.Insert(0, triggeredEvent);
				item.RemoveComponent(CId.Activated);
				item.AddComponent(CId.Triggered);
				item.RemoveComponent(CId.Damage);
				if (item.HasComponent(CId.Companion_Skill_Add)) {
					passiveSkillDataPerRound_Game.UpdateCompanionFlag();
				}
			} else {
				// On the last charge, removing Exploding stops further detonations. Setting
				// destroy on Damage makes damage resolution set hitpoints straight to zero.
				item.RemoveComponent(CId.Exploding);
				Damage damage = item.EnsureComponent<Damage>(CId.Damage);
				damage.destroy = true;
				if (item.HasComponent(CId.Companion_Skill_Add)) {
					passiveSkillDataPerRound_Game.UpdateCompanionFlag();
					item.RemoveComponent(CId.Companion_Skill_Add);
				}
			}

			PlaySound playSound = item.AddComponent<PlaySound>(CId.PlaySound);
			// Radius 0 or 1 plays the activation sound; larger radii play the other bomb clip.
			playSound.audioId = exploding.radius <= 1 ? AudioId.BombActivation : AudioId.BombSpawned;
			playSound.delay = delay;
		}
	}
}
