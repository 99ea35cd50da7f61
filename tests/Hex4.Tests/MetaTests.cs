using System.Linq;
using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The player's progress outside the board, from the headless start: lives that come back with
    /// time, boosts bought with currency, and missions.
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
        public void BoostsBoughtWithEnoughCurrencyAreAddedAndPaidAndWithTooLittleTheShopOpens()
        {
            StartLevel(2);
            ISkill skill = host.BoostSkill(1);
            var stock = user.boosts[(BoostType)skill.skill_type];
            int amount = stock.amount;
            user.HandleCurrency(skill.cost_3 - user.currency);

            host.BuyBoosts(1, 3);
            Assert.Equal(amount + 3, stock.amount);
            Assert.Equal(0, user.currency);

            host.BuyBoosts(1, 1);
            Assert.Equal(amount + 3, stock.amount);
            Assert.Contains("AddCurrency", host.uiFlow.screenStack);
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
}
