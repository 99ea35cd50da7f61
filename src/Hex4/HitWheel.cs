/*
 * Command that applies a colored hit to wheel items at the given neighbor cells. A needed color is
 * removed from the wheel. If colors remain, an ActivateColor event is queued and every combo item
 * gets a Merge event aimed at the wheel's screen position. When the last color goes, each board
 * cell gets a collateral hit, the boss is hit with the count of colored items, and the wheel is
 * flagged, scored and then removed without its view before being dissolved.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class HitWheel : Command
	{
		public HitWheel() : base()
		{
		}

		[Inject]
		public HitWheelData hitWheelData { get; set; }

		[Inject]
		public IBoard board { get; set; }
		
		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

		[Inject]
		public DissolveItemSignal dissolveItem { get; set; }
		
		[Inject]
		public HitCollateralSignal hitCollateral { get; set; }

		[Inject]
		public HitBossSignal hitBoss { get; set; }
		
		public override void Execute()
		{
			foreach (int index in hitWheelData.neighborIndices)
			{
				Entitas.Entity item = board.GetItemAt(LayerId.Items, index);
				if (item.HasComponent(CId.Wheel))
				{
					Wheel wheel = item.GetComponent<Wheel>(CId.Wheel);

					if (wheel.IsNeededColor(hitWheelData.hitColor))
					{
						// For ColorId.Random, ActivateColor picks one of the remaining colors;
						// that actual color is what goes into the event options.
						ColorId activatedColor = wheel.ActivateColor(hitWheelData.hitColor);

						if (wheel.IsComplete)
						{
							OnWheelFinished(item);
						}
						else
						{
							ItemEvents.Event eventOptions = AddItemEven(item, ItemEventId.ActivateColor, WheelAnimationDelay);
							eventOptions.options["color"] = activatedColor;

							TriggerMergeEffect(item);
						}
					}
				}
			}
		}

		private void TriggerMergeEffect(Entitas.Entity wheel)
		{
			int wheelIndex = wheel.GetComponent<BoardPosition>(CId.BoardPosition).index;
			UnityEngine.Vector2 mergePosition = board.GetScreenPos(wheelIndex);
			foreach (int index in hitWheelData.comboIndices)
			{
				Entitas.Entity item = board.GetItemAt(LayerId.Items, index);
				ItemEvents.Event mergeEvent = AddItemEven(item, ItemEventId.Merge, 0f);
				mergeEvent.options["targetPosition"] = mergePosition;
			}
		}

		/// <summary>
		/// Delay given to the wheel's ActivateColor and Triggered events, while merge events use
		/// zero.
		/// </summary>
		private const float WheelAnimationDelay = 0.8f;

		private void OnWheelFinished(Entitas.Entity item)
		{
			int itemCount = 0;
			foreach( int index in board.allIndices)
			{
				// Collateral is dispatched for a cell before that cell's ItemColor check. For
				// example, 30 colored cells out of 40 send the boss a count of 30.
				hitCollateral.Dispatch(index, false);
				
				Entitas.Entity neighborItem = board.GetItemAt(LayerId.Items, index);
				if( neighborItem.HasComponent(CId.ItemColor) )
				{
					itemCount ++;
				}
			}
			hitBoss.Dispatch(board.allIndices, itemCount, true);
			
			AddItemEven(item, ItemEventId.Triggered, WheelAnimationDelay);

			item
				.EnsureComponent<RegisterObjective>( CId.RegisterObjective)
				.amount = 1;

			item
				.EnsureComponent( CId.Charge );

			item
				.EnsureComponent<ToBeScored>( CId.ToBeScored );

			// Options keep the item's view and spawn no replacement item.
			removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options{ removeView = false, spawnItem = false});
			dissolveItem.Dispatch( item );
		}

		/// <summary>
		/// Ensures the entity has an ItemEvents list, appends a new event with the given delay, and
		/// returns it so callers can fill in its options.
		/// </summary>
		private ItemEvents.Event AddItemEven(Entitas.Entity item, ItemEventId id, float delay = 0)
		{
			ItemEvents comp = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

			ItemEvents.Event eventOptions = new ItemEvents.Event{ id=id };
			eventOptions.delay = delay;

			comp.events.Add(eventOptions);
			return eventOptions;
		}
	}

	/// <summary>
	/// Input for HitWheel: cells to search for wheels, combo cells to merge, and the hitting color.
	/// </summary>
	public class HitWheelData
	{
		public HitWheelData() : base()
		{
		}

		public IList<int> neighborIndices { get; set; }
		public IList<int> comboIndices { get; set; }
		public ColorId hitColor { get; set; }
	}
}
