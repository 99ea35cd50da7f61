/*
 * Base command for companion activations that act on one injected board index. Subclasses check
 * the cell, apply their effect, then call ActivatedCompanion for the shared bookkeeping and
 * EnterHandleItemsPhase to continue play. AddToObjective lets effects that consume an item count
 * it toward objectives.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    public abstract class BoostActivateCompanion : Command
    {
        /// <summary>
        /// The injected cell index the companion was used on.
        /// </summary>
        [Inject]
        public int activatedIndex { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public ResetHintSignal resetHint { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public IRoundStats roundStats { get; set; }

        [Inject]
        public IGamePhases phases { get; set; }

        [Inject]
        public IViralSpread viralSpread { get; set; }

        [Inject]
        public IClimber climber { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public ICurrentMove move { get; set; }

        [Inject]
        public ITutorial tutorial { get; set; }

        [Inject]
        public EnterHandleItemsSignal enterHandleItems { get; set; }

        [Inject]
        public IObjectives objectives { get; set; }

        /// <summary>
        /// Records the action as a boost use, requests a new possible move, clears the hint and
        /// plays the companion sound. It also clears the spreading and climbing flags and counts
        /// one more move without spread.
        /// </summary>
        protected void ActivatedCompanion()
        {
            audioService.Play(AudioId.UseCompanion, true);
            round.createPossibleMove = true;
            round.lastActionType = LastActionType.UseBoost;
            resetHint.Dispatch();

            viralSpread.movesWithoutSpread += 1;
            viralSpread.isSpreading = false;
            climber.shouldClimb = false;
        }

        /// <summary>
        /// Virtual so a subclass can change how item handling is started.
        /// </summary>
        protected virtual void EnterHandleItemsPhase()
        {
            enterHandleItems.Dispatch();
        }

        /// <summary>
        /// Looks only at the item layer, not at the other entities in the cell.
        /// </summary>
        protected bool HasColor(int index)
        {
            var item = board.GetItemAt(LayerId.Items, index);
            bool ret = item.HasComponent(CId.ItemColor);
            return ret;
        }

        /// <summary>
        /// Counts the item once toward its type objective and, if it has a colour, once toward that
        /// colour's objective; a coloured item therefore adds 1 to both counts.
        /// </summary>
        protected void AddToObjective(Entitas.Entity item)
        {
			ItemType itemType = item.GetComponent<ItemType>(CId.ItemType);
            objectives.AddType(itemType.id, 1);
			if (item.HasComponent(CId.ItemColor))
			{
		        ItemColor color = item.GetComponent<ItemColor>(CId.ItemColor);
				objectives.AddColor(color.id, 1);
			}
        }
    }
}
