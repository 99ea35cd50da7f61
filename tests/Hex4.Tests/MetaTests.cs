using System.Linq;
using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The player's progress outside the board, from the headless start: lives and energy that
    /// come back with time, and missions.
    /// </summary>
    public class MetaTests : BoardRun
    {
        private IUser user
        {
            get { return host.app.GetInstance<IUser>(); }
        }

        [Fact]
        public void ALostLifeComesBackOnlyOnceTheRefillIntervalHasPassed()
        {
            var settings = host.app.GetInstance<ISettings>();
            host.app.GetInstance<SubtractLifeSignal>().Dispatch(Alsanor.ThreadSafe.Time.EpochTime());
            host.Frames(1);
            Assert.Equal(settings.maxLives - 1, user.lives);

            // The interval passes: the next life was due one interval earlier.
            user.nextLiveAt -= settings.lifeUpdateInterval;
            host.Frames(1);

            Assert.Equal(settings.maxLives, user.lives);
        }

        [Fact]
        public void EnergyComesBackOnlyWhileTheEnergySystemIsOn()
        {
            var settings = host.app.GetInstance<ISettings>();
            int maxEnergy = host.app.GetInstance<IEnergy>().maxEnergy;
            Assert.False(settings.useEnergySystem);
            user.energy = maxEnergy - 1;
            user.nextEnergyAt = Alsanor.ThreadSafe.Time.EpochTime() - 1;
            host.Frames(1);
            Assert.Equal(maxEnergy - 1, user.energy);

            settings.useEnergySystem = true;
            host.Frames(1);
            Assert.Equal(maxEnergy, user.energy);
        }

        [Fact]
        public void ClearingALevelCompletesTheMissionForThatLevelOnly()
        {
            IMissionConfig mission = host.app.GetInstance<IMissionConfigList>().MissionConfigs
                .First(m => m.goalType == MissionConfigTypeID.ACCOMPLISH_LEVEL && m.goalPara2 != 0);
            var missionDone = host.app.GetInstance<MissionDoneSignal>();

            // As the victory screen reports a cleared level: its number, one clear.
            missionDone.Dispatch(new MissionVO(MissionConfigTypeID.ACCOMPLISH_LEVEL, mission.goalPara2 + 1, 1));
            Assert.Equal(0, user.missionData.GetMissionData(mission.id));

            missionDone.Dispatch(new MissionVO(MissionConfigTypeID.ACCOMPLISH_LEVEL, mission.goalPara2, mission.goalPara1));
            Assert.Equal(MissionData.STATE_DONE, user.missionData.GetMissionData(mission.id) / 1000);
        }
    }

    /// <summary>
    /// Boosts bought with currency on the real start: a boost of the level's bar with none in
    /// stock opens the boost purchase screen.
    /// </summary>
    public class BoostPurchaseTests : RealLevelRun
    {
        [Fact]
        public void BoostsBoughtWithEnoughCurrencyAreAddedAndPaidAndWithTooLittleTheShopOpens()
        {
            StartLevel(1);
            var stock = user.boosts[BoostType.TileClear];
            Assert.Equal(0, stock.amount);
            Assert.True(host.Press("BoostsView", "TriggerBoost", "Boost1"));
            Assert.Equal("Game|GameHUD|BoostPurchase", host.uiFlow.screenStack);
            // Under it the game pauses, no bubble shows, and a tap on the board hits nothing.
            Assert.Equal(PhaseType.Pausing, host.phase);
            Assert.Null(host.FindView("BoostBubbleView"));
            var colors = Colors();
            host.Tap(host.game.GetInstance<IBoard>().GetIndex(3, 5));
            Assert.Equal(colors, Colors());
            int price = int.Parse(((BoostPurchaseView)host.FindView("BoostPurchase")).price3Label.text);

            // Too little currency: the currency shop opens over it, and nothing is bought.
            user.HandleCurrency(price - 1 - user.currency);
            host.Press("BoostPurchase", "OnPurchase3");
            Assert.Equal("Game|GameHUD|BoostPurchase|AddCurrency", host.uiFlow.screenStack);
            Assert.Equal(0, stock.amount);
            Assert.Equal(price - 1, user.currency);
            Assert.True(host.Press("AddCurrency", "CloseClicked"));
            Assert.Equal("Game|GameHUD|BoostPurchase", host.uiFlow.screenStack);

            // Enough: three are added and paid, and the boost's bubble shows in the game.
            user.HandleCurrency(1);
            host.Press("BoostPurchase", "OnPurchase3");
            Assert.Equal("Game|GameHUD", host.uiFlow.screenStack);
            Assert.Equal(3, stock.amount);
            Assert.Equal(0, user.currency);
            Assert.True(((BoostBubbleView)host.FindView("BoostBubbleView")).visible);
        }
    }
}
