using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Sizes the board to the level (its width and height; the board does not scroll, so the
    /// level is read from its first row) and hands the board to the passive skills, whose
    /// INIT_BOMB buffs place items on it when the game starts.
    /// </summary>
    public class InitBoard : Command
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public IPassiveSkillDataPerRound passiveSkillData { get; set; }

        [Inject]
        public InitItemSignal initItem { get; set; }

        public override void Execute()
        {
            board.Init(level.width, level.height);
            board.scrollOffset = 0;

            passiveSkillData._board = board;
            passiveSkillData._initItemSignal = initItem;
        }
    }
}
