using System;
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using strange.extensions.command.impl;
using Alsanor.Utils.Math;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Moves the level's tutorial to its next step (AdvanceTutorialSignal: when the round has
	/// started, after each move the player made, and when a boost or the companion the step asks
	/// for is used). The step's "types" lay out the board's tutorial layer, one letter a cell
	/// (ConfigTutorialType: O a dark cover that takes no input, X a blocker, - open), so that only
	/// the cells of the asked move can be played; its helping hand moves over the cells it names
	/// (x, y of the level), its text goes up (ShowTutorialStepSignal) with the companion at the
	/// step's position and expression, and a step's companionCharge (a share of the charge the
	/// companion needs) charges it. After the last step the covers go, the text and hand hide
	/// (HideTutorialSignal) and the companion goes back to its place. A level without a tutorial,
	/// or one whose tutorial has ended, is left as it is. A step that waits for a touch
	/// (touchToContinue) also moves on with a tap on the board (HandleTapInput).
	/// </summary>
	public class AdvanceTutorial : Command
	{
		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public ICompanion companion { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public IEntityCache entityCache { get; set; }

		[Inject]
		public ShowTutorialStepSignal showTutorialStep { get; set; }

		[Inject]
		public HideTutorialSignal hideTutorial { get; set; }

		[Inject]
		public ShowCompanionCharacterSignal showCompanionCharacter { get; set; }

		[Inject]
		public SetCompanionCharacterStateSignal setCompanionCharacterState { get; set; }

		[Inject]
		public TrackFunnelSignal trackFunnel { get; set; }

		public override void Execute()
		{
			if (!tutorial.isActive)
			{
				return;
			}

			tutorial.IncrementStep();
			tutorial.currentMoveNum = round.moves;
			TutorialStep step = tutorial.GetCurrentStep();
			if (step == null)
			{
				Log.Info("TUTORIAL [" + level.name + "] : DONE");
				RemoveCovers();
				hideTutorial.Dispatch();
				showCompanionCharacter.Dispatch(CharacterPosition.bottom, 0f);
				return;
			}

			Log.Info("TUTORIAL [" + level.name + "] : STEP " + (tutorial.stepIndex + 1) + " " + step.textKey
				+ (step.touchToContinue ? " (TOUCH TO CONTINUE)" : string.Empty));
			step.Reset();
			LayOut(step);

			if (step.companionCharge > 0f && companion.ShouldCharge())
			{
				companion.Charge(step.companionCharge * companion.requiredCharge);
			}

			showCompanionCharacter.Dispatch(step.companionPosition, step.delay);
			setCompanionCharacterState.Dispatch(step.characterState, false);
			showTutorialStep.Dispatch(new TutorialViewData
			{
				text = step.textKey,
				helpingHand = ToBoardPositions(step.helpingHand),
				position = step.companionPosition,
				characterState = step.characterState,
				highlightButton = step.highlightButton,
				highlightPanel = step.highlightPanel,
				specialMethod = step.specialMethod,
				handIndex = step.handIndex,
				delay = step.delay,
				transparent = step.transparent
			});

			if (step.trackId > 0)
			{
				trackFunnel.Dispatch(step.trackId, step.trackName);
			}
		}

		/// <summary>Each cell's tutorial item as the step's letter for it says.</summary>
		private void LayOut(TutorialStep step)
		{
			foreach (int index in board.allIndices)
			{
				string type = GetType(step, board.GetGridX(index), board.GetGridY(index) + board.scrollOffset);
				Entity item = board.GetItemAt(LayerId.Tutorial, index);
				if (type == ConfigTutorialType.COVER || type == ConfigTutorialType.BLOCKER)
				{
					if (item == null)
					{
						item = entityCache.CreateEntity();
						board.SetItemAt(LayerId.Tutorial, item, index);
					}
					if (IsType(item, type == ConfigTutorialType.COVER ? ItemTypeId.TutorialCover : ItemTypeId.TutorialBlocker)
						&& item.HasComponent(CId.InputBlocking))
					{
						continue;
					}
					itemFactory.InitTutorial(item, type, index);
				}
				else if (item != null)
				{
					Open(item);
				}
			}
		}

		/// <summary>The step's letter for the cell; a step without one for it leaves the cell open.</summary>
		private static string GetType(TutorialStep step, int x, int y)
		{
			try
			{
				string type = step.GetItemType(x, y);
				return string.IsNullOrEmpty(type) ? ConfigTutorialType.EMPTY : type;
			}
			catch (Exception e) when (e is NullReferenceException || e is ArgumentOutOfRangeException)
			{
				return ConfigTutorialType.EMPTY;
			}
		}

		private void RemoveCovers()
		{
			foreach (int index in board.allIndices)
			{
				Entity item = board.GetItemAt(LayerId.Tutorial, index);
				if (item != null)
				{
					Open(item);
				}
			}
		}

		/// <summary>A cover fades out (as ResetCompanionTargets does) and no cell stays blocked.</summary>
		private static void Open(Entity item)
		{
			if (item.HasComponent(CId.Opacity))
			{
				Opacity opacity = item.GetComponent<Opacity>(CId.Opacity);
				if (opacity.alpha > 0f)
				{
					opacity.alpha = 0f;
					opacity.tweenTime = 0.2f;
					item.EnsureComponent(CId.UpdateOpacity);
				}
			}
			if (item.HasComponent(CId.InputBlocking))
			{
				item.RemoveComponent(CId.InputBlocking);
			}
		}

		private static bool IsType(Entity item, ItemTypeId typeId)
		{
			ItemType itemType = item.GetComponent<ItemType>(CId.ItemType);
			return itemType != null && itemType.id == typeId;
		}

		/// <summary>The hand's waypoints in the board's space, from the level's x and y.</summary>
		private IList<Vector2F> ToBoardPositions(IList<Vector2<int>> cells)
		{
			var positions = new List<Vector2F>();
			if (cells == null)
			{
				return positions;
			}
			foreach (Vector2<int> cell in cells)
			{
				int index = board.GetIndex(cell.x, cell.y - board.scrollOffset);
				if (!board.IsOnBoard(index))
				{
					continue;
				}
				Vector2 position = board.GetScreenPos(index);
				positions.Add(new Vector2F { x = position.x, y = position.y });
			}
			return positions;
		}
	}
}
