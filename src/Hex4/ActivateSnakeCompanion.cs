/*
 * Sends a snake companion through a chain of adjacent eatable items, starting at the activated
 * cell. For up to snakeMaxSteps steps, Execute picks a random eatable, non-destroy-stopping
 * neighbor, records a timed move step and eats it; the walk stops early when no neighbor
 * qualifies. EatItem strips Eatable from each eaten item, so the walk cannot return to a cell. A
 * new snake entity then carries the whole path in one Activated event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Utils;
using UnityEngine;

using Entitas;

namespace Alsanor.Hex4
{
	public class ActivateSnakeCompanion : ActivateCompanion
	{
		[Inject]
		public IEntityCache entityCache { set; get; }

		[Inject]
		public InitItemSignal initItem { set; get; }

		[Inject]
		public ISettings settings{ set; get; }

		[Inject]
		public HitItemSignal hitItem { set; get; }

		public override void Execute ()
		{
			// A non-eatable start cell ends the command, before ActivatedCompanion is ever called.
			if (!board.GetItemAt (LayerId.Items, this.activatedIndex).HasComponent (CId.Eatable)) {
				return;
			}

			this.skillType = CompanionTypeId.Snake;

			int currentIndex = this.activatedIndex;
			var path = new List<MoveStep> ();
			int steps = settings.snakeMaxSteps;

			EatItem (currentIndex, 0f);

			path.Add (new MoveStep {
				targetPosition = board.GetScreenPos (currentIndex),
				targetTime = 0f,direction = BoardNeighbors.NONE
			});

			for (int i = 0; i < steps; i++) {
				// assemble candidates
				List<int> candidates = new List<int>(board.GetNeighborIndices(currentIndex));
				// Walking backwards lets RemoveAt drop candidates without skipping the entry that
				// follows.
				for (int j = candidates.Count-1; j >= 0; j--) {
					Entity item = board.GetItemAt(LayerId.Items, candidates[j]);
					if (!item.HasComponent(CId.Eatable) || item.HasComponent(CId.DestroyStopping))
						candidates.RemoveAt(j);
				}


				if (candidates.Count == 0)
					break;
				
				// pick candidate
				int candidateIndex = SeededRandom.NextInt(candidates.Count);
				int targetIndex = candidates[candidateIndex];

				// determine position
				Vector2 position = board.GetScreenPos(targetIndex);
				// Example: a step delay of 0.2 gives arrival times 0.2, 0.4, 0.6 and so on. Each
				// time is also passed to EatItem, so every cell's delay matches the snake's
				// arrival.
				float targetTime = (i + 1) * settings.snakeStepDelay;
				int direction = board.GetDirection(currentIndex, targetIndex);
                path.Add (new MoveStep (){targetPosition = position,targetTime = targetTime, direction = direction });

				currentIndex = targetIndex;
				EatItem (currentIndex, targetTime);
			}

			CreateSnakeItem (this.activatedIndex, path);

			ActivatedCompanion();

			this.EnterHandleItemsPhase();
		}

		/// <summary>
		/// Creates a snake item that will play the eating animation.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="path">Path.</param>
		private void CreateSnakeItem (int index, List<MoveStep> path) {
			Entity item = entityCache.CreateEntity();

			this.initItem.Dispatch(item, "n", index, new InitItemOptionsVO(){ initFromLevelData = false});
			item.AddComponent(CId.Recycle);
			// animate snake path

			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			var ev = new ItemEvents.Event {id = ItemEventId.Activated};

			ev.options["path"] = path;

			itemEvents.events.Add(ev);
		}

		/// <summary>
		/// Sets ItemEventsBaseDelay on every item in the cell to the arrival time. Collateral-delay
		/// items only get a Triggered event and are not hit. Other cells have their cover and item
		/// hit with destroy set, and their field hit without destroy unless the item or cover stops
		/// hits.
		/// </summary>
		private void EatItem(int boardIndex, float targetTime){
			Entity item = board.GetItemAt(LayerId.Items, boardIndex);

			item.RemoveComponent(CId.Eatable);

			var itemsAtIndex = board.GetItemsAt(boardIndex);
			foreach (Entity itemAtIndex in itemsAtIndex) {
				Delay baseDelay = itemAtIndex.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
				baseDelay.delay = targetTime;
			}

			if (item.HasComponent(CId.CollateralDelay)){
				// collateral items, will destroy with a delay

				ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
				ItemEvents.Event ev = new ItemEvents.Event {id = ItemEventId.Triggered};
				ev.AddBaseDelay(item);
				itemEvents.events.Add(ev);

				item.EnsureComponent(CId.Triggered);
				item.PreventComponent(CId.AutoMerging);

				return;
			}

			Entity maskItem = board.GetItemAt(LayerId.Covers, boardIndex);
			HitLayer(LayerId.Covers, boardIndex, targetTime, true);
			HitLayer(LayerId.Items, boardIndex, targetTime, true);
			if(!(item.HasComponent(CId.HitStopping) || maskItem.HasComponent(CId.HitStopping)))
				HitLayer(LayerId.Fields, boardIndex, targetTime, false);
		}

		private void HitLayer (LayerId layer, int boardIndex, float targetTime, bool destroy) {
			Entity item = board.GetItemAt (layer, boardIndex);

			hitItem.Dispatch(item, destroy);

		}
	}


}
