using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The last step of the game context's start: the level's root view gets its mediators (which
	/// make the board's view), the passive skills take the finished board, the initial board is
	/// shown (RenderInitialBoard) and the game is marked loaded
	/// (IGame.loaded, GameLoadedSignal), so the UI can start the round with StartGameSignal.
	/// </summary>
	public class InitGame : Command
	{
		[Inject]
		public IGame game { get; set; }

		[Inject]
		public GameLoadedSignal gameLoaded { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }

		[Inject]
		public IContextView view { get; set; }

		[Inject]
		public Alsanor.Strange.Mediators.MediateViewSignal mediateView { get; set; }

		public override void Execute()
		{
			mediateView.Dispatch(view);

			passiveSkillDataPerRound_Game.InitPassiveSkills();
			passiveSkillDataPerRound_Game.InitGame();

			phases.Enter(PhaseType.RenderInitialBoard);

			game.loaded = true;
			gameLoaded.Dispatch();
		}
	}
}
