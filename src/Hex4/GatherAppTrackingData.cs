/*
 * Fills the shared AppTrackingData object with a snapshot of the user's state: config version,
 * lives, both currencies, progress and gacha tickets. It also adds the name of the last completed
 * level and a reason string derived from the screens the user passed through. Anything that later
 * reads that injected object sees whatever this command last wrote.
 */
namespace Alsanor.Hex4
{
    public class GatherAppTrackingData : strange.extensions.command.impl.Command
    {
        [Inject]
        public AppTrackingData appTracking { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public IGeneral general { get; set; }

        [Inject]
        public ILevelList levelList { get; set; }

        [Inject]
        public IUIFlow uiFlow { get; set; }

        public override void Execute()
        {
            appTracking.configVersion = general.configVersion;
            appTracking.lives = user.lives;
            appTracking.currency = user.currency;
            appTracking.softCurrency = user.coin;
            appTracking.maxLevel = user.maxLevelIndex;
            appTracking.gacha_ticket = user.gachaData.gachaTicket;

            // Both the lower bound and the list size are checked so the decremented index stays in
            // range. maxLevel 3 reads levels[2], while maxLevel 0, or a value beyond the list,
            // gives an empty name.
            if (appTracking.maxLevel > 0 && appTracking.maxLevel - 1 < levelList.levels.Count)
            {
                //NOTE user.maxLevel is the next level, so to get the last completed level the index must be decremented with one
                appTracking.maxLevelName = levelList.levels[appTracking.maxLevel - 1].name;
            }
            else
            {
                appTracking.maxLevelName = string.Empty;
            }

            appTracking.reason = GetReason();
        }

        string GetReason()
        {
            // An empty or missing history, or one with no matching screen, leaves this empty and
            // it is returned as is.
            string screenReason = string.Empty;
            //NOTE need to go backwards to find the first hit
            if (uiFlow.screenStackHistory != null && uiFlow.screenStackHistory.Count > 0)
            {
                for (int i = uiFlow.screenStackHistory.Count - 1; i >= 0; i--)
                {
                    string screenName = uiFlow.screenStackHistory[i];
                    // Matching is a case-insensitive substring search, tested in the order world
                    // map, extra moves, add lives, so one name matching several gets the earlier
                    // reason.
                    if (screenName.ToLower().Contains("worldmap"))
                    {
                        screenReason = "World";
                    }
                    else if (screenName.ToLower().Contains("extramoves"))
                    {
                        screenReason = "out_of_moves";
                    }
                    else if (screenName.ToLower().Contains("addlives"))
                    {
                        screenReason = "out_of_life";
                    }

                    if (screenReason != string.Empty)
                    {
                        break;
                    }
                }
            }
            return screenReason;
        }
    }
}
