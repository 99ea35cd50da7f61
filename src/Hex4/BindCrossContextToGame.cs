/*
 * Binds a fixed set of game-context signals to their commands and records each signal's instance
 * in the injected cross-context signal cache. Code outside the game context can then reach the
 * same signal objects through that cache. Execute calls the generic BindCommand helper once per
 * signal and command pair.
 */
using UnityEngine;
using strange.extensions.command.impl;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {

	/// <summary>
	/// Inform the application context, when these commands are done in GameContext. 
	/// </summary>
public class BindCrossContextToGame : Command {

	/// Cross Context Models/Services
	[Inject]
	public ICrossContextSignalCache crossContextSignalCache { set; get; }

	override public void Execute(){
		BindCommand <FrameUpdateSignal, ExecuteFrameUpdate> ();
		BindCommand <StartGameSignal, StartGame>();
		BindCommand <ResumeGameSignal, ResumeGame>();
		BindCommand <CancelGameSignal, CancelGame>();
		BindCommand <RemoveGameSignal, RemoveGame>();
		BindCommand <MissionStageCleanSignal, MissionStageClean>();
		BindCommand <PuzzleMissionDoneSignal, PuzzleMissionDone>();
		BindCommand <PauseGameSignal, PauseGame>();
		BindCommand <AddMovesSignal, AddMoves>();
        BindCommand<ClearFinishedClimbersSignal, ClearFinishedClimbers>();
        BindCommand<StartLastHurrahSignal, LastHurrahHandleItemPlacing>();
        BindCommand<CalculateObjectiveHitpointsSignal, CalculateObjectiveHitpoints>();
        BindCommand<TrackGachaSignal, TrackGacha>();
        BindCommand<ActivateEditorInputSignal, ActivateEditorInput>();
	}

	private void BindCommand <TSignal, TCommand> ()
		where TSignal : strange.extensions.signal.impl.BaseSignal 
		where TCommand : strange.extensions.command.impl.Command 
	{
		commandBinder.Bind<TSignal>().To <TCommand> ();
		// Bind runs first so the injector knows the signal type; GetInstance then yields the
		// instance the command listens on, and that same object goes into the cache.
		var signal = injectionBinder.GetInstance<TSignal> ();
		crossContextSignalCache.signals.Add (signal);
	}
}

} // namespace end.
