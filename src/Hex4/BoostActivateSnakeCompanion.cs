/*
 * Sends a snake along a random path of eatable cells from the activated cell. Execute eats the
 * start cell, then for up to snakeMaxSteps steps it picks a random eatable, non-DestroyStopping
 * neighbor, records a MoveStep with screen position, arrival time and direction, and eats it.
 * Eaten cells lose Eatable, so the path never revisits one. The finished path is attached to a new
 * snake item's Activated event.
 */
using UnityEngine;
using Entitas;
using System.Collections.Generic;


namespace Alsanor.Hex4
{
	public class BoostActivateSnakeCompanion : BoostActivateCompanion
	{
		[Inject]
		public IEntityCache entityCache { get; set; }

		[Inject]
		public InitItemSignal initItem { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public HitItemSignal hitItem
		{ get; set; }

		public override void Execute()
		{
			if(!board.GetItemAt(LayerId.Items, activatedIndex).HasComponent(CId.Eatable))
			{
				return;
			}
			int currentIndex = activatedIndex;
			var path = new List<MoveStep>();
			int maxSteps = settings.snakeMaxSteps;

			EatItem(currentIndex, 0f);
			path.Add(new MoveStep { targetPosition = board.GetScreenPos(currentIndex), targetTime = 0f, direction = BoardNeighbors.NONE });

			for (int i = 0; i < maxSteps; i++)
			{
				// Working on a copy lets RemoveAt filter candidates without touching the
				// collection the board returned.
				var indices = new List<int>(board.GetNeighborIndices(currentIndex));
				for (int j = indices.Count-1; j >= 0; j--)
				{
					var item = board.GetItemAt(LayerId.Items, indices[j]);
					if (!item.HasComponent(CId.Eatable) || item.HasComponent(CId.DestroyStopping))
					{
						indices.RemoveAt(j);
					}
				}
				// A dead end stops the path early; the snake item is still created with the steps
				// taken so far.
				if (indices.Count == 0)
				{
					break;
				}
				var rndIndex = Alsanor.Utils.SeededRandom.NextInt(indices.Count);
				var foundIndex = indices[rndIndex];
				var targetPos = board.GetScreenPos(foundIndex);
				// Arrival times grow linearly: with snakeStepDelay 0.2, the step with i 2 lands at
				// 0.6.
				var travelTime = ((i + 1) * settings.snakeStepDelay);
				var direction = board.GetDirection(currentIndex, foundIndex);
				path.Add(new MoveStep { targetPosition = targetPos, targetTime = travelTime, direction = direction });
				currentIndex = foundIndex;
				EatItem(currentIndex, travelTime);
			}
			CreateSnakeItem(activatedIndex, path);
			ActivatedCompanion();
			EnterHandleItemsPhase();
		}

		private void CreateSnakeItem(int index, List<MoveStep> path)
		{
			Entity snakeEntity = entityCache.CreateEntity();
			initItem.Dispatch(snakeEntity, "n", index, new InitItemOptionsVO { initFromLevelData = false });
			snakeEntity.AddComponent(CId.Recycle);

			ItemEvents events = snakeEntity.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event evt = new ItemEvents.Event { id = ItemEventId.Activated };
			// The whole MoveStep list, including the start point at time 0, is stored under the
			// path key of the Activated event.
			evt.options["path"] = path;
			events.events.Add(evt);
		}

		private void EatItem(int boardIndex, float targetTime)
		{
			Entity currentFieldEntity = board.GetItemAt(LayerId.Items, boardIndex);
			currentFieldEntity.RemoveComponent(CId.Eatable);

			var items = board.GetItemsAt(boardIndex);
			foreach (var item in items)
			{
				// Every item stacked at the cell gets its event base delay set to the arrival
				// time, so reactions there wait for the snake.
				Delay delay = item.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
				delay.delay = targetTime;
			}
			// CollateralDelay items are triggered with a delayed event instead of being hit, and
			// AutoMerging is blocked. Other cells have their cover and item hit with destroy, and
			// the field hit without destroy only when neither item nor cover has HitStopping.
			if (currentFieldEntity.HasComponent(CId.CollateralDelay))
			{
				ItemEvents events = currentFieldEntity.EnsureComponent<ItemEvents>(CId.ItemEvents);
				var e = new ItemEvents.Event { id = ItemEventId.Triggered };
				e.AddBaseDelay(currentFieldEntity);
				events.events.Add(e);
				currentFieldEntity.EnsureComponent(CId.Triggered);
				currentFieldEntity.PreventComponent(CId.AutoMerging);
			}
			else
			{
				Entity coverEntity = board.GetItemAt(LayerId.Covers, boardIndex);
				HitLayer(LayerId.Covers, boardIndex, targetTime,true);
				HitLayer(LayerId.Items, boardIndex, targetTime,true);
				if (!currentFieldEntity.HasComponent(CId.HitStopping) && !coverEntity.HasComponent(CId.HitStopping))
				{
					HitLayer(LayerId.Fields, boardIndex, targetTime,false);
				}
			}
		}

		void HitLayer(LayerId layer, int boardIndex, float targetTime, bool destroy)
		{
			var layerEntity = board.GetItemAt(layer, boardIndex);
			hitItem.Dispatch(layerEntity, destroy);
		}
	}
}
