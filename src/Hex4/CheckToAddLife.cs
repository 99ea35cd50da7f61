/*
 * Restores lives that have regenerated by the current epoch time, capping them at the maximum,
 * restarting the timer and saving the user.
 */
using System;
using Alsanor.ThreadSafe;

namespace Alsanor.Hex4
{
	public class CheckToAddLife : strange.extensions.command.impl.Command 
	{
		public CheckToAddLife()
		{}
		
		[Inject] public IUser user{ get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public SaveUserSignal saveUser {get;set;}
		
		public override void Execute()
		{
			int currentTime = Time.EpochTime();
			if(user.lives < settings.maxLives && user.nextLiveAt <= currentTime)
			{
                // Counts whole intervals since the last regeneration point. With an interval of
                // 300, nextLiveAt 1000 and now 1650: (1650 - 700) / 300 = 3 lives. The timer then
                // restarts from now, and leftover seconds are dropped.
                int livesToAdd = (currentTime - (user.nextLiveAt - settings.lifeUpdateInterval)) / settings.lifeUpdateInterval;
                user.lives = Math.Min(settings.maxLives, user.lives + livesToAdd);
                user.nextLiveAt = currentTime + settings.lifeUpdateInterval;
				saveUser.Dispatch(true);
			}
		}
	}
}
