using strange.extensions.command.impl;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {

public class InitInput : Command {
	
	[Inject] public IRound round { set; get; }
	[Inject] public ICompanion companion { set; get; }
	[Inject] public AdvanceTutorialSignal advanceTutorial { set; get; }
    [Inject] public PrepareHintSignal prepareHint { set; get; }
    [Inject] public IDropping dropping { set; get; }
    [Inject] public IClimber climber { set; get; }
    [Inject] public IBoss boss { set; get; }
    [Inject] public IPassiveSkillDataPerRound passiveSkillDataPerRound { set; get; }
	
	/// <summary>
	/// A game mode of Init marks the first run, which only switches the mode to Running; every
	/// later run advances the tutorial instead.
	/// </summary>
	public override void Execute() {
		if (round.gameMode == GameMode.Init) {
			round.gameMode = GameMode.Running;
		} else {
			advanceTutorial.Dispatch();
		}
		if (companion.state == CompanionState.Receiving) {
			companion.state = CompanionState.Charging;
		}
        prepareHint.Dispatch();

        // Re-enables droppable spawning and climber movement for the coming turn.
        dropping.shouldSpawn = true;
        climber.shouldClimb = true;
	}
	
}

} // namespace end.
