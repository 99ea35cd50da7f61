/*
 * Removes one life, never going below zero, and always saves the user. When the user was at the
 * maximum, it first starts the regeneration timer from the given timestamp.
 */
using Alsanor.ThreadSafe;


namespace Alsanor.Hex4
{
	public class SubtractLife : strange.extensions.command.impl.Command 
	{
		public SubtractLife()
		{}
		
		[Inject]
		public int timeStamp { get; set; }
		
		[Inject] public IUser user{ get; set; }
		
		[Inject]
		public ISettings settings { get; set; }
		
		[Inject]
		public ITimeTicker timeTicker { get; set; }

		[Inject]
		public SaveUserSignal saveUser {get;set;}

		public override void Execute()
		{
			// The timer starts only when dropping from full. Below the maximum, an existing timer
			// keeps running, so a second loss does not postpone regeneration.
			if(user.lives == settings.maxLives)
				user.nextLiveAt = timeStamp + settings.lifeUpdateInterval;
			// At zero lives the count stays at zero, but the save below still happens.
			if(user.lives > 0)
				user.lives -= 1;
			saveUser.Dispatch(true);
		}
	}
}
