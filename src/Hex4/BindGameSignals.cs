using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Binds the game context's signals that have no command as singletons, so dispatchers and
	/// listeners share one instance. A signal bound to a command (BindGameCommands,
	/// BindCrossContextToGame, InitCompanion) or shared with the app context
	/// (BindCrossContextSignalsFromApp) does not need a line here.
	/// </summary>
	public class BindGameSignals : Command
	{
		public override void Execute()
		{
			// Board view: views for the entities, touch areas and the input lock.
			BindSignal<AddViewComponentSignal>();
			BindSignal<AddTouchColliderSignal>();
			BindSignal<LockBoardTapAndDrag>();

			// Tutorial overlay and the companion character.
			BindSignal<ShowTutorialStepSignal>();
			BindSignal<HideTutorialSignal>();
			BindSignal<ShowCompanionCharacterSignal>();
			BindSignal<SetCompanionCharacterStateSignal>();

			// Boost bar.
			BindSignal<ShowBoostsBarSignal>();

			BindSignal<EnterPrepareTurnSignal>();
		}

		/// <summary>
		/// A signal that this context already sees (bound here or shared by the app context) keeps
		/// that binding: binding it again here would hide the shared instance.
		/// </summary>
		private void BindSignal<T>()
		{
			if (injectionBinder.GetBinding<T>() == null)
			{
				injectionBinder.Bind<T>().ToSingleton();
			}
		}
	}
}
