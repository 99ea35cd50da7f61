using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Carries out a boost that uses a companion skill (the types InitBoostInfo gives the
    /// companion-type signals) through the skill's Boost*Signal, on the selected cell:
    /// ChangeAllColor (no cell) recolours the board's normal gems; ColorChanger gives the tapped
    /// gem's colour the boost's colour, which is the companion's (as BoostMarkCompanionTargets
    /// marks it; the companion gets one first if it has none); ColorCollect, ColorLimiter,
    /// InstaBomb, S_ActivateForceBomb and S_ActivateForceRowBullet run their skill command, which
    /// does the bookkeeping and enters HandleItems itself when the cell suits it. A cell that
    /// the activation marked as not targetable (InputBlocking), or on which the skill does
    /// nothing, leaves the boost waiting for another cell; colour collect takes any cell, as the
    /// companion's does.
    /// </summary>
    public class AcceptCompanionTypeBoost : AcceptBoost
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public SetNewCompanionColorSignal setNewCompanionColor { get; set; }

        [Inject]
        public BoostChangeAllColorSignal boostChangeAllColor { get; set; }

        [Inject]
        public BoostChangeColorSignal boostChangeColor { get; set; }

        [Inject]
        public BoostActivateColorCollectSignal boostActivateColorCollect { get; set; }

        [Inject]
        public BoostActivateColorLimiterSignal boostActivateColorLimiter { get; set; }

        [Inject]
        public BoostInstaBombSignal boostInstaBomb { get; set; }

        [Inject]
        public BoostActivateForceBombSignal boostActivateForceBomb { get; set; }

        [Inject]
        public BoostActivateForceRowBulletSignal boostActivateForceRowBullet { get; set; }

        /// <summary>
        /// True when a skill command (a BoostActivateCompanion) ran and did its own bookkeeping;
        /// set on every use, as the command is pooled.
        /// </summary>
        private bool _skillRan;

        protected override BoostType boostType { get { return boost.type; } }

        protected override bool ProcessBoost()
        {
            _skillRan = false;
            BoostType type = boost.type;
            if (type == BoostType.ChangeAllColor)
            {
                boostChangeAllColor.Dispatch();
                return true;
            }

            int index = boost.GetSelectionAt(0);
            if (!board.IsOnBoard(index) || (type != BoostType.ColorCollect && IsMarkedUntargetable(index)))
            {
                return false;
            }

            switch (type)
            {
                case BoostType.ColorChanger:
                    return ChangeColor(index);
                case BoostType.ColorCollect:
                    boostActivateColorCollect.Dispatch(index);
                    return SkillRan();
                case BoostType.ColorLimiter:
                    boostActivateColorLimiter.Dispatch(index);
                    return SkillRan();
                case BoostType.InstaBomb:
                    ReturnValue<bool> placed = new ReturnValue<bool>();
                    boostInstaBomb.Dispatch(index, placed);
                    _skillRan = placed.value;
                    return placed.value;
                case BoostType.S_ActivateForceBomb:
                    boostActivateForceBomb.Dispatch(index);
                    return SkillRan();
                case BoostType.S_ActivateForceRowBullet:
                    boostActivateForceRowBullet.Dispatch(index);
                    return SkillRan();
                default:
                    return false;
            }
        }

        /// <summary>
        /// The skill commands do the bookkeeping themselves; the colour changers do none.
        /// </summary>
        protected override void RecordBoostAction()
        {
            if (!_skillRan)
            {
                base.RecordBoostAction();
            }
        }

        /// <summary>
        /// A skill command that took the cell has entered HandleItems already.
        /// </summary>
        protected override void EnterBoostPhase()
        {
            if (phases.currentType == PhaseType.ActivatingBoost)
            {
                base.EnterBoostPhase();
            }
        }

        /// <summary>
        /// A skill command that took the cell left the boost phase for HandleItems.
        /// </summary>
        private bool SkillRan()
        {
            _skillRan = phases.currentType != PhaseType.ActivatingBoost;
            return _skillRan;
        }

        private bool ChangeColor(int index)
        {
            if (companion.currentColor >= ColorId.None)
            {
                setNewCompanionColor.Dispatch();
            }
            boost.currentColor = companion.currentColor;

            Entity item = board.GetItemAt(LayerId.Items, index);
            if (item == null || !item.HasComponent(CId.ItemColor)
                || item.GetComponent<ItemColor>(CId.ItemColor).id == boost.currentColor)
            {
                return false;
            }
            boostChangeColor.Dispatch(index);
            return true;
        }

        private bool IsMarkedUntargetable(int index)
        {
            IList<Entity> items = board.GetItemsAt(index);
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].HasComponent(CId.InputBlocking))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
