/*
 * Runs on each frame update. It advances the time ticker by the frame's delta, dispatches either
 * the energy check or the life check depending on settings, and then always dispatches the boost
 * refill check.
 */
namespace Alsanor.Hex4
{
	public class OnFrameUpdate : strange.extensions.command.impl.Command 
	{
		[Inject]
		public float deltaTime {get;set;}
		
		[Inject]
		public ITimeTicker timeTicker { get; set; }
		
		[Inject]
		public CheckToAddLifeSignal checkToAddLife { get; set; }
		
		[Inject]
		public CheckToAddEnergySignal checkToAddEnergy { get; set; }
		
		[Inject]
		public CheckToRefillBoostsSignal checkToRefillBoosts {get; set; }
		
		[Inject]
		public ISettings settings { get; set; }

		public OnFrameUpdate()
		{
		}
		
		public override void Execute()
		{
			timeTicker.Update(deltaTime);
			// Exactly one of energy or lives is checked each frame; the two regeneration systems
			// are never checked together.
			if(settings.useEnergySystem)
				checkToAddEnergy.Dispatch();
			else
				checkToAddLife.Dispatch();


			checkToRefillBoosts.Dispatch();
		}
	}
}
