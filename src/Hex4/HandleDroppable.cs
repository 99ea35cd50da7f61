using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Takes the droppables that have reached an exit off the board (HandleDroppingSignal: the
	/// droppables to look at; an empty list or null means every droppable on the board). A
	/// droppable falls with the refill like any item that moves; one that stands on an exit field
	/// (Exit) leaves: it plays its exit sound, is scored and counted for the level's goal
	/// (RemoveAndScoreItemSignal) and dissolves, and its cell is left empty for the refill.
	/// </summary>
	public class HandleDroppable : Command
	{
		[Inject]
		public IList<Entity> droppables { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

		[Inject]
		public DissolveItemSignal dissolveItem { get; set; }

		public override void Execute()
		{
			var candidates = new List<Entity>();
			if (droppables != null && droppables.Count > 0)
			{
				candidates.AddRange(droppables);
			}
			else
			{
				candidates.AddRange(board.FindItemsWithComponent(LayerId.Items, CId.Droppable));
			}

			foreach (Entity item in candidates)
			{
				if (IsAtExit(item))
				{
					Collect(item);
				}
			}
		}

		private bool IsAtExit(Entity item)
		{
			if (item == null || !item.HasComponent(CId.Droppable) || item.HasComponent(CId.ToBeRemoved))
			{
				return false;
			}
			BoardPosition position = item.GetComponent<BoardPosition>(CId.BoardPosition);
			if (position == null || board.GetItemAt(LayerId.Items, position.index) != item)
			{
				return false;
			}
			Entity field = board.GetItemAt(LayerId.Fields, position.index);
			return field != null && field.HasComponent(CId.Exit);
		}

		private void Collect(Entity item)
		{
			PlaySound exitSound = item.GetComponent<PlaySound>(CId.PlaySoundAtDroppableExit);
			if (exitSound != null)
			{
				PlaySound sound = item.EnsureComponent<PlaySound>(CId.PlaySound);
				sound.audioId = exitSound.audioId;
				sound.delay = exitSound.delay;
			}
			removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options { removeView = false, spawnItem = false });
			dissolveItem.Dispatch(item);
		}
	}
}
