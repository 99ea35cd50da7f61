/*
 * Tests of the player's tools in a level: boosts from the boost bar and the companion. Each test
 * starts a level through BoardRun, sets up what it needs first (a boost's stock, a buff, or the
 * companion type in the level list, which must be changed before StartLevel), then plays through
 * the host's taps, drags and presses. It then checks the board, the user's stock, the round stats
 * and the companion's state. The companion tests share two helpers: MoveUntilCompanionIs plays
 * hint moves until a state is reached, and UntilTheSkillWentOff waits out the activation.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The player's tools in a level: the boosts of the boost bar, and the companion.
    /// </summary>
    public class ToolTests : BoardRun
    {
        /// <summary>
        /// Returns the user's own BoostData for that type, so setting its amount changes the stock
        /// the level uses; the tests assign to it, which compiles only because BoostData is a
        /// reference type.
        /// </summary>
        private BoostData Stock(BoostType type)
        {
            return host.app.GetInstance<IUser>().boosts[type];
        }

        [Fact]
        public void ATileClearTappedThroughTheBubbleHitsTheCellTakesOneFromTheStockAndIsTrackedAsUsed()
        {
            StartLevel(2);
            // Exactly one in stock, so a single use must leave 0.
            Stock(BoostType.TileClear).amount = 1;
            var tracked = new List<string>();
            host.app.GetInstance<TrackBoostSignalCrossContex>().AddListener(data => tracked.Add(data.action_made + " " + data.boost_name));
            int dirt = board.GetIndex(2, 5);
            // Hitpoints are read before the boost, so the hit shows as a drop of exactly one.
            int hitpoints = Item(dirt).GetComponent<Hitpoints>(CId.Hitpoints).amount;

            // Boost slot 1 opens the bubble, and the tap on the cell fires it; the moves stay at
            // 0, so the boost is not counted as a move.
            Assert.True(host.Boost(1));
            var bubble = (BoostBubbleView)host.FindView("BoostBubbleView");
            Assert.True(bubble.visible);
            host.Tap(dirt);

            Assert.Equal(hitpoints - 1, Item(dirt).GetComponent<Hitpoints>(CId.Hitpoints).amount);
            Assert.Equal(0, Stock(BoostType.TileClear).amount);
            Assert.Equal(0, host.game.GetInstance<IRound>().moves);
            Assert.Equal(new[] { "use TileClear" }, tracked);
            Assert.False(bubble.visible);
        }

        [Fact]
        public void AHailstormHitsTheGoalsItemsAndTakesOneFromTheStock()
        {
            StartLevel(2);
            Stock(BoostType.Hailstorm).amount = 1;

            Assert.True(host.Boost(2));
            host.AcceptBoost();

            // Any one of the three goals' collections going up is enough, so the sum only has to
            // be above zero.
            Assert.True(Collected("Caged") + Collected("Dirt") + Collected("Layered") > 0);
            Assert.Equal(0, Stock(BoostType.Hailstorm).amount);
        }

        private ICompanion companion
        {
            get { return host.game.GetInstance<ICompanion>(); }
        }

        /// <summary>The first gem (not a droid) on the board: a target that a companion's skill takes.</summary>
        private int PlainGem()
        {
            // First throws if no cell on the board holds a Normal item.
            return board.allIndices.First(i => board.IsOnBoard(i) && Item(i).GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Normal);
        }

        /// <summary>
        /// The companion's button is shown to be pressed: its object active and its button enabled.
        /// </summary>
        private bool CompanionButtonShown()
        {
            var button = ((CompanionView)host.FindView("CompanionView")).activateButton;
            // The button counts as shown only when its object is active in the hierarchy and the
            // button itself is enabled.
            return button.gameObject.activeInHierarchy && button.activateButton.isEnabled;
        }

        /// <summary>
        /// Frames while the companion stays activated (its skill goes off a moment after the
        /// bubble's button or the tap, once the head has flown), at most maxFrames; then frames
        /// until the board waits for the player.
        /// </summary>
        private void UntilTheSkillWentOff(int maxFrames = 300)
        {
            // Stops as soon as the state leaves Activated; when a target is refused the state
            // stays Activated, so this runs the full maxFrames before waiting for input.
            for (int i = 0; i < maxFrames && companion.state == CompanionState.Activated; i++)
            {
                host.Frames(1);
            }
            host.FramesUntilInput();
        }

        private void MoveUntilCompanionIs(CompanionState state, int moves = 20)
        {
            // Each pass plays the hint's move; if the state is not reached within the moves given,
            // the assert below fails the test.
            for (int i = 0; i < moves && companion.state != state; i++)
            {
                Move move = host.game.GetInstance<IHint>().suggestedMove.move;
                host.Drag(move.origin, move.target);
            }
            Assert.Equal(state, companion.state);
        }

        [Fact]
        public void ASkillChargeBuffAddsItsShareOfAMovesChargeOnce()
        {
            StartLevel(5);
            IBuff buff = host.app.GetInstance<IBuffDic>().getBuffById(10005);
            Assert.Equal(BuffTypeID.ADD_SKILL_CHARGE, (BuffTypeID)buff.buff_type);
            // The buff is added to the round's passive skills after the level has started, so it
            // counts from the next move on.
            host.app.GetInstance<IPassiveSkillDataPerRound>().passiveSkillID.Add(buff.id);
            float charge = companion.currentCharge;
            float total = companion.totalCharge;

            Move move = host.game.GetInstance<IHint>().suggestedMove.move;
            host.Drag(move.origin, move.target);

            float gained = companion.totalCharge - total;
            Assert.True(gained > 0 && companion.currentCharge < companion.requiredCharge);
            // The charge gained must be raised by param_1 percent, to three decimal places. For
            // example, param_1 20 and a move worth 10 gives 10 * 120 / 100 = 12. The earlier check
            // that the charge stays below the required charge keeps the value from being capped or
            // reset.
            Assert.Equal(gained * (100 + buff.param_1) / 100f, companion.currentCharge - charge, 3);
        }

        [Fact]
        public void AnUnchargedCompanionAndARefusedTargetChangeNothing()
        {
            StartLevel(5);
            Assert.Equal(CompanionState.Charging, companion.state);
            Assert.False(CompanionButtonShown());

            MoveUntilCompanionIs(CompanionState.Ready);
            Assert.True(CompanionButtonShown());
            Assert.True(host.ActivateCompanion());
            int cell = board.GetIndex(3, 5);
            // Retyping the cell as Blocking makes the tap a target the skill refuses: the
            // companion stays Activated and no use is counted.
            Item(cell).GetComponent<ItemType>(CId.ItemType).id = ItemTypeId.Blocking;
            host.Tap(cell);
            UntilTheSkillWentOff();

            Assert.Equal(CompanionState.Activated, companion.state);
            Assert.Equal(0, host.app.GetInstance<IRoundStats>().companionUsed);
        }

        [Fact]
        public void TheColorLimitersColorComesBackAfterTheMovesTheSettingsGiveIt()
        {
            // The index 5 here matches StartLevel(5), so the level starts with the ColorLimiter
            // companion.
            host.app.GetInstance<Alsanor.Hex4.ILevelList>().levels[5].companionType = CompanionTypeId.ColorLimiter;
            StartLevel(5);
            MoveUntilCompanionIs(CompanionState.Ready);
            host.ActivateCompanion();
            host.Tap(PlainGem());
            UntilTheSkillWentOff();
            ColorId color = companion.currentColor;
            var round = host.game.GetInstance<IRound>();
            Assert.Equal(CompanionState.Running, companion.state);
            Assert.DoesNotContain(color, round.colorSpawnPercentages.Keys);

            // The activation is the first of the settings' moves.
            MoveUntilCompanionIs(CompanionState.Charging, host.app.GetInstance<ISettings>().colorLimiterCompanionMovesActive - 1);

            // With a setting of 3, for example, two more moves after the activation must bring the
            // companion back to Charging and the colour back into the spawn table.
            Assert.Contains(color, round.colorSpawnPercentages.Keys);
        }

        [Fact]
        public void ADelayedSkillsBombsCountDownOnceASwapWithTheCompanionsMoves()
        {
            host.app.GetInstance<Alsanor.Hex4.ILevelList>().levels[1].companionType = CompanionTypeId.S_ReplaceBomb_R3_S3;
            StartLevel(1);
            MoveUntilCompanionIs(CompanionState.Ready);
            host.ActivateCompanion();
            // The skill needs no target: the bubble's button fires it.
            Assert.True(host.Press("CompanionView", "OnActivateCompanion"));
            UntilTheSkillWentOff();
            // The companion's moves left, then the count of each bomb that waits.
            string Counts() => companion.remainingMoves + ":" + string.Join(",", board.FindItemsWithComponent(LayerId.Items, CId.DelayMovesShooting)
                .Select(item => item.GetComponent<DelayMovesShooting>(CId.DelayMovesShooting).deltaMoves));
            // The first number is the companion's moves left, and after the colon comes each
            // bomb's count. Each hint move lowers all of them by one, and at 0 no item holds
            // DelayMovesShooting any more, so the list is empty.
            Assert.Equal("3:3,3,3", Counts());
            foreach (string counts in new[] { "2:2,2,2", "1:1,1,1", "0:" })
            {
                Move move = host.game.GetInstance<IHint>().suggestedMove.move;
                host.Drag(move.origin, move.target);
                Assert.Equal(counts, Counts());
            }
        }

        [Fact]
        public void TheCompanionChargesWithMovesItsSkillChangesTheBoardAndItChargesAgainForASecondUse()
        {
            StartLevel(5);
            MoveUntilCompanionIs(CompanionState.Ready);
            // The colours are copied before the skill so the comparison after it shows that the
            // board changed.
            var before = Layer(ConfigLayerId.ITEMS)[ConfigLayerId.COLORS].ToList();
            int score = host.game.GetInstance<IScore>().amount;

            host.ActivateCompanion();
            // Its skill's target is a gem (not a droid).
            host.Tap(PlainGem());
            UntilTheSkillWentOff();

            Assert.Equal(1, host.app.GetInstance<IRoundStats>().companionUsed);
            Assert.True(host.game.GetInstance<IScore>().amount > score);
            Assert.NotEqual(before, Layer(ConfigLayerId.ITEMS)[ConfigLayerId.COLORS]);

            MoveUntilCompanionIs(CompanionState.Ready);
            host.ActivateCompanion();
            host.Tap(PlainGem());
            UntilTheSkillWentOff();

            // The counter adds one for each skill that goes off, so a second charge and use
            // reaches 2.
            Assert.Equal(2, host.app.GetInstance<IRoundStats>().companionUsed);
        }
    }
}
