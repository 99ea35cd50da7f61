using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Base for carrying out a boost once the player has picked its cells (BoostInfo.acceptAction,
    /// the Accept*BoostSignal that IBoost.AcceptAction sends). It acts only while the board waits
    /// for the boost (ActivatingBoost), so a second accept of the same boost does nothing.
    /// The boost must be usable: a free use or one from the player's stock (IUser.boosts), under
    /// the per-level use limit. A player without one is sent to the purchase screen by
    /// BoostsMediator before the boost starts; a tutorial opens the boost whatever the stock, and
    /// such a use costs nothing when the stock is empty. An unusable boost is called off as the
    /// bubble's cancel does.
    /// A new boost item carries the boost's projectiles (ItemEvents on IBoost.item), then the
    /// subclass does the boost's work (ProcessBoost). When it did, the use counts as a boost
    /// action (no move is used, no viral spread, no climbing), is drawn from the stock (a free
    /// use first) and counted in the round's stats, the user is saved, the companion targets,
    /// the selection and the bubble are cleared, and the board plays the boost
    /// (RenderBoostAnimation, then HandleItems and the rest of a move). When it did nothing (no
    /// valid target) the selection is taken back and the boost waits for other cells.
    /// </summary>
    public abstract class AcceptBoost : Command
    {
        [Inject]
        public IBoost boost { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public IRoundStats roundStats { get; set; }

        [Inject]
        public IGamePhases phases { get; set; }

        [Inject]
        public ITutorial tutorial { get; set; }

        [Inject]
        public IViralSpread viralSpread { get; set; }

        [Inject]
        public IClimber climber { get; set; }

        [Inject]
        public IEntityCache cache { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        [Inject]
        public SetSelectionSignal setSelection { get; set; }

        [Inject]
        public ResetBoostSelectionSignal resetBoostSelection { get; set; }

        [Inject]
        public ResetCompanionTargetsSignal resetCompanionTargets { get; set; }

        [Inject]
        public EnterReceivingInputSignal enterReceivingInput { get; set; }

        [Inject]
        public UpdateBoostsUISignal updateBoostsUI { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        /// <summary>
        /// The boost whose stock pays for this use.
        /// </summary>
        protected abstract BoostType boostType { get; }

        /// <summary>
        /// Does the boost's work on the selected cells; false when it could do nothing.
        /// </summary>
        protected abstract bool ProcessBoost();

        public override void Execute()
        {
            if (phases.currentType != PhaseType.ActivatingBoost)
            {
                return;
            }

            BoostType type = boostType;
            BoostData data = user.boosts[type];
            bool usable = data.HasAmount() && !data.IsExceedUseLimit();
            if (!usable && !tutorial.isActive)
            {
                CallOff();
                return;
            }

            // The subclasses queue their projectile events on this item.
            boost.item = cache.CreateEntity();
            itemFactory.InitBoostItem(boost.item);

            if (!ProcessBoost())
            {
                TakeBackSelection();
                return;
            }

            RecordBoostAction();
            if (usable)
            {
                DrawFromStock(type, data);
            }
            resetCompanionTargets.Dispatch();
            resetBoostSelection.Dispatch();
            EnterBoostPhase();
        }

        /// <summary>
        /// A boost is not a move: the boss does not act after it (LastActionType.UseBoost), the
        /// viruses do not spread and the climbers do not climb.
        /// </summary>
        protected virtual void RecordBoostAction()
        {
            round.lastActionType = LastActionType.UseBoost;
            viralSpread.movesWithoutSpread += 1;
            viralSpread.isSpreading = false;
            climber.shouldClimb = false;
        }

        protected virtual void EnterBoostPhase()
        {
            phases.Enter(PhaseType.RenderBoostAnimation);
        }

        /// <summary>
        /// A free use goes first; otherwise one from the stock, a bought one while any is left.
        /// </summary>
        private void DrawFromStock(BoostType type, BoostData data)
        {
            if (data.freeAmount > 0)
            {
                data.freeAmount -= 1;
            }
            else
            {
                data.amount -= 1;
                if (data.amountPurchased > 0)
                {
                    data.amountPurchased -= 1;
                    Count(roundStats.purchasedBoostsUsed, type);
                }
            }
            data.useAmount += 1;
            Count(roundStats.boostsUsed, type);

            updateBoostsUI.Dispatch(type);
            saveUser.Dispatch(true);
        }

        private static void Count(IDictionary<BoostType, int> counts, BoostType type)
        {
            int count;
            counts.TryGetValue(type, out count);
            counts[type] = count + 1;
        }

        private void TakeBackSelection()
        {
            IEnumerator<int> selected = boost.selectedIndices;
            while (selected.MoveNext())
            {
                setSelection.Dispatch(selected.Current, false);
            }
            boost.Reset();
        }

        /// <summary>
        /// As the bubble's cancel button: targets, selection and bubble go, the board takes input.
        /// </summary>
        private void CallOff()
        {
            resetCompanionTargets.Dispatch();
            resetBoostSelection.Dispatch();
            enterReceivingInput.Dispatch();
        }
    }
}
