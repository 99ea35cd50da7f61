using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Applies the passive skills to the level's items (its boosts, the stage items of
    /// Custem_Level_Item) when the round starts (StartGame): the free uses left from an earlier
    /// level go, and each FREE_BOOST buff the player took gives the boosts it names one free use
    /// (IPassiveSkillDataPerRound.UpdateBoost). The boost buttons then show the new amounts.
    /// The start's fly-in animation sets the same free use again when its icon lands.
    /// </summary>
    public class PassiveSkillModifyItem : Command
    {
        [Inject]
        public IPassiveSkillDataPerRound passiveSkillData { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public UpdateBoostsUISignal updateBoostsUI { get; set; }

        public override void Execute()
        {
            passiveSkillData.UpdateBoost();

            foreach (BoostType type in new List<BoostType>(user.boosts.Keys))
            {
                updateBoostsUI.Dispatch(type);
            }
        }
    }
}
