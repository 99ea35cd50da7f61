/*
 * Grants one life when the user holds fewer than the configured maximum and then saves the user;
 * at or above the maximum, nothing changes and nothing is saved.
 */
using Alsanor.Foundation.Json;
using Pitaya;


namespace Alsanor.Hex4
{
	public class AddLife : strange.extensions.command.impl.Command 
	{
		public AddLife()
		{}
		
		[Inject] public IUser user{ get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public SaveUserSignal saveUser {get;set;}
		
		public override void Execute()
		{
			if(user.lives < settings.maxLives)
			{
				user.lives += 1;
				// The true argument is passed through unchanged to the save signal's listeners.
				saveUser.Dispatch(true);
			}
		}
	}
}
