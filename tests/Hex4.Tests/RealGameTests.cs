using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// A level on the real start, played through its screens as a player does: the level's own
    /// views made from their prefabs (the game's screen, its HUD, the companion, the tutorial and
    /// the character), their buttons pressed, to the victory; then the next level.
    /// </summary>
    public class RealGameTests : RealRun
    {
        private IBoard board
        {
            get { return host.game.GetInstance<IBoard>(); }
        }

        private void PlayTheHint()
        {
            Move move = host.game.GetInstance<IHint>().suggestedMove.move;
            host.Drag(move.origin, move.target);
        }

        [Fact]
        public void ALevelIsPlayedThroughItsHudTutorialAndCompanionToTheVictoryAndTheNextLevelStartsAnew()
        {
            // A new player: past the home screen and the story, the map opens level 1.
            Start();
            StartLevelOneAsANewPlayer(3);
            Assert.Equal("level_1", host.game.GetInstance<ILevel>().name);

            Assert.Equal("Prefabs/Game/Game", ((GameContainerView)host.FindView("Game")).viewId);
            Assert.IsType<GameHUDView>(host.FindView("GameHUD"));
            Assert.Single(host.appRoot.GetComponentsInChildren<GameContextView>(true));
            Assert.Equal("3001", ((CharacterView)host.FindView("CharacterView")).avatarContainer.GetChild(0).name);

            // The tutorial: a touch, the given swap, a touch.
            var tutorial = host.game.GetInstance<ITutorial>();
            var tutorialView = (TutorialUIView)host.FindView("TutorialUIView");
            FramesUntil(() => tutorial.GetCurrentStep() != null);
            Assert.Equal(host.app.GetInstance<ILocalizationService>().GetText("tutorial_level1_step1"), tutorialView.textLabel.text);
            host.Tap(board.GetIndex(0, 0));
            host.Drag(board.GetIndex(3, 5), board.GetIndex(3, 6));
            FramesUntil(() => tutorial.stepIndex == 2);
            host.Tap(board.GetIndex(0, 0));
            Assert.False(tutorial.isActive);
            Assert.False(tutorialView.panel.activeSelf);

            // The companion's button once it is charged, then its bubble's button fires the skill.
            var companion = host.game.GetInstance<ICompanion>();
            for (int i = 0; i < 10 && companion.state != CompanionState.Ready; i++)
            {
                PlayTheHint();
            }
            Assert.True(host.Press("CompanionView", "OnActivate"));
            Assert.Equal(CompanionState.Activated, companion.state);
            Assert.True(host.Press("CompanionView", "OnActivateCompanion"));
            FramesUntil(() => companion.state != CompanionState.Activated);
            Assert.Equal(1, host.game.GetInstance<IRoundStats>().companionUsed);

            // Level 1 is won: the won banner goes on by itself to the last hurrah and the victory
            // (the score ranking over it); its next button goes back to the map, past the screens of
            // what level 1 opened.
            host.FramesUntilInput();
            PlayTheHints();
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Victory|ScoreRank"), 3000);
            Assert.StartsWith("Game|GameHUD|Victory", host.uiFlow.screenStack);
            Assert.True(host.Press("Victory", "OnNext"));
            host.Press("AvatarUnlock", "OnCancel");
            host.Press("CommonView", "OnConfirmClick");
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);

            // The next level starts anew: the overlays of level 1 went with it.
            host.StartLevel(1);
            Assert.Equal("Game|GameHUD", host.uiFlow.screenStack);
            Assert.Equal("level_2", host.game.GetInstance<ILevel>().name);
            Assert.Single(host.uiRoot.GetComponentsInChildren<CompanionView>(true));
        }

        [Fact]
        public void LevelOneWonTwiceInOneRunGoesFromTheWonBannerToTheVictoryEachTime()
        {
            Start();
            StartLevelOneAsANewPlayer(4);
            for (int win = 1; win <= 2; win++)
            {
                PlayTheHints();
                Assert.Equal("Game|GameHUD|WonBanner", host.uiFlow.screenStack);
                FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Victory|ScoreRank"), 3000);
                Assert.True(host.Press("Victory", "OnClose"));
                // Back on the map, past the gacha's opening that the first win shows.
                host.Press("CommonView", "OnConfirmClick");
                Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
                host.StartLevel(0);
            }
        }
    }
}
