/*
 * Base command for using a companion skill at activatedIndex. The shown subclasses set skillType,
 * change the board and then call ActivatedCompanion followed by EnterHandleItemsPhase.
 * ActivatedCompanion holds the shared bookkeeping: audio, hint and target resets,
 * companion.Reset(), viral-spread and climber flags, round stats and the skill objective.
 * EnterHandleItemsPhase is virtual so a subclass can enter another phase.
 */
using strange.extensions.command.impl;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
    public abstract class ActivateCompanion : Command
    {
        /// <summary>
        /// Subclasses set this before calling ActivatedCompanion, which passes it to
        /// objectives.AddSkill.
        /// </summary>
        public CompanionTypeId skillType;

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
        public ResetCompanionTargetsSignal resetCompanionTargets { get; set; }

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

        [Inject]
        public SetCompanionCharacterAnimationSignal setCompanionCharacterAnimation { get; set; }

        [Inject]
        public IPassiveSkillDataPerRound_Game passiveSkillDataPer_Game { get; set; }

        [Inject]
        public SetBackgroundColorSignal setBackgroundColor { get; set; }

        protected void ActivatedCompanion()
        {
            // The idle animation is not dispatched while companion.currentState is "aseru".
            if (companion.currentState != "aseru")
            {
                setCompanionCharacterAnimation.Dispatch("idle", true);
            }
            audioService.Play(AudioId.UseCompanion, true);
            move.origin = activatedIndex;
            resetCompanionTargets.Dispatch();
            resetHint.Dispatch();
            round.createPossibleMove = true;
            round.lastActionType = LastActionType.UseCompanion;
            companion.Reset();
            // Using a companion counts as a move without viral spread. It also turns off climbing,
            // so HandleClimbing returns early on its next run.
            viralSpread.movesWithoutSpread += 1;
            viralSpread.isSpreading = false;
            climber.shouldClimb = false;
            UpdateRoundStats();
            objectives.AddSkill(skillType, 1);
            passiveSkillDataPer_Game.UpdateCompanionFlag();
            //触发全局变色功能
            setBackgroundColor.Dispatch(new Alsanor.Utils.Math.Vector4<float>() {r=1,g=1,b=1,a=1});
        }

        protected virtual void EnterHandleItemsPhase()
        {
            enterHandleItems.Dispatch();
        }

        /// <summary>
        /// Appends the charge count of this use to the history, then sets movesCompanionCharged to
        /// -1. For example, a companion charged over 5 moves adds 5 to the history.
        /// </summary>
        private void UpdateRoundStats()
        {
            roundStats.companionUsed += 1;
            roundStats.movesCompanionChargedHistory.Add(roundStats.movesCompanionCharged);
            roundStats.movesCompanionCharged = -1;
        }

        /// <summary>
        /// Only the Items layer at index is checked.
        /// </summary>
        protected bool HasColor(int index)
        {
            var item = board.GetItemAt(LayerId.Items, index);
            var hasColor = item.HasComponent(CId.ItemColor);
            return hasColor;
        }
    }
}
